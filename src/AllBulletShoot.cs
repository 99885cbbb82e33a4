using UnityEngine;

//앞으로 날아가는 탄환 (StoneShoot의 돌). 플레이어에 맞거나 selfBoomTime이 지나면 터진다
public class AllBulletShoot : MonoBehaviour
{
	public int baseDamage;
	public float selfBoomTime = 4f;
	public float bulletSpeed = 5f;
	public GameObject boomFx;

	void Start()
	{
		// selfBoomTime은 생성 직후 StoneShoot이 넣어준다
		Invoke("SelfBoom", selfBoomTime);
	}

	void Update()
	{
		transform.Translate(0f, 0f, bulletSpeed * Time.deltaTime);
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			// baseDamage ~ baseDamage*2-1
			int damage = baseDamage + Random.Range(0, baseDamage);
			other.transform.SendMessage("PlayerDamage", damage);
			SelfBoom();
		}
	}

	void SelfBoom()
	{
		CancelInvoke();
		if (boomFx != null)
			Instantiate(boomFx, transform.position, transform.rotation);
		Destroy(gameObject);
	}
}
