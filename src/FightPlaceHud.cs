/*
 * Works like EnemyHud without a health bar: one HUD text instance follows this object, and
 * DamagePrint sets the font size before adding red text.
 */
using UnityEngine;

public class FightPlaceHud : MonoBehaviour {
	
	public Transform hudRoot;
	public Transform enemyHud;
	
	HUDText hudText;

	UIFollowTarget followTarget;

	void Awake () {
		Transform clone = Instantiate(enemyHud) as Transform;
		clone.parent = hudRoot;
		clone.localScale = new Vector3(1f, 1f, 1f);
		clone.position = Vector3.zero;
		
		hudText = clone.GetComponent<HUDText>();

		followTarget = hudText.gameObject.AddComponent<UIFollowTarget>();
		followTarget.target = transform;
	}


	public void DamagePrint(string _damage, int size)
	{
		hudText.fontSize = size;
		hudText.Add(_damage, Color.red, 0);
	}
}
