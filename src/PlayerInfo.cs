/*
 * Shows the player's stats, resources and HP/MP bars from the shared PlayerData component. It
 * draws once on the first Update, and other panels call PlayerUiView again after they change the
 * data.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour 
{
	public Text name;
	public Text hp;
	public Text mp;
	public Text level;
	public Text gold;
	public Text point;
	public Text hpBottle;
	public Text mpBottle;
	public Text respawn;
	public Text crystal;
	public Text amethyst;
	public Image hpBar;
	public Image mpBar;
	
	private PlayerData _pData;
	private bool isTemp;
	
	void Awake ()
	{
		_pData = GameObject.FindGameObjectWithTag( "DataManager" ).GetComponent<PlayerData>();
	}
	
	void Start ()
	{
	}
	
	void Update ()
	{
		// isTemp limits this to the first frame; later refreshes come only from explicit
		// PlayerUiView calls.
		if ( !isTemp )
		{
			PlayerUiView();
			isTemp = true;
		}
	}
	
	public void PlayerUiView ()
	{
		// Called before any value is read, so the texts show what UpDateState leaves in
		// PlayerData.
		_pData.UpDateState();
		hp.text = _pData.currentHp + " / " + _pData.MaxHp;
		mp.text = _pData.currentMp + " / " + _pData.MaxMp;
		level.text = "Lv" + _pData.playerLevel;
		gold.text = _pData.gold.ToString();
		point.text = _pData.point.ToString();
		// The shown count is the sum of the two bottle fields.
		hpBottle.text = ( _pData.hpBottle + _pData.currentHpBottle ).ToString();
		mpBottle.text = ( _pData.mpBottle + _pData.currentMpBottle ).ToString();
		respawn.text = _pData.respawn.ToString();
		crystal.text = _pData.crystal.ToString();
		amethyst.text = _pData.amethyst.ToString();
		name.text = _pData.playerName.ToString();
		// The casts make this float division: 50 of 200 HP fills 0.25 of the bar.
		hpBar.fillAmount = (float)_pData.currentHp / (float)_pData.MaxHp;
		mpBar.fillAmount = (float)_pData.currentMp / (float)_pData.MaxMp;
	}
}
