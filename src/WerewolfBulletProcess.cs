/*
 * Activates the three bullets delayTime apart and destroys itself 2 s after the last one, so a
 * delayTime of 0.5 gives a 3 s life; bulletObjects needs at least three entries.
 */
using UnityEngine;
using System.Collections;

public class WerewolfBulletProcess : MonoBehaviour {
	
	public GameObject[] bulletObjects;
	
	public float delayTime;
	

	void Start () {
		StartCoroutine(BulletProcess());
	}
	
	IEnumerator BulletProcess()
	{
		bulletObjects[0].SetActive(true);
		
		yield return new WaitForSeconds(delayTime);
		
		bulletObjects[1].SetActive(true);
		
		yield return new WaitForSeconds(delayTime);
		
		bulletObjects[2].SetActive(true);
		
		yield return new WaitForSeconds(2.0f);
		
		Destroy(gameObject);
		
	}

	

}
