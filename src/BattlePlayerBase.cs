/*
 * Drives the hero in a battle scene. Awake looks up scene objects and sets animation layers, Start
 * derives stats from the equipment stored in the shared PlayerData and fills HP and MP, and Update
 * runs the guard gauge, movement and combo input, guarding, death and level-up each frame.
 * Outgoing hits come from the methods marked as animation event handlers: they scan tagged
 * monsters near _attackPos and SendMessage damage to them. Incoming hits arrive through
 * PlayerDamage. HP changes are followed by PlayerInfoView so the HUD matches PlayerData, and
 * floating text is built by InitCBT under this object's EnemyCanvas child.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BattlePlayerBase : MonoBehaviour
{

	/// <summary>
	/// StateCalcuration overwrites this whenever a shield slot is 1 or every shield slot is 0, so
	/// the inspector value only survives when neither holds.
	/// </summary>
	public float playerSpeed;
	/// <summary>
	/// Starts as the inspector value, and StateCalcuration adds sword, shield, hat and armor
	/// bonuses on top; BaseDamageAmount reads the total.
	/// </summary>
	public int weaponAttack;
	/// <summary>
	/// Multiplier on incoming damage while guarding, so lower values mean less damage: with no
	/// shield it is 0.4, and an attack of 20 costs 8 HP.
	/// </summary>
	public float shieldDefence;

	/// <summary>
	/// Center of the hit check: monsters strictly closer than _attackDistance to this point are
	/// struck.
	/// </summary>
	public Transform _attackPos;
	public float _attackDistance = 2.5f;

    /// <summary>
    /// Rolled 0 to 4 on the first combo step; at step four an even value plays ComboD and an odd
    /// one ComboU, a 3 in 5 versus 2 in 5 split.
    /// </summary>
    public int comboNum;

    /// <summary>
    /// Indices 0, 1, 2 and 5 are played, so the array needs at least six clips.
    /// </summary>
    public AudioClip[] aClips;
    AudioSource _aSource;

    public GameObject cbtPrefab;

    public GameObject hpBottleFx;
    public GameObject mpBottleFx;
    /// <summary>
    /// HitFxProcess reads indices 0 to 2, so three prefabs are required.
    /// </summary>
    public GameObject[] hitFxs;
    public GameObject defenceFx;
    public GameObject hillFx;
    public GameObject levelupFx;

    float moveSpeed;
    /// <summary>
    /// Keeps the last nonzero input direction, because MovePlayer only updates it when there is
    /// input.
    /// </summary>
    Vector3 moveDir = Vector3.zero;

	CharacterController _controller;
	BattlePlayerInfo pInfo;
	Vector3 _targetDirection;
    
	/// <summary>
	/// If more than this many seconds pass since the last attack, Control resets the combo to its
	/// first step.
	/// </summary>
	public float _betweenAttack = 1.0f;
	float _nextAttackAllowed = 0.0f;
	float _timeOfLastAttack = 0.0f;
    public float _maxDistance = 1.0f;
	public float attackRate = 0.5f; //esto es el rate que se ataca en este caso cada medio segundo se UN USA
	/// <summary>
	/// Counts combo steps 1 to 4; Control sets it back to 0 on reaching _comboLengh or after a
	/// pause.
	/// </summary>
	public int _comboCounter = -1;
	public int _comboLengh = 4;
	/// <summary>
	/// 1 while the attack button is held (ButtonOn/ButtonOff), so holding it keeps attacking once
	/// per attackRate.
	/// </summary>
	public int _buttonNum;
	public int _skillPlusNum;

	Animation _ani;
    PlayerData _pData;

	bool _isAttack;
	bool _isRun;
    bool _isDamage;
	bool _isKnockback;
	public bool _isDfence;
    bool _isDefenceOff;
    public bool _isDie;
    public bool _isShake;
    public bool _isLeveup;
    public bool _isClosest;

    /// <summary>
    /// The fillAmount of the CoolImage is the guard gauge: 1 means ready, and it refills over
    /// _defenceCoolTime seconds.
    /// </summary>
    Image _defenceSprite;
	float _defenceMaxTime;
	float _defenceCoolTime = 3.0f;

    GameObject dieWindow;
    GameObject buttons;
    public GameObject stick;
    
	void Awake()
	{
        _aSource = GetComponent<AudioSource>();
        buttons = GameObject.Find("ControllInfo").gameObject;
        stick = GameObject.FindGameObjectWithTag("GameController").gameObject;
        _pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        _controller = transform.GetComponent<CharacterController>();
        pInfo = GameObject.FindGameObjectWithTag("PlayerInfo").GetComponent<BattlePlayerInfo>();
        _ani = transform.GetComponent<Animation>();
        // GameObject.Find and the tag lookups only see active objects, so these all need to be
        // present and active when Awake runs.
        _defenceSprite = GameObject.Find("CoolImage").GetComponent<Image>();
        
        // Combos sit on higher layers than the move animations, and the guard hit on a higher
        // layer still, so a higher layer overrides a lower one while it plays. The four combos that
        // hold the hero still play once, so running is allowed again when one ends.
        _ani.wrapMode = WrapMode.ClampForever;
        _ani["Idle"].wrapMode = WrapMode.Loop;
        _ani["Run"].wrapMode = WrapMode.Loop;
        _ani["ComboA"].wrapMode = WrapMode.Once;
        _ani["ComboB"].wrapMode = WrapMode.Once;
        _ani["ComboC"].wrapMode = WrapMode.Once;
        _ani["ComboD"].wrapMode = WrapMode.Once;
        _ani["ComboA"].layer = 3;
        _ani["ComboB"].layer = 3;
        _ani["ComboC"].layer = 3;
        _ani["ComboD"].layer = 3;
        _ani["ComboU"].layer = 4;
        _ani["DHit"].layer = 5;
        // The die window must be active at Awake to be found; Start hides it right after.
        dieWindow = GameObject.Find("DieWindow_Root").gameObject;
	}
	void Start()
	{
        
		// Layer collisions are ignored, so the hero's CharacterController passes through objects
		// on the golem layer.
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Lplayer"), LayerMask.NameToLayer("Lgolem"));
		_isRun = true;
		_isAttack = true;
        dieWindow.SetActive(false);
        // Every load of the battle scene starts with full HP and MP.
        _pData.currentHp = _pData.MaxHp;
		_pData.currentMp = _pData.MaxMp;

		// Runs once here; because it adds to weaponAttack, a second call would add all the
		// equipment bonuses again.
		StateCalcuration();
        pInfo.PlayerInfoView();
	}
	void Update()
	{

		// Pins the hero to height 0 each frame, whatever the controller or knockback moves did.
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);

        //방어 버튼 쿨타임 업데이트
		if (_defenceSprite.fillAmount != 1 && !_isDfence && !_isDefenceOff)
		{
            _defenceSprite.fillAmount += Time.deltaTime / _defenceCoolTime;
		}
		if (_defenceMaxTime != _defenceCoolTime)
		{
			_defenceMaxTime += Time.deltaTime;
		}
		if (_defenceMaxTime >= _defenceCoolTime)
		{
			_defenceMaxTime = 0;
		}

		if (!_isDie)
		{
			Control();
		}
        
        //방어키 가드
		if (_isDfence)
		{
            FindClosestMonster(30);
			_isRun = false;
			_ani.Play("DIdle");
		}
		if (_isDamage && _isDfence)
		{
            _isShake = true;
			_ani.Play("DHit");
            _isDamage = false;
		}

        //플레이어 사망
		if (_pData.currentHp <= 0)
		{
            PlayerDie();
		}
        
        //레벨업
        if (_isLeveup)
        {
            _isLeveup = false;
            levelupFx.SetActive(true);
        }
	}

	void PlayerDie()
	{
		// _isDie is set here, so Control stops and the monsters and traps, which read it, stop
		// attacking. The stick is hidden and MovePlayer is called with speed 0.
		_isDie = true;
		MovePlayer(0, 1080f);
		// StopAll clears the higher combo and guard layers so they cannot override the death pose.
		_ani.Play("DieIdle", PlayMode.StopAll);
        dieWindow.SetActive(true);
        buttons.SetActive(false);
        // Puts the combo back at its first step for after a respawn.
        _comboCounter = 0;
        stick.SetActive(false);
	}

    //가까운 몬스터 찾기
    void FindClosestMonster(float disNum)
	{
		// The turn only happens when some monster is within disNum; the target is then the nearest
		// monster overall by squared distance, which is that same in-range one.
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");
        
        foreach (GameObject monster in monsters)
        {
            float distance = Vector3.Distance(this.transform.position, monster.transform.position);
            if (distance < disNum)
            {
                if (GameObject.FindGameObjectWithTag("Monster") != null)
                {
                    GameObject[] gos;
                    gos = GameObject.FindGameObjectsWithTag("Monster");
                    GameObject closest = null;
                    float distances = Mathf.Infinity;
                    Vector3 position = transform.position;
                    foreach (GameObject go in gos)
                    {
                        Vector3 diff = go.transform.position - position;
                        float curDistance = diff.sqrMagnitude;
                        if (curDistance < distances)
                        {
                            closest = go;
                            distances = curDistance;
                        }
                    }
                    if (_isClosest == false)
                    {
                        // Slerp clamps its factor to 1, and at 60 fps deltaTime*200 is about 3.3,
                        // so this is in practice an instant turn. Setting _isClosest turns it off
                        // everywhere.
                        Quaternion rotation = Quaternion.LookRotation(closest.transform.position - transform.position);
                        this.transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 200);
                        this.transform.Rotate(0, 0, 0);
                    }
                }
                else
                {
                    return;
                }
                
			}
		}
	}
    //플레이어 콘트롤
	void Control()
	{
		// Any stick deflection moves the hero, but only while _isRun allows it; otherwise the idle
		// animation fades in.
		if ((CFInput.GetAxis("Horizontal") != 0) || (CFInput.GetAxis("Vertical") != 0))
		{
			if (_isRun)
			{
				MovePlayer(playerSpeed, 1080f);
				_ani.Play("Run", PlayMode.StopAll);
			}
		}
		else
		{
			_ani.CrossFade("Idle");
		}

		// Guarding clears _isAttack, so no combo step can start during a guard.
		if ((_isAttack == true) && (_buttonNum >= 1) && (Time.time > _nextAttackAllowed))
		{
            
            _comboCounter++;
            // Each step also snaps the hero to the nearest monster, unless _isClosest is set.
            if (_comboCounter == 1)
            {
                // The int overload of Random.Range excludes the upper bound, so this gives 0 to 4.
                comboNum = Random.Range(0, 5);
                if (!_isClosest)
                {
                    FindClosestMonster(30);
                }
                _ani.Play("ComboA");
            }
			if (_comboCounter == 2)
			{
                if (!_isClosest)
                {
                    FindClosestMonster(30);
                }
				_ani.Play("ComboB");
			}
			if (_comboCounter == 3)
			{
                if (!_isClosest)
                {
                    FindClosestMonster(30);
                }
				_ani.Play("ComboC");
			}
			if (_comboCounter == 4)
			{
                if (!_isClosest)
                {
                    FindClosestMonster(30);
                }
				if ((comboNum == 0) || (comboNum == 2) || (comboNum == 4))
				{
					_ani.Play("ComboD");
				}
				else if ((comboNum == 1) || (comboNum == 3))
				{
					_ani.Play("ComboU");
				}
			}

			_timeOfLastAttack = Time.time;
			// For example, a step at 10.0 s with attackRate 0.5 allows the next step at 10.5 s.
			_nextAttackAllowed = _timeOfLastAttack + attackRate;

		}

		// With _betweenAttack 1.0, a last step at 10.0 s and no press by 11.0 s, the next press
		// starts again at ComboA; holding the button (0.5 s apart) keeps the chain going through
		// step 4.
		if ((_comboCounter == _comboLengh) || (Time.time > _timeOfLastAttack + _betweenAttack))
		{
			_comboCounter = 0;
            
		}

		// ComboU is not in this list, so running stays allowed while it plays. During the other
		// combos, knockBackON makes the hero drift forward each frame until knockBackOff.
		if (_ani.IsPlaying("ComboA") || _ani.IsPlaying("ComboB") || _ani.IsPlaying("ComboC") || _ani.IsPlaying("ComboD"))
		{

			if (_isKnockback && !_isDie)
			{
				KnockBack(4.5f);
			}
			_isRun = false;
		}
		else
		{
			_isRun = true;
		}

	}
    //플레이어 이동
	void MovePlayer(float playerSpeed, float turnSpeed)
	{

		
		// Camera forward and right are flattened onto the ground plane, so the stick moves the
		// hero relative to the view.
		Vector3 forward = Camera.main.transform.forward;
		forward.y = 0;
		forward = forward.normalized;

		Vector3 right = Camera.main.transform.right;
		right.y = 0;
		right = right.normalized;

		this._targetDirection = CFInput.GetAxis("Horizontal") * right + CFInput.GetAxis("Vertical") * forward;

		if (this._targetDirection != Vector3.zero)
		{

			moveDir = this._targetDirection;
			moveDir = moveDir.normalized;
			// A turn rate of 1080 degrees per call exceeds any angle between two rotations, so the
			// hero faces the input direction at once.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(moveDir), turnSpeed);
		}

		// Speed scales with the input's length: half deflection on one axis gives half of
		// playerSpeed.
		moveSpeed = this._targetDirection.magnitude * playerSpeed;
        Vector3 movement = moveDir * moveSpeed + new Vector3(0, 0, 0);
		movement *= Time.deltaTime;
		// The displacement is per frame, so it is scaled by deltaTime before
		// CharacterController.Move.
		_controller.Move(movement);
	}

    //LookRotation 예외
	public void UrgencyRotate(Transform self, Transform target)
	{
		Vector3 relative = target.position - self.position;

		// Height is dropped so the hero only yaws, and equal x and z returns early because
		// LookRotation needs a nonzero direction.
		Vector3 v = new Vector3(relative.x, 0.0f, relative.z);
		if (v == Vector3.zero)
		{
			return;
		}

		self.rotation = Quaternion.LookRotation(v);
	}

    //방어 버튼 누름 발동
	public void OnDfence()
	{
		// A guard can only start with a full gauge, and starting it empties the gauge.
		if (_defenceSprite.fillAmount != 1)
		{
			return;
		}
		if (_defenceSprite.fillAmount == 1)
		{
            _defenceSprite.fillAmount = 0;
			_isDfence = true;
			_isAttack = false;
            _isDefenceOff = true;
			// The guard ends after 1.5 s through a method looked up by name, so renaming
			// DefenceOffTime breaks the timeout.
			Invoke("DefenceOffTime", 1.5f);
		}
        
	}

    //방어 종료
	public void OffDfence()
	{
		_isDfence = false;
		_isRun = true;
		_isAttack = true;
        // Clearing _isDefenceOff is what lets Update start refilling the gauge.
        _isDefenceOff = false;
	}
    //방어시간 지남
	public void DefenceOffTime()
	{
		// Leaves _isDefenceOff set, so the gauge stays empty until OffDfence runs after the
		// timeout.
		_isDfence = false;
		_isRun = true;
		_isAttack = true;
	}

    //플레이어 데미지 발동
	public void PlayerDamage(int _enemyAttack)
	{

		// Unguarded hits cost the full attack, with a popup only when the damage is above 0. HP
		// never goes below 0.
		if (!_isDfence)
		{
			float damage = _enemyAttack;

			damage = Mathf.Max(0, damage);
			
            if (damage > 0)
            {
                EnemyHudView((int)damage);
            }

			_pData.currentHp -= (int)damage;
			_pData.currentHp = (_pData.currentHp < 0) ? 0 : _pData.currentHp;
		}
		else if (_isDfence)
		{
            defenceFx.SetActive(true);
            _aSource.PlayOneShot(aClips[5]);
			_ani.Play("DHit");
			// Guarded example: 25 attack × 0.3 = 7.5, and the int cast takes 7 HP. The popup shows
			// here even when the result is 0.
			float damage = _enemyAttack * shieldDefence;

			EnemyHudView((int)damage);
			damage = Mathf.Max(0, damage);
			_pData.currentHp -= (int)damage;
			_pData.currentHp = (_pData.currentHp < 0) ? 0 : _pData.currentHp;
		}

		pInfo.PlayerInfoView();
	}

    //애니메이션 event 발동 함수 부분
	void EnemySightProcessAttack()
	{
        
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");
		foreach (GameObject monster in monsters)
		{
			// Rolled 0 to 6, so values 0 and 1 give a 2 in 7 critical chance per monster, but only
			// while ComboD plays.
			int rand = Random.Range(0, 7);

			float distance = Vector3.Distance(_attackPos.position, monster.transform.position);

			if (distance < _attackDistance)
			{
				if ((rand <= 1) && _ani.IsPlaying("ComboD"))
				{
					// SendMessage requires a receiver by default, so each monster in range needs
					// TargetChange, CriticalProcess and EnemyDamage handlers.
					monster.SendMessage("TargetChange", "Player");
					monster.SendMessage("CriticalProcess");
					monster.SendMessage("EnemyDamage", CriticalDamageAmount());
                    HitFxProcess(monster.transform);
                    if (_ani.IsPlaying("ComboA"))
                    {
                        _aSource.PlayOneShot(aClips[1]);
                    }
                    else if (_ani.IsPlaying("ComboB"))
                    {
                        _aSource.PlayOneShot(aClips[2]);
                    }
                    else if (_ani.IsPlaying("ComboC"))
                    {
                        _aSource.PlayOneShot(aClips[1]);
                    }
                    else if (_ani.IsPlaying("ComboD"))
                    {
                        _aSource.PlayOneShot(aClips[2]);
                    }
                }
				else if (monster.gameObject != null)
				{
					monster.SendMessage("TargetChange", "Player");
					monster.SendMessage("EnemyDamage", BaseDamageAmount());
                    HitFxProcess(monster.transform);
                    if (_ani.IsPlaying("ComboA"))
                    {
                        _aSource.PlayOneShot(aClips[1]);
                    }
                    else if (_ani.IsPlaying("ComboB"))
                    {
                        _aSource.PlayOneShot(aClips[2]);
                    }
                    else if (_ani.IsPlaying("ComboC"))
                    {
                        _aSource.PlayOneShot(aClips[1]);
                    }
                    else if (_ani.IsPlaying("ComboD"))
                    {
                        _aSource.PlayOneShot(aClips[2]);
                    }
                }
				// The push runs once per monster struck, so hitting three monsters moves the hero
				// back three times in one event.
				KnockBack(-4);
				this.transform.Rotate(0, 0, 0);
			}
		}

	}
	void EnemySightProcessAttackUpper()
	{
		GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");
		foreach (GameObject monster in monsters)
		{
			// Rolled 0 to 5, so values 0 to 2 give a 1 in 2 critical chance while ComboU plays.
			// The upper hit sends EnemyUpperDamage and pushes the hero back further.
			int randU = Random.Range(0, 6);
			float distance = Vector3.Distance(_attackPos.position, monster.transform.position);

			if (distance < _attackDistance)
			{
				if ((randU <= 2) && (_ani.IsPlaying("ComboU")))
				{
					monster.SendMessage("TargetChange", "Player");
					monster.SendMessage("CriticalProcess");
					monster.SendMessage("EnemyUpperDamage", CriticalDamageAmount());
                    HitFxProcess(monster.transform);
                    _aSource.PlayOneShot(aClips[1]);
				}
				else
				{
					monster.SendMessage("TargetChange", "Player");
					monster.SendMessage("EnemyUpperDamage", BaseDamageAmount());
                    HitFxProcess(monster.transform);
                    _aSource.PlayOneShot(aClips[1]);
				}
				KnockBack(-9);
				this.transform.Rotate(0, 0, 0);
			}
		}
	}
    //크리티컬
	int CriticalDamageAmount()
	{
        // Rolls a fresh base damage and triples it: a roll of 30 becomes 90.
        int damage = (int)(BaseDamageAmount() * 3f);
        return damage;
	}

    
    //기본 데미지
	int BaseDamageAmount()
	{
        
		// Example: a total of 20 gives a random bonus of 0 to 10, truncated by the cast, so the
		// hit deals 20 to 30.
		int baseDamage = _pData.attack + _pData.upAttack + weaponAttack + _pData.playerLevel;
		int rand = (int)Random.Range(0, baseDamage*0.5f);
		int damage = baseDamage + rand;

		return damage;
        
	}

    //능력치 계산
	void StateCalcuration()
	{
		// In each equipment array only the first slot holding 1, from index 0 up, counts. The
		// all-zero checks read every index, so sword and shield arrays need 10 entries and hat and
		// armor arrays 5.
		if (_pData.mountSwords[0] == 1)
		{
			
			weaponAttack += 4;
			
		}
		else if (_pData.mountSwords[1] == 1)
		{
			
			weaponAttack += 7;
			
		}
		else if (_pData.mountSwords[2] == 1)
		{
			
			weaponAttack += 10;
			
		}
		else if (_pData.mountSwords[3] == 1)
		{
			
			weaponAttack += 15;
			
		}
		else if (_pData.mountSwords[4] == 1)
		{
			
			weaponAttack += 20;
			
		}
		else if (_pData.mountSwords[5] == 1)
		{
			
			weaponAttack += 15;
			
		}
		else if (_pData.mountSwords[6] == 1)
		{
			
			weaponAttack += 18;
			
		}
		else if (_pData.mountSwords[7] == 1)
		{
			
			weaponAttack += 28;
			
		}
		else if (_pData.mountSwords[8] == 1)
		{
			
			weaponAttack += 20;
			
		}
		else if (_pData.mountSwords[9] == 1)
		{
			
			weaponAttack += 25;
			
		}
        else if (_pData.mountSwords[0] == 0 && _pData.mountSwords[1] == 0 && _pData.mountSwords[2] == 0
             && _pData.mountSwords[3] == 0 && _pData.mountSwords[4] == 0 && _pData.mountSwords[5] == 0
             && _pData.mountSwords[6] == 0 && _pData.mountSwords[7] == 0 && _pData.mountSwords[8] == 0
             && _pData.mountSwords[9] == 0)
        {
            
            weaponAttack = weaponAttack;
            
        }




		// Shields set the guard multiplier and move speed outright, and two of them also add
		// attack. For example, shield 5 with sword 2 gives weaponAttack +15.
		if (_pData.mountShields[0] == 1)
		{
			shieldDefence = 0.3f;
			playerSpeed = 4.8f;
		}
		else if (_pData.mountShields[1] == 1)
		{
			shieldDefence = 0.25f;
			playerSpeed = 5.8f;
		}
		else if (_pData.mountShields[2] == 1)
		{
			shieldDefence = 0.1f;
			playerSpeed = 5.2f;
		}
		else if (_pData.mountShields[3] == 1)
		{
			shieldDefence = 0.2f;
			playerSpeed = 5.5f;
		}
		else if (_pData.mountShields[4] == 1)
		{
			shieldDefence = 0.05f;
			playerSpeed = 4.8f;
		}
		else if (_pData.mountShields[5] == 1)
		{
			shieldDefence = 0.25f;
			playerSpeed = 4.5f;
			weaponAttack += 5;
		}
		else if (_pData.mountShields[6] == 1)
		{
			shieldDefence = 0.2f;
			playerSpeed = 4.5f;
		}
		else if (_pData.mountShields[7] == 1)
		{
			shieldDefence = 0.15f;
			playerSpeed = 4.5f;
		}
		else if (_pData.mountShields[8] == 1)
		{
			shieldDefence = 0.1f;
			playerSpeed = 5.5f;
		}
		else if (_pData.mountShields[9] == 1)
		{
			shieldDefence = 0.1f;
			playerSpeed = 5.2f;
			weaponAttack += 8;
		}
        else if (_pData.mountShields[0] == 0 && _pData.mountShields[1] == 0 && _pData.mountShields[2] == 0
             && _pData.mountShields[3] == 0 && _pData.mountShields[4] == 0 && _pData.mountShields[5] == 0
             && _pData.mountShields[6] == 0 && _pData.mountShields[7] == 0 && _pData.mountShields[8] == 0
             && _pData.mountShields[9] == 0)
        {
            shieldDefence = 0.4f;
            playerSpeed = 4.5f;
        }

		if (_pData.mountHats[0] == 1)
		{
			weaponAttack += 2;
		}
		else if (_pData.mountHats[1] == 1)
		{
			weaponAttack = weaponAttack;
		}
		else if (_pData.mountHats[2] == 1)
		{
			weaponAttack += 5;
		}
		else if (_pData.mountHats[3] == 1)
		{
			weaponAttack += 3;
		}
		else if (_pData.mountHats[4] == 1)
		{
			weaponAttack = weaponAttack;
		}
        else if (_pData.mountHats[0] == 0 && _pData.mountHats[1] == 0 && _pData.mountHats[2] == 0
             && _pData.mountHats[3] == 0 && _pData.mountHats[4] == 0)
        {
            weaponAttack = weaponAttack;
        }

		if (_pData.mountArmors[0] == 1)
		{
			weaponAttack += 2;
		}
		else if (_pData.mountArmors[1] == 1)
		{
			weaponAttack = weaponAttack;
		}
		else if (_pData.mountArmors[2] == 1)
		{
			weaponAttack += 3;
		}
		else if (_pData.mountArmors[3] == 1)
		{
			weaponAttack += 5;
		}
		else if (_pData.mountArmors[4] == 1)
		{
			weaponAttack = weaponAttack;
		}
        else if (_pData.mountArmors[0] == 0 && _pData.mountArmors[1] == 0 && _pData.mountArmors[2] == 0
             && _pData.mountArmors[3] == 0 && _pData.mountArmors[4] == 0)
        {
            weaponAttack = weaponAttack;
        }
        
	}

    //공격 fx
    void HitFxProcess(Transform enemy)
    {
        // ComboA and ComboB have their own effects; ComboC, ComboD and ComboU all use the third
        // one. The effect is spawned at the monster's position and is not destroyed here.
        if (_ani.IsPlaying("ComboA"))
        {
            Instantiate(hitFxs[0], enemy.transform.position, enemy.transform.rotation);
        }
        else if (_ani.IsPlaying("ComboB"))
        {
            Instantiate(hitFxs[1], enemy.transform.position, enemy.transform.rotation);
        }
        else
        {
            Instantiate(hitFxs[2], enemy.transform.position, enemy.transform.rotation);
        }
    }
    //넉백
	public void KnockBack(float speed)
    {
        Vector3 motion = Vector3.zero;
        motion = new Vector3(0, 0, 1);

        // Moves along the hero's facing for one frame: positive speed pushes forward, negative
        // backward, and height is zeroed.
        motion = transform.TransformDirection(motion);
        motion *= speed;
        motion.y = 0;
        _controller.Move(motion * Time.deltaTime);
        
    }
	public void knockBackOff()
	{
		// Plays clip 0 and stops the forward drift that Control applies during the combos.
		_aSource.PlayOneShot(aClips[0]);
		_isKnockback = false;
	}
	public void knockBackON()
	{
		_isKnockback = true;
	}

	public void ButtonOn()
	{
		_buttonNum = 1;
	}
	public void ButtonOff()
	{
		_buttonNum = 0;
	}
	
	public void DieGotoVillage()
	{
		// Restores HP and MP first, so the stats are full when scene build index 1 loads.
		_isDie = false;
		_pData.currentHp = _pData.MaxHp;
		_pData.currentMp = _pData.MaxMp;
		Application.LoadLevel(1);
	}

	public void PlayerRespawn()
	{
		// With no respawns left nothing happens, not even a HUD refresh, and the die window stays
		// up.
		if (_pData.respawn <= 0)
		{
            return;
		}
		
		
		else if (_pData.respawn > 0)
		{
            // Fades out of the DieIdle pose and spends one respawn for full HP and MP, then brings
            // back the controls that PlayerDie hid.
            _ani.CrossFade("Idle");
            hillFx.SetActive(true);
            _pData.respawn -= 1;
            _pData.currentHp = _pData.MaxHp;
            _pData.currentMp = _pData.MaxMp;
            dieWindow.SetActive(false);
            
            buttons.SetActive(true);
            stick.SetActive(true);
            _isDie = false;
		}
		pInfo.PlayerInfoView();

	}
    //데미지 hud 발동
    void EnemyHudView(int damage)
    {
        // Damage numbers use the Hit trigger on the popup's Animator.
        GameObject go = InitCBT(damage.ToString());
        Animator ani = go.GetComponentInChildren<Animator>();
        ani.SetTrigger("Hit");
    }
    //아이템 먹었을때 발동되는 hud
    public void ItemHudview(string itemName)
    {
        // Item names use the Crit trigger on the same popup prefab.
        GameObject go = InitCBT(itemName);
        Animator ani = go.GetComponentInChildren<Animator>();
        ani.SetTrigger("Crit");
    }

    GameObject InitCBT(string text)
    {
        GameObject go = Instantiate(cbtPrefab);
        RectTransform rect = go.GetComponent<RectTransform>();
        // SetParent keeps the world position by default, so the prefab's local position, scale and
        // rotation are copied back after parenting.
        go.transform.SetParent(transform.Find("EnemyCanvas"));
        rect.transform.localPosition = cbtPrefab.transform.localPosition;
        rect.transform.localScale = cbtPrefab.transform.localScale;
        rect.transform.localRotation = cbtPrefab.transform.localRotation;

        Text cbtText = go.GetComponentInChildren<Text>();
        cbtText.text = text;

        // The popup is destroyed after 0.8 s, so its animation has to finish within that time.
        Destroy(go.gameObject, 0.8f);
        return go;
    }

    
}
