/*
 * Runs the player's two skill slots in battle, each backed by a spawned magic-circle pet. Awake
 * looks up the player data, the player base, two target points and two cooldown images. Start then
 * calls SkillMonIni, which works out cooldowns from pet levels and the first mounted sword, works
 * out MP costs, spawns a pet for each filled slot and keeps that pet's SkillPrecess. Update
 * refills each slot's timer and copies it into the image's fill amount. SkillButtonEvent01 and
 * SkillButtonEvent02 cast only when the fill is full and there is enough MP; they then take MP
 * from the shared pool and restart that slot's timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicMonSkillProcess : MonoBehaviour
{
    /// <summary>
    /// MP charged per cast for each element. SkillMonIni overwrites all six at start, so values set
    /// in the inspector do not carry into battle.
    /// </summary>
    public int useHealingMp;
    public int useFireMp;
    public int useThenderMp;
    public int useWindMp;
    public int useEarthMp;
    public int useIceMp;

    /// <summary>
    /// Its PlayerInfoView is called after every successful cast so the lowered MP is shown.
    /// </summary>
    public BattlePlayerInfo pInfo; //플레이어 상태에서 데이터 가져오기

    public Sprite[] skillImages;        //스킬 이미지 00:무기장착, 01:치유마법진, 02:불마법진, 03:번개마법진, 04:바람마법진, 05:대지마법진, 06:얼음마법진
    public GameObject[] masicMon;       //스킬 프리펩 00:치유마법진, 01:불마법진, 02:번개마법진, 03:바람마법진, 04:대지마법진, 05:얼음마법진
    private Transform targetPos01;     //몬스터들의 타겟 위치
    private Transform targetPos02;     //몬스터들의 타겟 위치
    private Image skill01Image;         //스킬 쿨타임 체크용 이미지
    private Image skill02Image;         //스킬 쿨타임 체크용 이미지
    PlayerData _playerData;
    BattlePlayerBase _pBase;

    /// <summary>
    /// SkillPrecess of the pet spawned for each slot. It stays null while the slot is empty or its
    /// number is outside 1..6, and the button handlers only call CastSkill for numbers 1..6.
    /// </summary>
    SkillPrecess sprocess01;
    SkillPrecess sprocess02;

    /// <summary>
    /// Cooldown in seconds per element. SkillMonIni writes these unless no entry among the first
    /// five of mountSwords is 1 and not all five are 0; in that case the inspector values stay.
    /// </summary>
    public float healingTime;
    public float fireTime;
    public float thenderTime;
    public float windTime;
    public float earthTime;
    public float iceTime;

    /// <summary>
    /// Elapsed seconds per slot, counted up by Update until it reaches the slot's cooldown.
    /// Cooldowns start at 1 second and keep that value for an empty slot, so an empty slot's image
    /// still fills in one second.
    /// </summary>
    float skillCoolTimer01 = 0.0f;
    float skillCoolTimer02 = 0.0f;
    float skillCoolTime01 = 1.0f;
    float skillCoolTime02 = 1.0f;

    /// <summary>
    /// Looks up scene objects by tag and by name, so each one must exist; a missing one leaves a
    /// null that the next member access throws on. Awake runs before Start, so SkillMonIni can use
    /// these references.
    /// </summary>
    void Awake()
    {
        _playerData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
        _pBase = GameObject.FindGameObjectWithTag("Player").GetComponent<BattlePlayerBase>();
        targetPos01 = GameObject.Find("TargetPos01").transform;
        targetPos02 = GameObject.Find("TargetPos02").transform;
        skill01Image = GameObject.Find("Cool01Image").GetComponent<Image>();
        skill02Image = GameObject.Find("Cool02Image").GetComponent<Image>();
    }

    void Start()
    {
        SkillMonIni();
    }

    void Update()
    {
        //스킬 쿨타임 체크용
        if (skillCoolTimer01 < skillCoolTime01 )
        {
            // Counts up only while below the cooldown, so the timer stops on the first frame that
            // reaches or passes it. Image clamps fillAmount to 0..1, so that frame leaves the fill
            // at exactly 1, the value the button handlers wait for. Example: cooldown 9.65, timer
            // 9.64, frame 0.02 gives 9.66 and a fill of 1.
            skillCoolTimer01 += Time.deltaTime;
            skill01Image.fillAmount = skillCoolTimer01 / skillCoolTime01;
        }
        if (skillCoolTimer02 < skillCoolTime02 )
        {
            // Same refill for the second slot, running independently of the first.
            skillCoolTimer02 += Time.deltaTime;
            skill02Image.fillAmount = skillCoolTimer02 / skillCoolTime02;
        }
    }

    //마법진 몬스터, 마나 피로 감소 설정
    void SkillMonIni()
    {
        // Only the first index among 0..4 that holds 1 is used. Its branch subtracts a share of a
        // second, smaller base plus the same level bonus: 5% for index 0, 10% for 1, 20% for 2,
        // 15% for 3 and 20% for 4. Example with healMonLevel 10 and index 0: 8 + 2 = 10, minus (5
        // + 2) × 0.05 = 0.35, gives 9.65 seconds.
        if (_playerData.mountSwords[0] == 1)
        {
            healingTime = (8 + (_playerData.healMonLevel * 0.2f)) - ((5 + (_playerData.healMonLevel * 0.2f)) * 0.05f); //8
            fireTime = (5 + (_playerData.fireMonLevel * 0.1f)) - ((2 + (_playerData.fireMonLevel * 0.1f)) * 0.05f); //5
            thenderTime = (7 + (_playerData.thenderMonLevel * 0.1f)) - ((5 + (_playerData.thenderMonLevel * 0.1f)) * 0.05f); //7
            windTime = (4 + (_playerData.windMonLevel * 0.05f)) - ((4 + (_playerData.windMonLevel * 0.05f)) * 0.05f); //4
            earthTime = (5 + (_playerData.earthMonLevel * 0.05f)) - ((4 + (_playerData.earthMonLevel * 0.05f)) * 0.05f); //5
            iceTime = (2 + (_playerData.iceMonLevel * 0.02f)) - ((1 + (_playerData.iceMonLevel * 0.02f)) * 0.05f); //2
        }
        else if (_playerData.mountSwords[1] == 1)
        {
            healingTime = (8 + (_playerData.healMonLevel * 0.2f)) - ((5 + (_playerData.healMonLevel * 0.2f)) * 0.1f); //8
            fireTime = (5 + (_playerData.fireMonLevel * 0.1f)) - ((2 + (_playerData.fireMonLevel * 0.1f)) * 0.1f); //5
            thenderTime = (7 + (_playerData.thenderMonLevel * 0.1f)) - ((5 + (_playerData.thenderMonLevel * 0.1f)) * 0.1f); //7
            windTime = (4 + (_playerData.windMonLevel * 0.05f)) - ((4 + (_playerData.windMonLevel * 0.05f)) * 0.1f); //4
            earthTime = (5 + (_playerData.earthMonLevel * 0.05f)) - ((4 + (_playerData.earthMonLevel * 0.05f)) * 0.1f); //5
            iceTime = (2 + (_playerData.iceMonLevel * 0.02f)) - ((1 + (_playerData.iceMonLevel * 0.02f)) * 0.1f); //2
        }
        else if (_playerData.mountSwords[2] == 1)
        {
            healingTime = (8 + (_playerData.healMonLevel * 0.2f)) - ((5 + (_playerData.healMonLevel * 0.2f)) * 0.2f); //8
            fireTime = (5 + (_playerData.fireMonLevel * 0.1f)) - ((2 + (_playerData.fireMonLevel * 0.1f)) * 0.2f); //5
            thenderTime = (7 + (_playerData.thenderMonLevel * 0.1f)) - ((5 + (_playerData.thenderMonLevel * 0.1f)) * 0.2f); //7
            windTime = (4 + (_playerData.windMonLevel * 0.05f)) - ((4 + (_playerData.windMonLevel * 0.05f)) * 0.2f); //4
            earthTime = (5 + (_playerData.earthMonLevel * 0.05f)) - ((4 + (_playerData.earthMonLevel * 0.05f)) * 0.2f); //5
            iceTime = (2 + (_playerData.iceMonLevel * 0.02f)) - ((1 + (_playerData.iceMonLevel * 0.02f)) * 0.2f); //2
        }
        else if (_playerData.mountSwords[3] == 1)
        {
            healingTime = (8 + (_playerData.healMonLevel * 0.2f)) - ((5 + (_playerData.healMonLevel * 0.2f)) * 0.15f); //8
            fireTime = (5 + (_playerData.fireMonLevel * 0.1f)) - ((2 + (_playerData.fireMonLevel * 0.1f)) * 0.15f); //5
            thenderTime = (7 + (_playerData.thenderMonLevel * 0.1f)) - ((5 + (_playerData.thenderMonLevel * 0.1f)) * 0.15f); //7
            windTime = (4 + (_playerData.windMonLevel * 0.05f)) - ((4 + (_playerData.windMonLevel * 0.05f)) * 0.15f); //4
            earthTime = (5 + (_playerData.earthMonLevel * 0.05f)) - ((4 + (_playerData.earthMonLevel * 0.05f)) * 0.15f); //5
            iceTime = (2 + (_playerData.iceMonLevel * 0.02f)) - ((1 + (_playerData.iceMonLevel * 0.02f)) * 0.15f); //2
        }
        else if (_playerData.mountSwords[4] == 1)
        {
            healingTime = (8 + (_playerData.healMonLevel * 0.2f)) - ((5 + (_playerData.healMonLevel * 0.2f)) * 0.2f); //8
            fireTime = (5 + (_playerData.fireMonLevel * 0.1f)) - ((2 + (_playerData.fireMonLevel * 0.1f)) * 0.2f); //5
            thenderTime = (7 + (_playerData.thenderMonLevel * 0.1f)) - ((5 + (_playerData.thenderMonLevel * 0.1f)) * 0.2f); //7
            windTime = (4 + (_playerData.windMonLevel * 0.05f)) - ((4 + (_playerData.windMonLevel * 0.05f)) * 0.2f); //4
            earthTime = (5 + (_playerData.earthMonLevel * 0.05f)) - ((4 + (_playerData.earthMonLevel * 0.05f)) * 0.2f); //5
            iceTime = (2 + (_playerData.iceMonLevel * 0.02f)) - ((1 + (_playerData.iceMonLevel * 0.02f)) * 0.2f); //2
        }
        else if (_playerData.mountSwords[0] == 0 && _playerData.mountSwords[1] == 0 && _playerData.mountSwords[2] == 0 && _playerData.mountSwords[3] == 0 && _playerData.mountSwords[4] == 0)
        {
            // No sword mounted, so the cooldown is the base plus the level bonus with nothing
            // taken off. For example, fireMonLevel 20 gives 5 + 2 = 7 seconds.
            healingTime = 8 + (_playerData.healMonLevel * 0.2f); //8
            fireTime = 5 + (_playerData.fireMonLevel * 0.1f); //5
            thenderTime = 7 + (_playerData.thenderMonLevel * 0.1f); //7
            windTime = 4 + (_playerData.windMonLevel * 0.05f); //4
            earthTime = 5 + (_playerData.earthMonLevel * 0.05f); //5
            iceTime = 2 + (_playerData.iceMonLevel * 0.02f); //2
        }

        // MP cost grows by one per ten levels, and the cast to int truncates, so healMonLevel 25
        // gives 3 + (int)2.5 = 5. Ice always costs 1 whatever its level.
        useHealingMp = 3 + (int)(_playerData.healMonLevel * 0.1f);
        useFireMp = 4 + (int)(_playerData.fireMonLevel * 0.1f);
        useThenderMp = 4 + (int)(_playerData.thenderMonLevel * 0.1f);
        useWindMp = 4 + (int)(_playerData.windMonLevel * 0.1f);
        useEarthMp = 5 + (int)(_playerData.earthMonLevel * 0.1f);
        useIceMp = 1;

        //첫게임 체크
        if (_playerData.skill01Number <= 0 && _playerData.skill02Number <= 0)
        {
            // Only the slots are set here; the slot-one check below spawns the one healing pet.
            _playerData.skill01Number = 1;
            // This runs only when both slots are zero or negative. If only slot one is, it stays
            // empty and shows the weapon sprite.
            _playerData.skill02Number = 0;
        }

        //첫번재 스킬 체크
        if (_playerData.skill01Number <= 0)
        {
            // Zero or negative shows the weapon sprite and spawns nothing, leaving sprocess01 null
            // and the cooldown at 1 second. Numbers above 6 match no branch and change nothing.
            skill01Image.sprite = skillImages[0];
        }
        else if (_playerData.skill01Number == 1)
        {
            skill01Image.sprite = skillImages[1];
            // Skill number n (1..6) uses sprite n and prefab n - 1, since sprite 0 is the weapon.
            // The pet spawns at the first target point with this object's rotation, FollowMon is
            // given the point to follow, and the slot's cooldown becomes that element's time.
            GameObject healMonClone = Instantiate(masicMon[0], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos01;
            healMonClone.name = "HealingMon_Base";
            sprocess01 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime01 = healingTime;
        }
        else if (_playerData.skill01Number == 2)
        {
            skill01Image.sprite = skillImages[2];
            GameObject healMonClone = Instantiate(masicMon[1], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos01;
            healMonClone.name = "FireMon_Base";
            sprocess01 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime01 = fireTime;
        }
        else if (_playerData.skill01Number == 3)
        {
            skill01Image.sprite = skillImages[3];
            GameObject healMonClone = Instantiate(masicMon[2], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos01;
            healMonClone.name = "ThenderMon_Base";
            sprocess01 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime01 = thenderTime;
        }
        else if (_playerData.skill01Number == 4)
        {
            skill01Image.sprite = skillImages[4];
            GameObject healMonClone = Instantiate(masicMon[3], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos01;
            healMonClone.name = "WindMon_Base";
            sprocess01 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime01 = windTime;
        }
        else if (_playerData.skill01Number == 5)
        {
            skill01Image.sprite = skillImages[5];
            GameObject healMonClone = Instantiate(masicMon[4], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos01;
            healMonClone.name = "EarthMon_Base";
            sprocess01 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime01 = earthTime;
        }
        else if (_playerData.skill01Number == 6)
        {
            skill01Image.sprite = skillImages[6];
            GameObject healMonClone = Instantiate(masicMon[5], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos01;
            healMonClone.name = "IceMon_Base";
            sprocess01 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime01 = iceTime;
        }

        //두번째 스킬 체크
        if (_playerData.skill02Number <= 0)
        {
            // The second slot uses the same number-to-sprite and number-to-prefab mapping as the
            // first.
            skill02Image.sprite = skillImages[0];
        }
        else if (_playerData.skill02Number == 1)
        {
            skill02Image.sprite = skillImages[1];
            // Each second-slot pet is created at the first target point's position but given the
            // second target point to follow.
            GameObject healMonClone = Instantiate(masicMon[0], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos02;
            healMonClone.name = "HealingMon_Base";
            sprocess02 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime02 = healingTime;
        }
        else if (_playerData.skill02Number == 2)
        {
            skill02Image.sprite = skillImages[2];
            GameObject healMonClone = Instantiate(masicMon[1], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos02;
            healMonClone.name = "FireMon_Base";
            sprocess02 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime02 = fireTime;
        }
        else if (_playerData.skill02Number == 3)
        {
            skill02Image.sprite = skillImages[3];
            GameObject healMonClone = Instantiate(masicMon[2], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos02;
            healMonClone.name = "ThenderMon_Base";
            sprocess02 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime02 = thenderTime;
        }
        else if (_playerData.skill02Number == 4)
        {
            skill02Image.sprite = skillImages[4];
            GameObject healMonClone = Instantiate(masicMon[3], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos02;
            healMonClone.name = "WindMon_Base";
            sprocess02 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime02 = windTime;
        }
        else if (_playerData.skill02Number == 5)
        {
            skill02Image.sprite = skillImages[5];
            GameObject healMonClone = Instantiate(masicMon[4], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos02;
            healMonClone.name = "EarthMon_Base";
            sprocess02 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime02 = earthTime;
        }
        else if (_playerData.skill02Number == 6)
        {
            skill02Image.sprite = skillImages[6];
            GameObject healMonClone = Instantiate(masicMon[5], this.targetPos01.position, this.transform.rotation) as GameObject;
            healMonClone.GetComponent<FollowMon>().targetPos = targetPos02;
            healMonClone.name = "IceMon_Base";
            sprocess02 = healMonClone.GetComponent<SkillPrecess>();
            skillCoolTime02 = iceTime;
        }
    }

    //스킬 광선과 마나 소모
    public void SkillButtonEvent01()
    {
        // The checks run in order: defence flag, empty slot, full cooldown fill, then MP for the
        // slot's skill. A failed check returns without charging MP or touching the timer. A
        // negative slot number passes the zero test but matches no branch below, so it also does
        // nothing.
        if (_pBase._isDfence)
            return;
        if (_playerData.skill01Number == 0)
        {
            return;
        }

        // Comparing exactly with 1 works because the fill is clamped to 1 once the timer reaches
        // the cooldown. Any partial fill blocks the cast.
        if (skill01Image.fillAmount != 1)
        {
            return;
        }

        // MP is taken before CastSkill runs. When MP is short the whole branch is skipped, so the
        // cooldown is not restarted. Example: currentMp 4 and useHealingMp 5 leave MP at 4 and the
        // fill at 1.
        if (_playerData.skill01Number == 1 && _playerData.currentMp >= useHealingMp)
        {
            _playerData.currentMp -= useHealingMp;
            sprocess01.CastSkill();
            // This repeats the readiness condition. Setting the timer to zero makes Update refill
            // the image again from empty.
            if (skillCoolTimer01 >= skillCoolTime01 )
            {
                skillCoolTimer01 = 0.0f;
            }
            // Refreshes the player info now that MP has changed.
            pInfo.PlayerInfoView();
        }
        else if (_playerData.skill01Number == 2 && _playerData.currentMp >= useFireMp)
        {
            _playerData.currentMp -= useFireMp;
            sprocess01.CastSkill();
            if (skillCoolTimer01 >= skillCoolTime01)
            {
                skillCoolTimer01 = 0.0f;
            }
            pInfo.PlayerInfoView();
        }
        else if (_playerData.skill01Number == 3 && _playerData.currentMp >= useThenderMp)
        {
            _playerData.currentMp -= useThenderMp;
            sprocess01.CastSkill();
            if (skillCoolTimer01 >= skillCoolTime01 )
            {
                skillCoolTimer01 = 0.0f;
            }
            pInfo.PlayerInfoView();
        }
        else if (_playerData.skill01Number == 4 && _playerData.currentMp >= useWindMp)
        {
            _playerData.currentMp -= useWindMp;
            sprocess01.CastSkill();
            if (skillCoolTimer01 >= skillCoolTime01 )
            {
                skillCoolTimer01 = 0.0f;
            }
            pInfo.PlayerInfoView();
        }
        else if (_playerData.skill01Number == 5 && _playerData.currentMp >= useEarthMp)
        {
            _playerData.currentMp -= useEarthMp;
            sprocess01.CastSkill();
            if (skillCoolTimer01 >= skillCoolTime01 )
            {
                skillCoolTimer01 = 0.0f;
            }
            pInfo.PlayerInfoView();
        }
        else if (_playerData.skill01Number == 6 && _playerData.currentMp >= useIceMp)
        {
            // Ice costs a flat 1 MP, so it can be cast whenever currentMp is at least 1.
            _playerData.currentMp -= useIceMp;
            sprocess01.CastSkill();
            if (skillCoolTimer01 >= skillCoolTime01 )
            {
                skillCoolTimer01 = 0.0f;
            }
            pInfo.PlayerInfoView();
        }

    }

    //스킬 광선과 마나 소모
    public void SkillButtonEvent02()
    {
        // Same checks and order as SkillButtonEvent01, but using slot two's number, image, timer
        // and pet. Both slots spend the same currentMp, so a cast in one can leave too little for
        // the other.
        if (_pBase._isDfence)
            return;
        if (_playerData.skill02Number == 0)
        {
            return;
        }

        if (skill02Image.fillAmount != 1)
        {
            return;
        }

        if (_playerData.skill02Number == 1 && _playerData.currentMp >= useHealingMp)
        {
            _playerData.currentMp -= useHealingMp;
            sprocess02.CastSkill();
            if (skillCoolTimer02 >= skillCoolTime02 )
            {
                skillCoolTimer02 = 0.0f;
            }
            pInfo.PlayerInfoView();
        }
        else if (_playerData.skill02Number == 2 && _playerData.currentMp >= useFireMp)
        {
            _playerData.currentMp -= useFireMp;
            sprocess02.CastSkill();
            if (skillCoolTimer02 >= skillCoolTime02 )
            {
                skillCoolTimer02 = 0.0f;
            }
            pInfo.PlayerInfoView();
        }
        else if (_playerData.skill02Number == 3 && _playerData.currentMp >= useThenderMp)
        {
            _playerData.currentMp -= useThenderMp;
            sprocess02.CastSkill();
            if (skillCoolTimer02 >= skillCoolTime02)
            {
                skillCoolTimer02 = 0.0f;
            }
            pInfo.PlayerInfoView();
        }
        else if (_playerData.skill02Number == 4 && _playerData.currentMp >= useWindMp)
        {
            _playerData.currentMp -= useWindMp;
            sprocess02.CastSkill();
            if (skillCoolTimer02 >= skillCoolTime02 )
            {
                skillCoolTimer02 = 0.0f;
            }
            pInfo.PlayerInfoView();
        }
        else if (_playerData.skill02Number == 5 && _playerData.currentMp >= useEarthMp)
        {
            _playerData.currentMp -= useEarthMp;
            sprocess02.CastSkill();
            if (skillCoolTimer02 >= skillCoolTime02 )
            {
                skillCoolTimer02 = 0.0f;
            }
            pInfo.PlayerInfoView();
        }
        else if (_playerData.skill02Number == 6 && _playerData.currentMp >= useIceMp)
        {
            _playerData.currentMp -= useIceMp;
            // Casts through slot two's pet. Slot two's timer restarts without touching slot one's.
            sprocess02.CastSkill();
            if (skillCoolTimer02 >= skillCoolTime02 )
            {
                skillCoolTimer02 = 0.0f;
            }
            // Refreshes the shown player data so the lower MP appears after a second-slot cast.
            pInfo.PlayerInfoView();
        }

    }
}
