//FSM 캐릭터 상태 (코루틴 이름과 같다)
public enum CharacterState
{
	Idle,
	Patrol,
	Run,
	Tird,
	Casting,
	Applause,
	Regret
}
