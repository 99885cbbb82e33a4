/*
 * Drives a two-stage reward roulette window. While it is enabled, Update keeps rerolling a reward
 * type until ItemSelectButton locks it, then rerolls an amount until NumberSelectButton locks it
 * and credits the reward through ResultProcess. EndSelectButton then bumps capped counters in
 * PlayerData, may advance stageLevel, saves, and loads scene 1. RandomItem maps the current type
 * to an image and a localized name every frame, so the display follows the rolling value.
 */
using UnityEngine;
using UnityEngine.UI;

public class RulletSystem : MonoBehaviour 
{
	public int limitRandomNumber;
	private int itemCount;
	private int numberCount = 0;
	private int resultCount = 0;
	
	public GameObject resultRulletWindow;
	
	public GameObject itemButton;
	public GameObject numberButton;
	public GameObject endButton;
	
	public Text itemName;
	public Text numberText;
	public Text resultText;

	public GameObject[] itemImages;
	
	public bool isItem;
	public bool isNum;
	public bool isStop;
	private GameObject stick;
	private GameObject buttons;
	
	
	private PlayerData _pData;
	private ScenesManager sManager;

    public Text[] languageText;
	
	void Awake () 
	{
		_pData = GameObject.FindWithTag ("DataManager").GetComponent<PlayerData> ();
		sManager = GameObject.FindWithTag ("SceneManager").GetComponent<ScenesManager> ();
		stick = GameObject.FindWithTag ("GameController").gameObject;
		buttons = GameObject.FindWithTag ("Buttons").gameObject;
		
	}
	
	/// <summary>
	/// Runs each time the window is shown: refreshes the localized labels, disables the stick and
	/// button objects found in Awake, clears old texts and restarts the audio.
	/// </summary>
	void OnEnable () 
	{
        LanguagerChange();
		isStop = true;
		stick.SetActive (false);
		buttons.SetActive (false);
		resultText.text = string.Empty;
		numberText.text = string.Empty;
		GetComponent<AudioSource> ().Play ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!isItem)
		{
			// Random.Range with ints excludes the upper bound, so limitRandomNumber 17 yields
			// 1..16, which covers every case in RandomItem and ResultProcess.
			itemCount = Random.Range(1 , limitRandomNumber);
			itemButton.SetActive(true);
		}
		
		// The amount rolls only after the type is locked, and once isNum is set neither branch
		// runs, so both values stay fixed.
		if(isItem && !isNum)
		{
			// Gives 1..10, since 11 is exclusive.
			numberCount = Random.Range(1, 11);
			numberButton.SetActive(true);
		}
		
		
		
		RandomItem();
		
		// Written every frame, so the empty text set in OnEnable is replaced on the next Update,
		// showing 0 until the amount phase starts.
		numberText.text = numberCount.ToString();
		
	}
	
	public void ItemSelectButton()
	{
		GetComponent<AudioSource> ().Stop ();
		isItem = true;
		itemButton.SetActive(false);
		GetComponent<AudioSource> ().Play ();
	}
	
	/// <summary>
	/// Credits the reward using the amount rolled on the last frame before the press, then stops
	/// further amount rolls and shows the end button.
	/// </summary>
	public void NumberSelectButton()
	{
		GetComponent<AudioSource> ().Stop ();
		ResultProcess();
		isNum = true;
		numberButton.SetActive(false);
		endButton.SetActive(true);
	}
	
	/// <summary>
	/// investCount and adsCount rise by one but stop at 4. stageLevel advances only when it equals
	/// the stage just played, so replaying an earlier stage leaves it unchanged. Data is saved
	/// before loading build index 1.
	/// </summary>
	public void EndSelectButton()
	{
		
		if(_pData.investCount < 4)
		{
			_pData.investCount++;	
		}
		
		if(_pData.stageLevel == sManager.stageNumber)
		{
			_pData.stageLevel++;
		}
		
		if(_pData.adsCount < 4)
		{
			_pData.adsCount++;
		}
		
		DataManager.Save();
		
		Application.LoadLevel(1);
	}
	
	/// <summary>
	/// Type n hides every image and shows itemImages[n - 1], so itemImages needs at least 16
	/// entries; types 1 to 4 share one name text. A value outside 1..16 leaves the current display
	/// untouched.
	/// </summary>
	private void RandomItem()
	{
		switch(itemCount)
		{
			case 1:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[0].SetActive(true);
				itemName.text = DataManager.MultiLanguage(47);
				break;
			case 2:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[1].SetActive(true);
				itemName.text = DataManager.MultiLanguage(47);
				break;
			case 3:	
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[2].SetActive(true);
				itemName.text = DataManager.MultiLanguage(47);
				break;
			case 4:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[3].SetActive(true);
				itemName.text = DataManager.MultiLanguage(47);
				break;
			case 5: 
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[4].SetActive(true);
				itemName.text = DataManager.MultiLanguage(35);
				break;
			case 6:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[5].SetActive(true);
				itemName.text = DataManager.MultiLanguage(36);
				break;
			case 7:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[6].SetActive(true);
				itemName.text = DataManager.MultiLanguage(37);
				break;
			case 8:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[7].SetActive(true);
				itemName.text = DataManager.MultiLanguage(38);
				break;
			case 9:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[8].SetActive(true);
				itemName.text = DataManager.MultiLanguage(39);
				break;
			case 10:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[9].SetActive(true);
				itemName.text = DataManager.MultiLanguage(41);
				break;
			case 11:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[10].SetActive(true);
				itemName.text = DataManager.MultiLanguage(42);
				break;
			case 12:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[11].SetActive(true);
				itemName.text = DataManager.MultiLanguage(43);
				break;
			case 13:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[12].SetActive(true);
				itemName.text = DataManager.MultiLanguage(44);
				break;
			case 14:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[13].SetActive(true);
				itemName.text = DataManager.MultiLanguage(45);
				break;
			case 15:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[14].SetActive(true);
				itemName.text = DataManager.MultiLanguage(40);
				break;
			case 16:
				for(int i=0 ; i < itemImages.Length ; i++)
				{
					itemImages[i].SetActive(false);
				}
				itemImages[15].SetActive(true);
				itemName.text = DataManager.MultiLanguage(46);
				break;
		}
	}
	
	private void ResultProcess()
	{
		// For gold, the text shows the amount granted: item 1 with 4 shows and adds 12 gold.
		if(itemCount == 1)
		{
			resultText.text = (numberCount * 3).ToString();
			_pData.gold = _pData.gold + (numberCount * 3);
		}
		
		if(itemCount == 2)
		{
			resultText.text = (numberCount * 5).ToString();
			_pData.gold = _pData.gold + (numberCount * 5);
		}
		
		if(itemCount == 3)
		{
			resultText.text = (numberCount * 7).ToString();
			_pData.gold = _pData.gold + (numberCount * 7);
		}
		
		if(itemCount == 4)
		{
			resultText.text = (numberCount * 10).ToString();
			_pData.gold = _pData.gold + (numberCount * 10);
		}
		
		// Types 5 to 16 credit the rolled amount unchanged to one material each, whereas gold is
		// multiplied, so for example type 4 with 10 pays 100 gold.
		if(itemCount == 5)
		{
			resultText.text = numberCount.ToString();
			_pData.wood = _pData.wood + (numberCount);
		}
		
		if(itemCount == 6)
		{
			resultText.text = numberCount.ToString();
			_pData.leather = _pData.leather + (numberCount);
		}
		
		if(itemCount == 7)
		{
			resultText.text = numberCount.ToString();
			_pData.bone = _pData.bone + (numberCount);
		}
	
		if(itemCount == 8)
		{
			resultText.text = numberCount.ToString();
			_pData.till = _pData.till + (numberCount);
		}
		
		if(itemCount == 9)
		{
			resultText.text = numberCount.ToString();
			_pData.horn = _pData.horn + (numberCount);
		}
		
		if(itemCount == 10)
		{
			resultText.text = numberCount.ToString();
			_pData.coal = _pData.coal + (numberCount);
		}
		
		if(itemCount == 11)
		{
			resultText.text = numberCount.ToString();
			_pData.brass = _pData.brass + (numberCount);
		}
		
		if(itemCount == 12)
		{
			resultText.text = numberCount.ToString();
			_pData.still = _pData.still + (numberCount);
		}
		
		if(itemCount == 13)
		{
			resultText.text = numberCount.ToString();
			_pData.silver = _pData.silver + (numberCount);
		}
		
		if(itemCount == 14)
		{
			resultText.text = numberCount.ToString();
			_pData.misril = _pData.misril + (numberCount);
		}
		
		if(itemCount == 15)
		{
			resultText.text = numberCount.ToString();
			_pData.crystal = _pData.crystal + (numberCount);
		}
		
		if(itemCount == 16)
		{
			resultText.text = numberCount.ToString();
			_pData.amethyst = _pData.amethyst + (numberCount);
		}
		
	}

    /// <summary>
    /// languageText must hold at least three labels, and the first and third get the same text.
    /// </summary>
    public void LanguagerChange()
    {
        languageText[0].text = DataManager.MultiLanguage(241);
        languageText[1].text = DataManager.MultiLanguage(242);
        languageText[2].text = DataManager.MultiLanguage(241);
    }
}
