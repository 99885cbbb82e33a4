/*
 * Runs a shop where six mons are bought and upgraded, in slot order healing, fire, thender, wind,
 * earth, ice. The same order indexes skillMonImage, upgradeLevelText and needStuffCountText, and
 * selectButtonNumber holds slot + 1. A mon button shows its description and checks whether the
 * player can pay; it then either stores its number and opens the selectByRoot confirmation, or
 * shows the warning text. SkillYesButton charges PlayerData and buys or upgrades the stored mon,
 * while SkillNoButton clears the choice. Healing is always owned and only upgrades; the other five
 * first cost points, then crystal, amethyst and gold that grow with the upgrade level.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillMonShopInfo : MonoBehaviour
{
	public AudioClip aClip;
	
	private AudioSource _aSource;
	
	private PlayerData _pData;
	/// <summary>
	/// 0 means nothing is selected; 1 to 6 name the mon that SkillYesButton will act on.
	/// </summary>
	public int selectButtonNumber;
	
	/// <summary>
	/// Point price to buy each mon; public so Unity can serialize a different value per instance.
	/// </summary>
	public int firePoint = 1000;
	public int thenderPoint = 1000;
	public int windPoint = 1000;
	public int earthPoint = 1000;
	public int icePoint = 1000;
	
	/// <summary>
	/// warning and selectByRoot act as modal states: while either is active, every mon button
	/// returns at once.
	/// </summary>
	public GameObject warning;
	public GameObject dialogText;
	public GameObject descriptionRoot;
	public GameObject selectByRoot;
	
	public Image baseImage;
	public Sprite[] skillMonImage;
	
	public Text[] upgradeLevelText;
	public Text[] needStuffCountText;
	public Text name;
	public Text description;
	
	public PlayerInfo pView; 
	
	void Awake ()
	{
		_pData = GameObject.FindGameObjectWithTag( "DataManager" ).GetComponent<PlayerData>();
		_aSource = GetComponent<AudioSource>();
	}
	
	void OnEnable ()
	{
		// Each opening starts with no selection, the confirmation hidden and the dialog shown in
		// place of the description.
		selectButtonNumber = 0;
		selectByRoot.SetActive( false );
		dialogText.SetActive( true );
		descriptionRoot.SetActive( false );
		SkillUiView();
		pView.PlayerUiView();
	}
	
	public void HealingMonButton ()
	{
		// Blocks a second choice while one waits for confirmation or a warning is shown.
		if ( selectByRoot.activeSelf ) { return; }
		if ( warning.activeSelf ) { return; }
		
		dialogText.SetActive( false );
		descriptionRoot.SetActive( true );
		// The description is shown before the cost check, so it stays visible even when the check
		// fails.
		baseImage.sprite = skillMonImage[0];
		name.text = DataManager.MultiLanguage( 20 );
		description.text = DataManager.MultiLanguage( 87 ) + "\n" + DataManager.MultiLanguage( 88 );
		
		// At upHealMonLevel 3 the upgrade needs 3 crystal, 3 amethyst and 450 gold, and all three
		// must be met.
		if ( _pData.crystal >= NeedMaterialNum( _pData.upHealMonLevel ) 
		    && _pData.amethyst >= NeedMaterialNum( _pData.upHealMonLevel ) 
		    && _pData.gold >= NeedGoldNum( _pData.upHealMonLevel ) )
		{
			// The number is stored only when the player can pay at the moment of pressing.
			selectButtonNumber = 1;
			selectByRoot.SetActive( true );
		}
		else
		{
			warning.SetActive( true );
			warning.GetComponent<Text>().text = DataManager.MultiLanguage ( 85 );
		}
	}
	
	public void FireMonButton ()
	{
		if ( selectByRoot.activeSelf ) { return; }
		if ( warning.activeSelf ) { return; }
		
		dialogText.SetActive( false );
		descriptionRoot.SetActive( true );
		baseImage.sprite = skillMonImage[1];
		name.text = DataManager.MultiLanguage( 21 );
		description.text = DataManager.MultiLanguage( 89 ) + "\n" + DataManager.MultiLanguage( 90 );
		
		// buyFireMon 0 means not bought, so the price is points; 1 means owned, so the price is
		// the upgrade cost. Any other value opens neither confirmation nor warning.
		if ( _pData.buyFireMon == 0 )
		{
			if ( _pData.point >= firePoint )
			{
				selectButtonNumber = 2;
				selectByRoot.SetActive( true );
			}
			else
			{
				warning.SetActive( true );
				// Too few points uses a different warning text from too few materials.
				warning.GetComponent<Text>().text = DataManager.MultiLanguage( 86 );
			}
		}
		else if ( _pData.buyFireMon == 1 )
		{
			if ( _pData.crystal >= NeedMaterialNum( _pData.upFireMonLevel ) 
		    && _pData.amethyst >= NeedMaterialNum( _pData.upFireMonLevel ) 
		    && _pData.gold >= NeedGoldNum( _pData.upFireMonLevel ) )
			{
				selectButtonNumber = 2;
				selectByRoot.SetActive( true );
			}
			else
			{
				warning.SetActive( true );
				warning.GetComponent<Text>().text = DataManager.MultiLanguage ( 85 );
			}
		}
	}
	
	public void ThenderMonButton ()
	{
		if ( selectByRoot.activeSelf ) { return; }
		if ( warning.activeSelf ) { return; }
		
		dialogText.SetActive( false );
		descriptionRoot.SetActive( true );
		baseImage.sprite = skillMonImage[2];
		name.text = DataManager.MultiLanguage( 22 );
		description.text = DataManager.MultiLanguage( 91 ) + "\n" + DataManager.MultiLanguage( 92 );
		
		if ( _pData.buyThenderMon == 0 )
		{
			// Same buy-or-upgrade choice as FireMonButton, for slot 2 and selection 3.
			if ( _pData.point >= thenderPoint )
			{
				selectButtonNumber = 3;
				selectByRoot.SetActive( true );
			}
			else
			{
				warning.SetActive( true );
				warning.GetComponent<Text>().text = DataManager.MultiLanguage( 86 );
			}
		}
		else if ( _pData.buyThenderMon == 1 )
		{
			if ( _pData.crystal >= NeedMaterialNum( _pData.upThenderMonLevel ) 
		    && _pData.amethyst >= NeedMaterialNum( _pData.upThenderMonLevel ) 
		    && _pData.gold >= NeedGoldNum( _pData.upThenderMonLevel ) )
			{
				selectButtonNumber = 3;
				selectByRoot.SetActive( true );
			}
			else
			{
				warning.SetActive( true );
				warning.GetComponent<Text>().text = DataManager.MultiLanguage ( 85 );
			}
		}
	}
	
	public void WindMonButton ()
	{
		if ( selectByRoot.activeSelf ) { return; }
		if ( warning.activeSelf ) { return; }
		
		dialogText.SetActive( false );
		descriptionRoot.SetActive( true );
		baseImage.sprite = skillMonImage[3];
		name.text = DataManager.MultiLanguage( 23 );
		description.text = DataManager.MultiLanguage( 93 ) + "\n" + DataManager.MultiLanguage( 94 );
		
		if ( _pData.buyWindMon == 0 )
		{
			// Same buy-or-upgrade choice as FireMonButton, for slot 3 and selection 4.
			if ( _pData.point >= windPoint )
			{
				selectButtonNumber = 4;
				selectByRoot.SetActive( true );
			}
			else
			{
				warning.SetActive( true );
				warning.GetComponent<Text>().text = DataManager.MultiLanguage( 86 );
			}
		}
		else if ( _pData.buyWindMon == 1 )
		{
			if ( _pData.crystal >= NeedMaterialNum( _pData.upWindMonLevel ) 
		    && _pData.amethyst >= NeedMaterialNum( _pData.upWindMonLevel ) 
		    && _pData.gold >= NeedGoldNum( _pData.upWindMonLevel ) )
			{
				selectButtonNumber = 4;
				selectByRoot.SetActive( true );
			}
			else
			{
				warning.SetActive( true );
				warning.GetComponent<Text>().text = DataManager.MultiLanguage ( 85 );
			}
		}
	}
	
	public void EarthMonButton ()
	{
		if ( selectByRoot.activeSelf ) { return; }
		if ( warning.activeSelf ) { return; }
		
		dialogText.SetActive( false );
		descriptionRoot.SetActive( true );
		baseImage.sprite = skillMonImage[4];
		name.text = DataManager.MultiLanguage( 24 );
		description.text = DataManager.MultiLanguage( 95 ) + "\n" + DataManager.MultiLanguage( 96 );
		
		if ( _pData.buyEarthMon == 0 )
		{
			// Same buy-or-upgrade choice as FireMonButton, for slot 4 and selection 5.
			if ( _pData.point >= earthPoint )
			{
				selectButtonNumber = 5;
				selectByRoot.SetActive( true );
			}
			else
			{
				warning.SetActive( true );
				warning.GetComponent<Text>().text = DataManager.MultiLanguage( 86 );
			}
		}
		else if ( _pData.buyEarthMon == 1 )
		{
			if ( _pData.crystal >= NeedMaterialNum( _pData.upEarthMonLevel ) 
		    && _pData.amethyst >= NeedMaterialNum( _pData.upEarthMonLevel ) 
		    && _pData.gold >= NeedGoldNum( _pData.upEarthMonLevel ) )
			{
				selectButtonNumber = 5;
				selectByRoot.SetActive( true );
			}
			else
			{
				warning.SetActive( true );
				warning.GetComponent<Text>().text = DataManager.MultiLanguage ( 85 );
			}
		}
	}
	
	public void IceMonButton ()
	{
		if ( selectByRoot.activeSelf ) { return; }
		if ( warning.activeSelf ) { return; }
		
		dialogText.SetActive( false );
		descriptionRoot.SetActive( true );
		baseImage.sprite = skillMonImage[5];
		name.text = DataManager.MultiLanguage( 25 );
		// The ice description joins three lines; the others join two.
		description.text = DataManager.MultiLanguage( 97 ) + "\n" + DataManager.MultiLanguage( 98 ) + "\n" + DataManager.MultiLanguage( 99 );
		
		if ( _pData.buyIceMon == 0 )
		{
			// Same buy-or-upgrade choice as FireMonButton, for slot 5 and selection 6.
			if ( _pData.point >= icePoint )
			{
				selectButtonNumber = 6;
				selectByRoot.SetActive( true );
			}
			else
			{
				warning.SetActive( true );
				warning.GetComponent<Text>().text = DataManager.MultiLanguage( 86 );
			}
		}
		else if ( _pData.buyIceMon == 1 )
		{
			if ( _pData.crystal >= NeedMaterialNum( _pData.upIceMonLevel ) 
		    && _pData.amethyst >= NeedMaterialNum( _pData.upIceMonLevel ) 
		    && _pData.gold >= NeedGoldNum( _pData.upIceMonLevel ) )
			{
				selectButtonNumber = 6;
				selectByRoot.SetActive( true );
			}
			else
			{
				warning.SetActive( true );
				warning.GetComponent<Text>().text = DataManager.MultiLanguage ( 85 );
			}
		}
	}
	
	/// <summary>
	/// Crystal and amethyst cost each equal the upgrade level, so level 0 costs none.
	/// </summary>
	int NeedMaterialNum ( int upgradeLevel )
	{
		int returnValue = upgradeLevel;
		return returnValue;
	}
	
	int NeedGoldNum ( int upgradeLevel )
	{
		// Gold costs 150 per upgrade level: level 4 needs 600.
		int returnValue = upgradeLevel * 150;
		return returnValue;
	}
	
	/// <summary>
	/// Applies the stored selection. Costs are taken from the level before the increment, the same
	/// values the mon button checked, and nothing is checked again here. With selectButtonNumber 0
	/// no data changes.
	/// </summary>
	public void SkillYesButton ()
	{
		if ( selectButtonNumber == 1 )
		{
			_pData.gold -= NeedGoldNum( _pData.upHealMonLevel );
			_pData.crystal -= NeedMaterialNum( _pData.upHealMonLevel );
			_pData.amethyst -= NeedMaterialNum( _pData.upHealMonLevel );
			_pData.upHealMonLevel ++;
			_aSource.PlayOneShot( aClip );
		}
		else if ( selectButtonNumber == 2 )
		{
			if ( _pData.buyFireMon == 0 )
			{
				// Buying sets the flag and takes the points but leaves upFireMonLevel unchanged;
				// the next press of FireMonButton offers the upgrade instead.
				_pData.buyFireMon = 1;
				_pData.point -= firePoint;
				_aSource.PlayOneShot( aClip );
			}
			else if ( _pData.buyFireMon == 1 )
			{
				_pData.gold -= NeedGoldNum( _pData.upFireMonLevel );
				_pData.crystal -= NeedMaterialNum( _pData.upFireMonLevel );
				_pData.amethyst -= NeedMaterialNum( _pData.upFireMonLevel );
				_pData.upFireMonLevel ++;
				_aSource.PlayOneShot( aClip );
			}
		}
		else if ( selectButtonNumber == 3 )
		{
			if ( _pData.buyThenderMon == 0 )
			{
				_pData.buyThenderMon = 1;
				_pData.point -= thenderPoint;
				_aSource.PlayOneShot( aClip );
			}
			else if ( _pData.buyThenderMon == 1 )
			{
				_pData.gold -= NeedGoldNum( _pData.upThenderMonLevel );
				_pData.crystal -= NeedMaterialNum( _pData.upThenderMonLevel );
				_pData.amethyst -= NeedMaterialNum( _pData.upThenderMonLevel );
				_pData.upThenderMonLevel ++;
				_aSource.PlayOneShot( aClip );
			}
		}
		else if ( selectButtonNumber == 4 )
		{
			if ( _pData.buyWindMon == 0 )
			{
				_pData.buyWindMon = 1;
				_pData.point -= windPoint;
				_aSource.PlayOneShot( aClip );
			}
			else if ( _pData.buyWindMon == 1 )
			{
				_pData.gold -= NeedGoldNum( _pData.upWindMonLevel );
				_pData.crystal -= NeedMaterialNum( _pData.upWindMonLevel );
				_pData.amethyst -= NeedMaterialNum( _pData.upWindMonLevel );
				_pData.upWindMonLevel ++;
				_aSource.PlayOneShot( aClip );
			}
		}
		else if ( selectButtonNumber == 5 )
		{
			if ( _pData.buyEarthMon == 0 )
			{
				_pData.buyEarthMon = 1;
				_pData.point -= earthPoint;
				_aSource.PlayOneShot( aClip );
			}
			else if ( _pData.buyEarthMon == 1 )
			{
				_pData.gold -= NeedGoldNum( _pData.upEarthMonLevel );
				_pData.crystal -= NeedMaterialNum( _pData.upEarthMonLevel );
				_pData.amethyst -= NeedMaterialNum( _pData.upEarthMonLevel );
				_pData.upEarthMonLevel ++;
				_aSource.PlayOneShot( aClip );
			}
		}
		else if ( selectButtonNumber == 6 )
		{
			if ( _pData.buyIceMon == 0 )
			{
				_pData.buyIceMon = 1;
				_pData.point -= icePoint;
				_aSource.PlayOneShot( aClip );
			}
			else if ( _pData.buyIceMon == 1 )
			{
				_pData.gold -= NeedGoldNum( _pData.upIceMonLevel );
				_pData.crystal -= NeedMaterialNum( _pData.upIceMonLevel );
				_pData.amethyst -= NeedMaterialNum( _pData.upIceMonLevel );
				_pData.upIceMonLevel ++;
				_aSource.PlayOneShot( aClip );
			}
		}
	
		
		// Runs for every selection, then redraws both panels so the new costs and resources
		// appear; selectButtonNumber is not cleared here.
		selectByRoot.SetActive( false );
		SkillUiView();
		pView.PlayerUiView();
	}
	
	public void SkillNoButton ()
	{
		// Cancelling drops the choice, and the description stays open.
		selectButtonNumber = 0;
		selectByRoot.SetActive( false );
	}
	
	void SkillUiView ()
	{
		// Healing is always owned, so slot 0 always shows the upgrade level and the three-line
		// cost.
		upgradeLevelText[0].text = _pData.upHealMonLevel.ToString() + DataManager.MultiLanguage( 83 );
		// Three lines, each a localized label followed by a cost: material, material and gold, the
		// same values HealingMonButton checks.
		needStuffCountText[0].text = DataManager.MultiLanguage( 40 ) + "        " + NeedMaterialNum( _pData.upHealMonLevel).ToString() + "\n"
			+ DataManager.MultiLanguage( 46 ) + "    " + NeedMaterialNum( _pData.upHealMonLevel).ToString() + "\n"
			+ DataManager.MultiLanguage( 71 ) + "    " + NeedGoldNum( _pData.upHealMonLevel).ToString();
		// Unbought mons show the point price in larger white text, and bought ones switch to
		// smaller green text with the upgrade cost. Each branch sets both font size and color so
		// it undoes the other state.
		if ( _pData.buyFireMon == 0 )
		{
			upgradeLevelText[1].text = DataManager.MultiLanguage( 100 );
			needStuffCountText[1].fontSize = 18;
			needStuffCountText[1].color = Color.white;
			needStuffCountText[1].text = DataManager.MultiLanguage( 84 ) + " X " + firePoint ;
		}
		else if ( _pData.buyFireMon == 1 )
		{
			upgradeLevelText[1].text = _pData.upFireMonLevel.ToString() + DataManager.MultiLanguage( 83 );
			needStuffCountText[1].fontSize = 14;
			needStuffCountText[1].color = Color.green;
			needStuffCountText[1].text = DataManager.MultiLanguage( 40 ) + "        " + NeedMaterialNum( _pData.upFireMonLevel).ToString() + "\n"
				+ DataManager.MultiLanguage( 46 ) + "    " + NeedMaterialNum( _pData.upFireMonLevel).ToString() + "\n"
				+ DataManager.MultiLanguage( 71 ) + "    " + NeedGoldNum( _pData.upFireMonLevel).ToString();
		}
		
		// Same layout per slot as fire, applied to thender, wind, earth and ice in turn.
		if ( _pData.buyThenderMon == 0 )
		{
			upgradeLevelText[2].text = DataManager.MultiLanguage( 100 );
			needStuffCountText[2].fontSize = 18;
			needStuffCountText[2].color = Color.white;
			needStuffCountText[2].text = DataManager.MultiLanguage( 84 ) + " X " + thenderPoint;
		}
		else if ( _pData.buyThenderMon == 1 )
		{
			upgradeLevelText[2].text = _pData.upThenderMonLevel.ToString() + DataManager.MultiLanguage( 83 );
			needStuffCountText[2].fontSize = 14;
			needStuffCountText[2].color = Color.green;
			needStuffCountText[2].text = DataManager.MultiLanguage( 40 ) + "        " + NeedMaterialNum( _pData.upThenderMonLevel).ToString() + "\n"
				+ DataManager.MultiLanguage( 46 ) + "    " + NeedMaterialNum( _pData.upThenderMonLevel).ToString() + "\n"
				+ DataManager.MultiLanguage( 71 ) + "    " + NeedGoldNum( _pData.upThenderMonLevel).ToString();
		}
		
		if ( _pData.buyWindMon == 0 )
		{
			upgradeLevelText[3].text = DataManager.MultiLanguage( 100 );
			needStuffCountText[3].fontSize = 18;
			needStuffCountText[3].color = Color.white;
			needStuffCountText[3].text = DataManager.MultiLanguage( 84 ) + " X " + windPoint;
		}
		else if ( _pData.buyWindMon == 1 )
		{
			upgradeLevelText[3].text = _pData.upWindMonLevel.ToString() + DataManager.MultiLanguage( 83 );
			needStuffCountText[3].fontSize = 14;
			needStuffCountText[3].color = Color.green;
			needStuffCountText[3].text = DataManager.MultiLanguage( 40 ) + "        " + NeedMaterialNum( _pData.upWindMonLevel).ToString() + "\n"
				+ DataManager.MultiLanguage( 46 ) + "    " + NeedMaterialNum( _pData.upWindMonLevel).ToString() + "\n"
				+ DataManager.MultiLanguage( 71 ) + "    " + NeedGoldNum( _pData.upWindMonLevel).ToString();
		}
		
		if ( _pData.buyEarthMon == 0 )
		{
			upgradeLevelText[4].text = DataManager.MultiLanguage( 100 );
			needStuffCountText[4].fontSize = 18;
			needStuffCountText[4].color = Color.white;
			needStuffCountText[4].text = DataManager.MultiLanguage( 84 ) + " X " + earthPoint;
		}
		else if ( _pData.buyEarthMon == 1 )
		{
			upgradeLevelText[4].text = _pData.upEarthMonLevel.ToString() + DataManager.MultiLanguage( 83 );
			needStuffCountText[4].fontSize = 14;
			needStuffCountText[4].color = Color.green;
			needStuffCountText[4].text = DataManager.MultiLanguage( 40 ) + "        " + NeedMaterialNum( _pData.upEarthMonLevel).ToString() + "\n"
				+ DataManager.MultiLanguage( 46 ) + "    " + NeedMaterialNum( _pData.upEarthMonLevel).ToString() + "\n"
				+ DataManager.MultiLanguage( 71 ) + "    " + NeedGoldNum( _pData.upEarthMonLevel).ToString();
		}
		
		if ( _pData.buyIceMon == 0 )
		{
			upgradeLevelText[5].text = DataManager.MultiLanguage( 100 );
			needStuffCountText[5].fontSize = 18;
			needStuffCountText[5].color = Color.white;
			needStuffCountText[5].text = DataManager.MultiLanguage( 84 ) + " X " + icePoint;
		}
		else if ( _pData.buyIceMon == 1 )
		{
			upgradeLevelText[5].text = _pData.upIceMonLevel.ToString() + DataManager.MultiLanguage( 83 );
			needStuffCountText[5].fontSize = 14;
			needStuffCountText[5].color = Color.green;
			needStuffCountText[5].text = DataManager.MultiLanguage( 40 ) + "        " + NeedMaterialNum( _pData.upIceMonLevel).ToString() + "\n"
				+ DataManager.MultiLanguage( 46 ) + "    " + NeedMaterialNum( _pData.upIceMonLevel).ToString() + "\n"
				+ DataManager.MultiLanguage( 71 ) + "    " + NeedGoldNum( _pData.upIceMonLevel).ToString();
		}
	}
}
