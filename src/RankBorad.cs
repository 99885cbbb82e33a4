using UnityEngine;

/// <summary>
/// Shows the dialog button while the player stands inside this trigger, and hides it on exit;
/// isRank tracks the same state for other scripts to read.
/// </summary>
public class RankBorad : MonoBehaviour {

    public bool isRank = false;
    public GameObject dialogButton;
    //플레이어 정보 담아두기
    public bool isColl;
    PlayerData pData;
    void Awake()
    {
        //플레이어 정보 로드
        pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
    }

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Only objects tagged "Player" count, so other colliders crossing the trigger never toggle the
    /// button.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        //플레이어가 범위안에 들어오면
        if (other.gameObject.tag == "Player")
        {
            isRank = true;
            dialogButton.SetActive(true);
        }
    }
    void OnTriggerExit(Collider other)
    {
        //플레이어가 범위를 벗어나면
        if (other.gameObject.tag == "Player")
        {
            isRank = false;
            dialogButton.SetActive(false);
        }
    }
}
