/*
 * Damages every object tagged Player that is within damagedistance eight times, then destroys
 * itself, and slides forward meanwhile when isMove is set. Start launches DamageProcess, which
 * alternates hits and waits: six waits of damageTime, then two of 1 s, so a damageTime of 0.5
 * gives a lifetime of 5 s.
 */
using UnityEngine;
using System.Collections;

public class AreaDamage : MonoBehaviour {
	
	public int attackDamage;
	public float speed;
	public float damagedistance;
	
	public float damageTime;
	
	public bool isMove;
	
	bool isDamege;
	
	void Start () {
		
		StartCoroutine(DamageProcess());
		
	}
	
	void Update () {
		if(isMove)
		{
			MoveForwrd();
		}
	}
	
	void MoveForwrd()
	{
		Vector3 attackDir = this.transform.forward * speed * Time.deltaTime;
		transform.position += attackDir;
	}
	
	IEnumerator DamageProcess()
	{
		if(!isDamege)
		{
			PlayerSightProcessAttack();
		}
		
		yield return new WaitForSeconds(damageTime);
		
		// The flag is cleared just before each check, so every one of the eight steps deals
		// damage.
		isDamege = false;
		
		
		if(!isDamege)
		{
			PlayerSightProcessAttack();
		}
		
		yield return new WaitForSeconds(damageTime);
		
		isDamege = false;
		
		if(!isDamege)
		{
			PlayerSightProcessAttack();
		}
		
		yield return new WaitForSeconds(damageTime);
		
		isDamege = false;
		
		if(!isDamege)
		{
			PlayerSightProcessAttack();
		}
		
		yield return new WaitForSeconds(damageTime);
		
		isDamege = false;
		
		if(!isDamege)
		{
			PlayerSightProcessAttack();
		}
		
		yield return new WaitForSeconds(damageTime);
		
		isDamege = false;
		
		if(!isDamege)
		{
			PlayerSightProcessAttack();
		}
		
		yield return new WaitForSeconds(damageTime);
		
		isDamege = false;
		
		if(!isDamege)
		{
			PlayerSightProcessAttack();
		}
		
		yield return new WaitForSeconds(1.0f);
		
		isDamege = false;
		
		if(!isDamege)
		{
			PlayerSightProcessAttack();
		}
		
		yield return new WaitForSeconds(1.0f);
		
		Destroy(gameObject);
	}
	
	void PlayerSightProcessAttack()
	{
		
		GameObject[] monsters = GameObject.FindGameObjectsWithTag ("Player");
			foreach(GameObject NPC in monsters) 
			{
				// This uses the float overload of Random.Range and truncates the result: an
				// attackDamage of 10 rolls 10.0 to 12.0, so mostly 10 or 11. The damage is rolled
				// anew for each player.
				int randomAttack = (int)Random.Range(attackDamage, attackDamage * 1.2f);

				float distance = Vector3.Distance(transform.position, NPC.transform.position);
				
				if(distance < damagedistance)
				{
					
					NPC.SendMessage("PlayerDamage", randomAttack);
					isDamege = true;
				}
			}
	}
}
