/*
 * On Start, spawns one of the first three middleBoss prefabs at this object's position with no
 * rotation; the int Random.Range excludes 3, so the array needs at least three entries.
 */
using UnityEngine;

public class MiddleBossCreate : MonoBehaviour
{
	public GameObject[] middleBoss;		//중간보스
	private GameObject dum;

	void Start ()
	{
		RandomCreate ();
	}

	private void RandomCreate()
	{
		switch (Random.Range (0, 3)) 
		{
			case 0:
				dum = (GameObject)Instantiate (middleBoss[0], this.transform.position, Quaternion.identity);
				break;
			case 1:
						dum = (GameObject)Instantiate (middleBoss[1], this.transform.position, Quaternion.identity);
				break;
			case 2:
						dum = (GameObject)Instantiate (middleBoss[2], this.transform.position, Quaternion.identity);
				break;
		}
	}
}
