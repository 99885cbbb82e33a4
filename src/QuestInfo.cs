/*
 * Shows the current hunting quest and pays its reward. The quest row is read from DataManager's
 * Questlist at questLevel - 1, so questLevel runs from 1 to 66 and the list needs at least 66
 * rows. OnEnable and CompletionCheck both call QuestUiView, which fills the target and reward
 * texts and then calls MonsterBaseImageChange to pick the monster picture. pView.PlayerUiView
 * follows so the player panel shows the new gold, crystal and amethyst. CompletionCheck pays only
 * once questCount reaches the row's monster count, then resets the count and moves to the next
 * quest, wrapping 66 back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestInfo : MonoBehaviour
{
	/// <summary>
	/// Played once each time a quest is completed.
	/// </summary>
	public AudioClip aClip;
	
	private AudioSource _aSource;
	
	public Image monsterBaseImage;
	/// <summary>
	/// Order must match the id checks in MonsterBaseImageChange: index 0 for wolf up to 45 for
	/// crystalgolem, 46 sprites in all.
	/// </summary>
	public Sprite[] monsterImage;
	/// <summary>
	/// Three slots: monster name, current kill count, required count.
	/// </summary>
	public Text[] targetText;
	/// <summary>
	/// Three slots: gold with a G suffix, crystal, amethyst.
	/// </summary>
	public Text[] rewardText;
	public Text completionText;
	
	/// <summary>
	/// Player panel, redrawn after this panel changes resources.
	/// </summary>
	public PlayerInfo pView; 
	
	/// <summary>
	/// Shared player state found through the DataManager tag; questLevel and questCount live here.
	/// </summary>
	private PlayerData _pData;
	
	void Awake ()
	{
		_pData = GameObject.FindGameObjectWithTag( "DataManager" ).GetComponent<PlayerData>();
		_aSource = GetComponent<AudioSource>();
	}

	void OnEnable ()
	{
		// A questLevel of 0 would index Questlist[-1], so it is raised to the first quest before
		// any lookup.
		if ( _pData.questLevel == 0 ) { _pData.questLevel = 1; }
		QuestUiView();
		pView.PlayerUiView();
	}
	
	void Update ()
	{
	
	}
	
	public void CompletionCheck()
	{
		// Below the target nothing is paid and the texts are left as they are.
		if ( _pData.questCount < DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonstercount ) { return; }
		if ( _pData.questCount >= DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonstercount )
		{
			// Rewards are added before questLevel changes, so they come from the row of the quest
			// just finished: with questLevel 5, row 4 pays and the panel then shows row 5.
			_aSource.PlayOneShot( aClip );
			_pData.gold += DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questgold;
			_pData.crystal += DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questCrystal;
			_pData.amethyst += DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questAmethyst;
			completionText.text = DataManager.MultiLanguage( 137 );
			// Kills beyond the target are not carried over; the next quest starts from 0.
			_pData.questCount = 0;
			// Quest 66 is the last: 65 becomes 66, and 66 wraps to 1.
			if ( _pData.questLevel < 66 ) { _pData.questLevel++; }
			else if ( _pData.questLevel >= 66 ) { _pData.questLevel = 1; }
			
			// Redraws with the new quest and its zero count, then the player panel with the added
			// rewards.
			QuestUiView();
			pView.PlayerUiView();
		}
	}
	
	public void QuestUiView ()
	{
		// Exactly one of these two checks holds, so completionText always shows either the reached
		// or the not-reached text.
		if ( _pData.questCount < DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonstercount )
		{
			completionText.text = DataManager.MultiLanguage( 137 );
		}
		if ( _pData.questCount >= DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonstercount )
		{
			completionText.text = DataManager.MultiLanguage( 139 );
		}
		// QuestMonsterMultiLanguage takes questLevel itself, not the zero-based row index used by
		// the list lookups.
		targetText[0].text = DataManager.QuestMonsterMultiLanguage( _pData.questLevel );
		targetText[1].text = _pData.questCount.ToString();
		targetText[2].text = DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1].questMonstercount.ToString();
		rewardText[0].text = DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questgold + "G";
		rewardText[1].text = DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questCrystal.ToString();
		rewardText[2].text = DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questAmethyst.ToString();
		MonsterBaseImageChange();
	}
	
	/// <summary>
	/// Maps the quest row's questMonsterId to a sprite by exact, case-sensitive string comparison;
	/// an id that matches none of the 46 names leaves the previous sprite in place.
	/// </summary>
	void MonsterBaseImageChange ()
	{
		// The row is looked up again in every test, and the chain stops at the first match.
		if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "wolf" )
		{
			monsterBaseImage.sprite = monsterImage[0];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "goblin" )
		{
			monsterBaseImage.sprite = monsterImage[1];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "goblinarc" )
		{
			monsterBaseImage.sprite = monsterImage[2];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "bigent" )
		{
			monsterBaseImage.sprite = monsterImage[3];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "goblinbossa" )
		{
			monsterBaseImage.sprite = monsterImage[4];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "goblinbossb" )
		{
			monsterBaseImage.sprite = monsterImage[5];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "mouse" )
		{
			monsterBaseImage.sprite = monsterImage[6];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "bet" )
		{
			monsterBaseImage.sprite = monsterImage[7];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "firemon" )
		{
			monsterBaseImage.sprite = monsterImage[8];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "firegolem" )
		{
			monsterBaseImage.sprite = monsterImage[9];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "dragon" )
		{
			// Indexes are consecutive down the chain, so inserting a name means shifting every
			// later sprite in monsterImage.
			monsterBaseImage.sprite = monsterImage[10];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "firetuttle" )
		{
			monsterBaseImage.sprite = monsterImage[11];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "ogre" )
		{
			monsterBaseImage.sprite = monsterImage[12];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "mecagoblin" )
		{
			monsterBaseImage.sprite = monsterImage[13];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "skeleton" )
		{
			monsterBaseImage.sprite = monsterImage[14];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "zombieblue" )
		{
			monsterBaseImage.sprite = monsterImage[15];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "flowermon" )
		{
			monsterBaseImage.sprite = monsterImage[16];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "mushroom" )
		{
			monsterBaseImage.sprite = monsterImage[17];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "zombiegreen" )
		{
			monsterBaseImage.sprite = monsterImage[18];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "bigflower" )
		{
			monsterBaseImage.sprite = monsterImage[19];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "bigzombie" )
		{
			monsterBaseImage.sprite = monsterImage[20];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "franken" )
		{
			monsterBaseImage.sprite = monsterImage[21];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "skeletonarc" )
		{
			monsterBaseImage.sprite = monsterImage[22];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "goblinarmor" )
		{
			monsterBaseImage.sprite = monsterImage[23];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "goblinknight" )
		{
			monsterBaseImage.sprite = monsterImage[24];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "skeletonwarrior" )
		{
			monsterBaseImage.sprite = monsterImage[25];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "skeletonmage" )
		{
			monsterBaseImage.sprite = monsterImage[26];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "golemmastera" )
		{
			monsterBaseImage.sprite = monsterImage[27];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "golemmasterb" )
		{
			monsterBaseImage.sprite = monsterImage[28];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "werewolf" )
		{
			monsterBaseImage.sprite = monsterImage[29];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "bigskeleton" )
		{
			monsterBaseImage.sprite = monsterImage[30];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "orc" )
		{
			monsterBaseImage.sprite = monsterImage[31];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "ent" )
		{
			monsterBaseImage.sprite = monsterImage[32];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "dino" )
		{
			monsterBaseImage.sprite = monsterImage[33];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "orccannon" )
		{
			monsterBaseImage.sprite = monsterImage[34];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "orcmonk" )
		{
			monsterBaseImage.sprite = monsterImage[35];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "bear" )
		{
			monsterBaseImage.sprite = monsterImage[36];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "bossorc" )
		{
			monsterBaseImage.sprite = monsterImage[37];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "bossent" )
		{
			monsterBaseImage.sprite = monsterImage[38];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "bee" )
		{
			monsterBaseImage.sprite = monsterImage[39];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "mantis" )
		{
			monsterBaseImage.sprite = monsterImage[40];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "spider" )
		{
			monsterBaseImage.sprite = monsterImage[41];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "smallgolem" )
		{
			monsterBaseImage.sprite = monsterImage[42];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "stonegolem" )
		{
			monsterBaseImage.sprite = monsterImage[43];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "bossgolem" )
		{
			monsterBaseImage.sprite = monsterImage[44];
		}
		else if ( DataManager.Instance.questLevelData.Questlist[ _pData.questLevel - 1 ].questMonsterId == "crystalgolem" )
		{
			// Last entry: monsterImage needs at least 46 sprites, or this index throws.
			monsterBaseImage.sprite = monsterImage[45];
		}
	}
}
