/*
 * Boss intro. Start fills in the localized area and boss titles, then CameraSetting shows the
 * title and hides the controls for 5 s while Update orbits the camera offset. When the intro ends,
 * the camera returns to its usual place, the controls come back, ischase is set and every
 * Monster-tagged object gets BossBattleStartProcess. Setting isBossFinish later opens the exit
 * door.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BossCameraSet : MonoBehaviour {
	
	public GameObject exitDoor;
	
	public string bossnameText;
	
	public Text bossName;
	public Text areaName;
	
	public GameObject bossTextRoot;
	
	public Transform cameraOffset;
	
	public CameraMoveSmooth camMoveSmooth;
	
	public GameObject buttons;
	
	public GameObject stick;

	public bool ischase;
	
	bool isCamRotate;
	
	public bool isBossFinish;
	
	bool isTempFinish;

	void Start () {
		
		
		BossTitleChange();
		
		StartCoroutine(CameraSetting());
	
	}
	
	void  Update (){
		if(!isCamRotate)
		{
			// 0.01 × deltaTime × 1000 comes to 10 degrees per second about the vertical axis,
			// which is 50 degrees over the 5 s intro.
			cameraOffset.Rotate(0, 0.01f * Time.deltaTime * 1000,0);
		}
		
		// isTempFinish makes the door open only once instead of every frame.
		if(isBossFinish && !isTempFinish)
		{
			isTempFinish = true;
			exitDoor.SetActive(true);
		}
	}
	
	IEnumerator CameraSetting()
	{
		bossTextRoot.SetActive(true);
		
		buttons.SetActive(false);
		stick.SetActive(false);
		
		camMoveSmooth.enabled = false;
		
		// The offset sits 10 units along its local z during the orbit and goes back to z 0 with
		// zero rotation after the wait.
		cameraOffset.localPosition = new Vector3(0,0.5f,10);
		
		yield return new WaitForSeconds(5.0f);
		
		isCamRotate = true;
		
		cameraOffset.localPosition = new Vector3(0,0.5f,0);
		cameraOffset.eulerAngles = new Vector3(0,0,0);
		
		camMoveSmooth.enabled = true;
		
		buttons.SetActive(true);
		stick.SetActive(true);
		
		ischase = true;
		
		bossTextRoot.SetActive(false);
		
		GameObject[] monsters = GameObject.FindGameObjectsWithTag ("Monster");
			
			foreach(GameObject NPC in monsters) 
			{
				NPC.SendMessage("BossBattleStartProcess");
			}
		
		
	}


	/// <summary>
	/// Compares bossnameText exactly with twelve boss name strings. Each consecutive pair shares
	/// one area text entry (249, 252 … 264) and each boss gets its own name entry. A name that
	/// matches none of them leaves both texts unchanged.
	/// </summary>
	public void BossTitleChange()
	{
		
		 if(bossnameText == "고블린 검사" )
		 {
		 	areaName.text = DataManager.MultiLanguage(249);
		 	bossName.text = DataManager.MultiLanguage(250);
		 }
		 
		 else if(bossnameText == "고블린 궁수")
		 {
		 	areaName.text = DataManager.MultiLanguage(249);
		 	bossName.text = DataManager.MultiLanguage(251);
		 }
		 
		 else if(bossnameText == "오우거")
		 {
		 	areaName.text = DataManager.MultiLanguage(252);
		 	bossName.text = DataManager.MultiLanguage(253);
		 }
		else if(bossnameText == "메카고블린")
		{
			areaName.text = DataManager.MultiLanguage(252);
		 	bossName.text = DataManager.MultiLanguage(254);
		}
		 
		 else if(bossnameText == "좀비 대왕" )
		 {
		 	areaName.text = DataManager.MultiLanguage(255);
		 	bossName.text = DataManager.MultiLanguage(256);
		 }
		 
		 else if(bossnameText == "프랑켄")
		 {
		 	areaName.text = DataManager.MultiLanguage(255);
		 	bossName.text = DataManager.MultiLanguage(257);
		 }
		 
		 else if(bossnameText == "늑대 인간")
		 {
		 	areaName.text = DataManager.MultiLanguage(258);
		 	bossName.text = DataManager.MultiLanguage(259);
		 }
		 
		 else if(bossnameText == "해골 대왕")
		 {
		 	areaName.text = DataManager.MultiLanguage(258);
		 	bossName.text = DataManager.MultiLanguage(260);
		 }
		 
		 else if(bossnameText == "오크 족장")
		 {
		 	areaName.text = DataManager.MultiLanguage(261);
		 	bossName.text = DataManager.MultiLanguage(262);
		 }
		 
		 else if(bossnameText == "대왕엔트")
		 {
		 	areaName.text = DataManager.MultiLanguage(261);
		 	bossName.text = DataManager.MultiLanguage(263);
		 }
		 
		 else if(bossnameText == "대왕골렘")
		 {
		 	areaName.text = DataManager.MultiLanguage(264);
		 	bossName.text = DataManager.MultiLanguage(265);
		 }
		 
		 else if(bossnameText == "크리스탈골렘")
		 {
		 	areaName.text = DataManager.MultiLanguage(264);
		 	bossName.text = DataManager.MultiLanguage(266);
		 }
		 
	
	}
	
	
	
	
}
