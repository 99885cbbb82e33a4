/*
 * Fills six status slots, one per mon in the order healing, fire, thender, wind, earth, ice, each
 * time this panel is enabled. OnEnable first calls BaseAttackCalculation, which reads each mon's
 * base attack from the DataManager level table. It then writes name, level, scaled attack and
 * upgrade count into the same index of the four Text arrays. The healing slot is always written,
 * and the others only when their buy flag is 1, so unbought slots keep whatever text they already
 * hold.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicMonStateInfo : MonoBehaviour
{
	public Text[] magicmonName;
	public Text[] magicmonLevel;
	public Text[] attackText;
	public Text[] upgradeText;
	
	private PlayerData _pData;
	
	/// <summary>
	/// Base attack per mon, cached by BaseAttackCalculation for OnEnable to scale.
	/// </summary>
	public int healingBase;
	public int fireBase;
	public int thenderBase;
	public int windBase;
	public int earthBase;
	public int iceBase;
	
	void Awake()
	{
		_pData = GameObject.FindGameObjectWithTag( "DataManager" ).GetComponent<PlayerData>();
	}
	
	void BaseAttackCalculation ()
	{
		// Levels start at 1, so level 1 reads list[0]; a level of 0, or one past the table's
		// length, indexes outside the list and throws.
		healingBase = DataManager.Instance.playerLevelData.list[_pData.healMonLevel - 1].attack;
		fireBase = DataManager.Instance.playerLevelData.list[_pData.fireMonLevel - 1].attack;
		thenderBase = DataManager.Instance.playerLevelData.list[_pData.thenderMonLevel - 1].attack;
		windBase = DataManager.Instance.playerLevelData.list[_pData.windMonLevel - 1].attack;
		earthBase = DataManager.Instance.playerLevelData.list[_pData.earthMonLevel- 1].attack;
		iceBase = DataManager.Instance.playerLevelData.list[_pData.iceMonLevel - 1].attack;
	}
	
	void OnEnable()
	{
		// Runs before any slot is drawn so the multiplied values below use the current levels.
		BaseAttackCalculation();
		//healing
		magicmonName[0].text = DataManager.MultiLanguage( 20 );
		magicmonLevel[0].text = "Lv" + _pData.healMonLevel;
		attackText[0].text = ( healingBase * 2 ).ToString();
		upgradeText[0].text = "+" + _pData.upHealMonLevel;
		//fire
		if ( _pData.buyFireMon == 1 )
		{
			magicmonName[1].text = DataManager.MultiLanguage( 21 ); 
			magicmonLevel[1].text = "Lv" + _pData.fireMonLevel;
			attackText[1].text = ( fireBase * 2 ).ToString();
			upgradeText[1].text = "+" + _pData.upFireMonLevel;
		}
		//thender
		if ( _pData.buyThenderMon == 1 )
		{
			magicmonName[2].text = DataManager.MultiLanguage( 22 ); 
			magicmonLevel[2].text = "Lv" + _pData.thenderMonLevel;
			attackText[2].text = ( thenderBase * 2 ).ToString();
			upgradeText[2].text = "+" + _pData.upThenderMonLevel;
		}
		//wind
		if ( _pData.buyWindMon == 1 )
		{
			magicmonName[3].text = DataManager.MultiLanguage( 23 ); 
			magicmonLevel[3].text = "Lv" + _pData.windMonLevel;
			// The int cast truncates fractional factors: a windBase of 7 gives 10.5, shown as 10.
			attackText[3].text = ( (int)( windBase * 1.5f ) ).ToString();
			upgradeText[3].text = "+" + _pData.upWindMonLevel;
		}
		//earth
		if ( _pData.buyEarthMon == 1 )
		{
			magicmonName[4].text = DataManager.MultiLanguage( 24 ); 
			magicmonLevel[4].text = "Lv" + _pData.earthMonLevel;
			// Earth is scaled down: a base of 10 shows 7, and a base of 1 gives 0.7, shown as 0.
			attackText[4].text = ( (int)( earthBase * 0.7f ) ).ToString();
			upgradeText[4].text = "+" + _pData.upEarthMonLevel;
		}
		//ice
		if ( _pData.buyIceMon == 1 )
		{
			magicmonName[5].text = DataManager.MultiLanguage( 25 ); 
			magicmonLevel[5].text = "Lv" + _pData.iceMonLevel;
			attackText[5].text = ( (int)( iceBase * 2.5f ) ).ToString();
			upgradeText[5].text = "+" + _pData.upIceMonLevel;
		}
	}
}
