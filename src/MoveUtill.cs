using UnityEngine;

public static class MoveUtill
{
	//XZ 평면으로 타겟을 향해 한 프레임 이동, 남은 거리를 돌려준다 (도착하면 0)
	public static float MoveFrame(CharacterController cc, Transform target, float moveSpeed, float turnSpeed)
	{
		Transform t = cc.transform;
		Vector3 targetPos = new Vector3(target.position.x, t.position.y, target.position.z);
		Vector3 framePos = Vector3.MoveTowards(t.position, targetPos, moveSpeed * Time.deltaTime);
		cc.Move(framePos - t.position);
		RotateToDir(t, target, turnSpeed);
		return Vector3.Distance(framePos, targetPos);
	}

	//타겟 좌표로 한 프레임 이동, 도착하면 정확히 그 위치에 놓는다 (웨이포인트 == 비교용)
	public static void MoveFrame02(CharacterController cc, Transform target, float moveSpeed, float turnSpeed)
	{
		Transform t = cc.transform;
		Vector3 framePos = Vector3.MoveTowards(t.position, target.position, moveSpeed * Time.deltaTime);
		cc.Move(framePos - t.position);
		if (framePos == target.position)
			t.position = target.position;
		RotateToDir(t, target, turnSpeed);
	}

	//타겟 방향으로 초당 turnSpeed 도씩 회전 (Y축만)
	public static void RotateToDir(Transform self, Transform target, float turnSpeed)
	{
		Vector3 direction = target.position - self.position;
		Vector3 dir = new Vector3(direction.x, 0, direction.z);
		if (dir == Vector3.zero)
			return;
		self.rotation = Quaternion.RotateTowards(self.rotation, Quaternion.LookRotation(dir), turnSpeed * Time.deltaTime);
	}
}
