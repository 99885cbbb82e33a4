/*
 * Activates targetSparkRoot every repeatTime seconds, with the first call at 5 s, unless
 * rSystem.isStop is set.
 */
using UnityEngine;

public class AutoSparkAttack : MonoBehaviour {

	public GameObject targetSparkRoot;
	
	public RulletSystem rSystem;
	
	
	public float repeatTime = 10.0f;
	
	void Start () {
		
		InvokeRepeating("ShowObject", 5, repeatTime);
	
	}
	
	void ShowObject()
	{
		if(rSystem.isStop)
		{
			return;
		}
		
		if(!rSystem.isStop)
		{
			targetSparkRoot.SetActive(true);
		}
	}
	
}
