/*
 * Opens a stage's doors as the kill count rises. Every frame, OpenDoorProcess compares
 * monsterCount with each threshold; once the count reaches one, it hides the matching doors entry
 * and plays the open clip. Reaching exitOpen shows exitDoor instead, which Start hides first. A
 * threshold of 0 keeps that door shut. For example, with firstOpen 3 and secondOpen 6, door 0
 * opens at 3 kills and door 1 at 6.
 */
using UnityEngine;

public class ScenesManager : MonoBehaviour {
    //몬스터 수
    public int stageNumber;
    /// <summary>
    /// Set to 0 in Start; this class never increments it, only compares it.
    /// </summary>
    public int monsterCount;
    /// <summary>
    /// Kill counts that open doors[0] through doors[6]; any nonzero one needs the matching doors
    /// entry to exist.
    /// </summary>
    public int firstOpen;
    public int secondOpen;
    public int thirdOpen;
    public int fourthOpen;
    public int fifthOpen;
    public int sixthOpen;
    public int seventhOpen;
    public int exitOpen;

    
    //오픈 클립
    public AudioClip aClips;

    private AudioSource _aSource;
    //배열로 문 정보가 들어있음
    public GameObject[] doors;
    //문 객체
    public GameObject exitDoor;
    //파괴될때마다 출력을 위해
    bool isfirst = false;
    /// <summary>
    /// Latches that stop a door from being handled again on later frames once its threshold has
    /// passed, so its clip plays only once.
    /// </summary>
    bool issecond = false;
    bool isthird = false;
    bool isfourth = false;
    bool isfifth = false;
    bool isexit = false;
    bool issixth = false;
    bool isseventh = false;
	// Use this for initialization
	void Start ()
    {
        _aSource = GetComponent<AudioSource>();
        monsterCount = 0;
        exitDoor.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        OpenDoorProcess();	
	}

    //문을 여는 기능
    public void OpenDoorProcess()
    {
        //지정된 몬스터 숫자의 처치로 실행이 되는 방식
        if (monsterCount >= firstOpen && firstOpen != 0 && !isfirst)
        {
            _aSource.PlayOneShot(aClips);
            doors[0].SetActive(false);
            isfirst = true;
        }
        if (monsterCount >= secondOpen && secondOpen != 0 && !issecond)
        {
            _aSource.PlayOneShot(aClips);
            doors[1].SetActive(false);
            issecond = true;
        }
        if (monsterCount >= thirdOpen && thirdOpen != 0 && !isthird)
        {
            _aSource.PlayOneShot(aClips);
            doors[2].SetActive(false);
            isthird = true;
        }
        if (monsterCount >= fourthOpen && fourthOpen != 0 && !isfourth)
        {
            _aSource.PlayOneShot(aClips);
            doors[3].SetActive(false);
            isfourth = true;
        }
        if (monsterCount >= fifthOpen && fifthOpen != 0 && !isfifth)
        {
            _aSource.PlayOneShot(aClips);
            doors[4].SetActive(false);
            isfifth = true;
        }
        if (monsterCount >= sixthOpen && sixthOpen != 0 && !issixth)
        {
            _aSource.PlayOneShot(aClips);
            doors[5].SetActive(false);
            issixth = true;
        }
        if (monsterCount >= seventhOpen && seventhOpen != 0 && !isseventh)
        {
            _aSource.PlayOneShot(aClips);
            doors[6].SetActive(false);
            isseventh = true;
        }
        if (monsterCount >= exitOpen && exitOpen != 0 && !isexit)
        {
            _aSource.PlayOneShot(aClips);

            exitDoor.SetActive(true);
            isexit = true;
        }
    }
}
