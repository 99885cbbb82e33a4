/*
 * Shows one of five potion objects at random. Setting isShow makes the next Update call
 * RandomPoint once and then clear the flag.
 */
using UnityEngine;

public class PotionPoint : MonoBehaviour {

	public GameObject[] potions;

	public bool isShow;

	void Update ()
	{
		if (isShow) {
			RandomPoint ();
			isShow = false;
		}
	}

	//// Potionの表示ポイントをランダムで選出

	public void RandomPoint ()
	{
		potions[0].SetActive (false);
		potions[1].SetActive (false);
		potions[2].SetActive (false);
		potions[3].SetActive (false);
		potions[4].SetActive (false);
		// The integer Random.Range excludes its upper bound, giving 0 to 4, one per case.
		switch (Random.Range (0, 5)) {
		case 0:
			potions[0].SetActive (true);
			break;
		case 1:
			potions[1].SetActive (true);
			break;
		case 2:
			potions[2].SetActive (true);
			break;
		case 3:
			potions[3].SetActive (true);
			break;

		case 4:
			potions[4].SetActive (true);
			break;
		}
	}
}
