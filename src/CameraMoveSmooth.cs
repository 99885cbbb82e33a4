using UnityEngine;

//카메라 루트가 플레이어를 부드럽게 따라간다
public class CameraMoveSmooth : MonoBehaviour
{
	public Transform target;
	public float smooth = 5f;

	Vector3 offset;

	void Start()
	{
		if (target == null)
			target = GameObject.FindGameObjectWithTag("Player").transform;
		// 씬에 놓인 거리를 그대로 유지
		offset = transform.position - target.position;
	}

	void LateUpdate()
	{
		transform.position = Vector3.Lerp(transform.position, target.position + offset, smooth * Time.deltaTime);
	}
}
