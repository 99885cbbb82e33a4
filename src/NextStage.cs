/*
 * Reacts when a Player-tagged object enters the trigger: a regular stage opens resultWindow, and a
 * boss stage loads the scene numbered nextStageNum.
 */
using UnityEngine;

public class NextStage : MonoBehaviour
{
	public int nextStageNum;
	public bool isBoss;

	private PlayerData _pData;

	public GameObject resultWindow;

	void Awake()
	{
		_pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
	}
		
	void OnTriggerEnter(Collider other)
	{
		if (other.tag != "Player")
		{
			return;
		}

		if (other.tag == "Player" && !isBoss) 
		{
			resultWindow.SetActive (true);
		}

		if (other.tag == "Player" && isBoss) 
		{
			Application.LoadLevel (nextStageNum);
		}
	}
}
