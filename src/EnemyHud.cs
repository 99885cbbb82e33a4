/*
 * Creates one HUD text instance per enemy at startup, parents it under hudRoot, attaches a
 * follower that tracks this object and prints damage strings onto it in red.
 */
using UnityEngine;

public class EnemyHud : MonoBehaviour {

	public Transform hudRoot;
	public Transform enemyHud;

	HUDText hudText;

	public UISprite enemyHpBar;

	UIFollowTarget followTarget;

	void Awake () {
		Transform clone = Instantiate(enemyHud) as Transform;
		clone.parent = hudRoot;
		clone.localScale = new Vector3(1f, 1f, 1f);
		clone.position = Vector3.zero;

		hudText = clone.GetComponent<HUDText>();

		enemyHpBar = clone.GetComponentInChildren<UISprite>();

		// The health bar sprite is the first UISprite under the clone, and it starts full.
		enemyHpBar.fillAmount = 1.0f;

		followTarget = hudText.gameObject.AddComponent<UIFollowTarget>();
		followTarget.target = transform;
	}

	public void DamagePrint(string _damage)
	{
		hudText.Add(_damage, Color.red, 0);
	}

}
