/*
 * Holds references to player info, the stick and the purchase, caution and payment windows, and
 * has no methods.
 */
using UnityEngine;
using UnityEngine.UI;



public class UnityAdsManager : MonoBehaviour {
	
		
		public PlayerInfo pInfo;
		
		public GameObject stick;
		
		PlayerData _pData;

		
		public GameObject buyItemWindow;
		
		public GameObject cuationWindow;
		public Text cuationText;
		
		public GameObject payPointWindow;
		
}
