/*
 * Arrow that flies along its forward axis while isShoot is set and otherwise waits, inactive,
 * under enemyPos. ShootArrow detaches and launches it. HitResult puts it back at the local point
 * (xPosition, 0.5, 0), turned by yRotation, either when it strikes the Player or when it strays
 * more than 10 units from enemyPos.
 */
using UnityEngine;

public class ArrowShoot : MonoBehaviour {

	public float speed = 7.0f;
	
	public AudioClip boomFxs;
	public GameObject boomFx;
	
	GameObject dumboomFx;
	
	public int attack;
	
	public int fxDamage = 10;

	public float xPosition;

	public float yRotation;
	
	public Transform enemyPos;
	public bool isShoot;

	public bool isboom;

	public bool ishit;
	
	Transform _playerB;

	void Awake ()
	{
		_playerB = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void Update () {
	
	
		if(isShoot)
		{
		MoveForwrd();
		}
		
		ArrowDistance();
		
	}
	
	 void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			 AudioSource.PlayClipAtPoint(boomFxs,transform.position);
			 
			 if(!isboom) 
			 {
			 	 dumboomFx = Instantiate(boomFx, transform.position, Quaternion.identity) as GameObject;
			 	gameObject.SetActive(false);
			 }
			 
			
			 int randomAttack = (int)Random.Range(attack, attack * 1.2f);
			 // Damage goes to the Player object found in Awake, not to the collider that was hit.
			 // An attack of 10 rolls 10 to 12 before truncation.
			 _playerB.SendMessage("PlayerDamage", randomAttack);	 

			
			 if(!ishit)
			 {
			 	HitResult(xPosition, yRotation);
			 }
		}
	}
	
	void HitResult(float xPos, float yRot)
	{
		// Update does not run while the object is inactive, so the distance check stays idle until
		// ShootArrow.
		gameObject.SetActive(false);
		isShoot = false;
		transform.localRotation = enemyPos.localRotation;
		transform.parent = enemyPos;
		transform.localRotation = Quaternion.Euler(0, yRot, 0);
		transform.localPosition = new Vector3(xPos, 0.5f, 0);
	}
		
	void MoveForwrd()
	{
		Vector3 ShootDir = transform.forward * speed * Time.deltaTime;
		transform.position += ShootDir;
	}
	
	void  ArrowDistance(){
		if(enemyPos  == null ){return;}
		
		float distance = Vector3.Distance(transform.position, enemyPos.position);
		
		if(distance > 10.0f)
		{
			HitResult(xPosition,yRotation);
		}
	}
	
	public void ShootArrow()
	{
		gameObject.SetActive(true);
		transform.parent = null;
		isShoot = true;
	}
	
}
