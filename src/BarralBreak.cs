/*
 * Breakable object. EnemyDamage and SkillDamage both play the break sound and mark the
 * EnemyDieCheck as dead, after which Update replays Break every frame. BarralBreakResult drops a
 * random item and BoxOpen creates treasures, and each then destroys the object.
 */
using UnityEngine;

public class BarralBreak : MonoBehaviour {
	
	public AudioClip breakFxs;
	
	EnemyDieCheck eDieCheck;
	
	bool isBreak;
	
	CreateItem cItem;

	void Awake ()
	{
		eDieCheck = transform.GetComponent<EnemyDieCheck>();
		cItem = transform.GetComponent<CreateItem>();
	}
	
	void Update () {
	
	if(isBreak)
	{
	
		GetComponent<Animation>().Play("Break", PlayMode.StopSameLayer);
		
	}

	
	}
	public void EnemyDamage()
	{
		 AudioSource.PlayClipAtPoint(breakFxs,transform.position);
		 
		 isBreak = true;
		 eDieCheck.isEnemyDie = true;
	}
	
	public void SkillDamage()
	{
		 AudioSource.PlayClipAtPoint(breakFxs,transform.position);
		 
		 isBreak = true;
		 eDieCheck.isEnemyDie = true;
	}
	
	public void BarralBreakResult()
	{
		cItem.RandomItem();
		Destroy(gameObject);
	}
	
	public void BoxOpen()
	{
		GetComponent<RandomTresures>().CreateItems();
		Destroy(gameObject);
	}
}
