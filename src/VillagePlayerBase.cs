/*
 * Village player controller driven from Update. Each frame it pins the body to y 0 and advances a
 * 3 s repeating defence timer, and, unless the player is dead, calls Control for camera-relative
 * movement and a four-hit sword combo. Each attack turns the player partly toward the nearest
 * Monster, and running is blocked while a combo clip plays. Start refills HP and MP on the
 * DataManager's PlayerData, and a set _isLeveup plays the level-up sound and effect once.
 */
using UnityEngine;

public class VillagePlayerBase : MonoBehaviour {
	
	public AudioClip levelFxs;
	public AudioClip swordFxs;
	
	public AudioClip shieldFxs;
	public GameObject hitFx;
	public GameObject defenceFx;
	
	public GameObject levelupFx;
	
	Vector3 moveDir = Vector3.zero;
	
	public float _betweenAttack = 1.0f;
	public float _maxDistance = 1.0f;
	public float attackRate = 0.5f; 
	
	public int _comboCounter = -1;
	public int _comboLengh = 4;
	
	private float moveSpeed;
	private CharacterController _controller;
	
	private EnemySight _esight;
	private Vector3 _targetDirection;
	
	private float _nextAttackAllowed;
	private float _timeOfLastAttack;
	public int _buttonNum;
	
	private Animation _ani;
	private PlayerData _pData;
	
	public int _skillPlusNum;
	
	bool _isAttack;
	bool _isRun;
	bool _isDamage;
	bool _isKnockback;
	public bool _isDfence;
	public bool _isDie;
	public bool _isShake;
	
	public bool _isLeveup;
	
	float _defenceCoolTime = 3.0f;
	float _defenceMaxTime;
	
	public GameObject dieWindow;
	
	GameObject stick;
	
	void  Awake (){
		stick = GameObject.FindGameObjectWithTag("GameController").gameObject;
		
		_controller = transform.GetComponent<CharacterController>();
		_ani = transform.GetComponent<Animation>();
		
		_esight = transform.GetComponentInChildren<EnemySight>();
		
		// Idle and Run play once and are restarted from Control each frame. The combos on layer 3
		// and DHit on layer 4 play above them, so playing Run with StopSameLayer never cuts an
		// attack. The combos play once too, so running is allowed again when one ends.
		_ani.wrapMode = WrapMode.Loop;
		_ani["Idle"].wrapMode = WrapMode.Once;
		_ani["Run"].wrapMode = WrapMode.Once;
		_ani["ComboA"].wrapMode = WrapMode.Once;
		_ani["ComboB"].wrapMode = WrapMode.Once;
		_ani["ComboC"].wrapMode = WrapMode.Once;
		_ani["ComboD"].wrapMode = WrapMode.Once;
		
		_ani["ComboA"].layer = 3;
		_ani["ComboB"].layer = 3;
		_ani["ComboC"].layer = 3;
		_ani["ComboD"].layer = 3;
		_ani["DHit"].layer = 4;
	}
	
	void  Start (){
		
		_pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
		
		_isRun = true;
		_isAttack = true;
		
		dieWindow.SetActive(false);
		
		_pData.currentHp = _pData.MaxHp;
		_pData.currentMp = _pData.MaxMp;
	}
	
	void  Update (){
		this.transform.position = new Vector3(this.transform.position.x,0.0f,this.transform.position.z);

		// The timer counts up from 0 and wraps back to 0 on reaching 3 s, so it cycles without
		// stopping.
		if(_defenceMaxTime != _defenceCoolTime)
		{
			_defenceMaxTime += Time.deltaTime;
		}
		
		if(_defenceMaxTime >= _defenceCoolTime)
		{
			_defenceMaxTime = 0.0f;
		}

		if(!_isDie)
		{	
			Control();
		}
			
			
			
		
		if(_isLeveup)
		{
			_isLeveup = false;
			AudioSource.PlayClipAtPoint(levelFxs,transform.position);
			levelupFx.SetActive(true);
		}
		
	}
	
	void FindClosestMonster()
	{
		GameObject[] gos;
       
        gos = GameObject.FindGameObjectsWithTag("Monster");
        
        GameObject closest = null;
        float distance = Mathf.Infinity;
        Vector3 position = transform.position;
        
        foreach (GameObject go in gos) {
            Vector3 diff = go.transform.position - position;
            // Squared distances rank the same way as real distances and avoid the square root.
            float curDistance = diff.sqrMagnitude;
            if (curDistance < distance) {
                closest = go;
                distance = curDistance;
            }
        }
        if (closest == null) {
            return;
        }
        Quaternion rotation = Quaternion.LookRotation(closest.transform.position - transform.position);
        // Slerp covers only part of the turn, about 0.4 at 60 fps (0.016 × 25), and it runs once
        // per attack, so the player only partly faces the target.
        transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 25);
	}
	
	void  Control (){

					
				
				
				
				
		if(CFInput.GetAxis ("Horizontal") != 0 || CFInput.GetAxis ("Vertical") != 0)	
		{
			// _isRun is false while a combo clip plays, so input does not move the player
			// mid-attack.
			if(_isRun)
			{     
					
					MovePlayer(4.5f, 1080);
					_ani.Play("Run", PlayMode.StopSameLayer);
	
			}
		}
		else
		{
			_ani.CrossFade("Idle");
		}
		
		
		
		// While _buttonNum is 1 or more, one combo step fires at most every attackRate (0.5)
		// seconds.
		if(_isAttack && _buttonNum >= 1 && Time.time > _nextAttackAllowed)
		{
			// The counter starts at -1, but the reset below sets it to 0 once Time.time passes 1
			// s, so later steps run 1 to 4 through ComboA to ComboD. Example: steps at 2.0 s and
			// 2.6 s play ComboA, then ComboB, and no step by 3.6 s restarts the chain.
			_comboCounter++;
			
			if(_comboCounter == 1)
			{
				AudioSource.PlayClipAtPoint(swordFxs,transform.position);
				FindClosestMonster();
				_ani.Play("ComboA");
				
			}
			
			if(_comboCounter == 2)
			{
				AudioSource.PlayClipAtPoint(swordFxs,transform.position);
				FindClosestMonster();
				_ani.Play("ComboB");
			}
			
			if(_comboCounter == 3)
			{
				AudioSource.PlayClipAtPoint(swordFxs,transform.position);
				FindClosestMonster();
				_ani.Play("ComboC");
			}
			
			if(_comboCounter == 4)
			{
				AudioSource.PlayClipAtPoint(swordFxs,transform.position);
				FindClosestMonster();
				_ani.Play("ComboD");
			}
			
			
			_timeOfLastAttack = Time.time;
  
			_nextAttackAllowed = _timeOfLastAttack + attackRate;	
			
            

		}
		
		//Reset the attack counter if it reaches the last attack or the attack chain expires		
		if(_comboCounter == _comboLengh || Time.time > _timeOfLastAttack + _betweenAttack)
		{
			_comboCounter = 0;
		}

		if(_ani.IsPlaying("ComboA") || _ani.IsPlaying("ComboB") || _ani.IsPlaying("ComboC") || _ani.IsPlaying("ComboD"))
		{
			// While a combo plays and _isKnockback is set, the player slides along its facing at
			// 2.5 units per second.
			if(_isKnockback)
			{
				KnockBack(2.5f);
			}
			
			_isRun = false;
		}
		else
		{
			_isRun = true;
		}

		
		
	}
	
	public void MovePlayer(float playerSpeed , float turnSpeed)
	{
		Vector3 forward = Camera.main.transform.forward;
        forward.y = 0;
        forward = forward.normalized;
        
        
        Vector3 right = Camera.main.transform.right;
        right.y = 0;
        right = right.normalized;
        
        _targetDirection = CFInput.GetAxis("Horizontal") * right + CFInput.GetAxis("Vertical") * forward;
        
     
        if(_targetDirection != Vector3.zero)
        {
        	moveDir = _targetDirection;  
	        moveDir = moveDir.normalized;
	        
	        // 1080 degrees is more than any angle between two rotations (at most 180), so
	        // RotateTowards snaps to the input direction at once.
	        transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.LookRotation (moveDir), turnSpeed);
        
        }
        
        // Speed scales with the length of the input vector, so input of length 0.5 moves at half
        // of playerSpeed. With no input, moveDir keeps its last value but the speed is 0.
        moveSpeed = _targetDirection.magnitude * playerSpeed;
		Vector3 movement = (moveDir * moveSpeed)  + new Vector3(0,0,0);
		movement *= Time.deltaTime;
		
		
		_controller.Move(movement);
	}
	
	public void UrgencyRotate(Transform self, Transform target)
{
        Vector3 dir = target.position - self.position;
        Vector3 fixDir = new Vector3(dir.x, 0.0f, dir.z);
 
        // LookRotation needs a non-zero direction, so a target straight above, straight below or
        // at the same spot leaves the rotation unchanged.
        if (fixDir == Vector3.zero)
        {       
            return;
        }
        
        self.rotation = Quaternion.LookRotation(fixDir);
}
	
	public void KnockBack(float speed)
	{
		float gravity = 20.0f;
		
		Vector3 knockDirection = Vector3.zero;
		knockDirection = new Vector3(0,0,1);
	    knockDirection = transform.TransformDirection(knockDirection);
	    knockDirection *= speed;
		// The downward term is 20 × deltaTime and Move scales it by deltaTime again, so it is tiny
		// beside the forward push.
		knockDirection.y -= gravity * Time.deltaTime; 
	       
		_controller.Move(knockDirection * Time.deltaTime);
	}
	

}
