using UnityEngine;

//골렘이 이미 노리고 있는 몬스터인지 표시
public class TargetingCheck : MonoBehaviour
{
	public bool isTargeting;
	public bool isBoss;

	public void TargetingOn(bool isOn)
	{
		isTargeting = isOn;
	}
}
