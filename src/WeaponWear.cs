/*
 * Gets PlayerData from the DataManager-tagged object in Awake. At Start, and on each later
 * MountWeapon call, it shows every equipment model whose mount slot is 1 and hides the rest.
 */
using UnityEngine;

//장착한 장비 모델만 보이게 한다 (PlayerData.mount 배열, 1 = 장착)
public class WeaponWear : MonoBehaviour
{
	public GameObject[] swords;
	public GameObject[] shields;
	public GameObject[] hats;
	public GameObject[] armors;

	private PlayerData _pData;

	void Awake()
	{
		_pData = GameObject.FindGameObjectWithTag("DataManager").GetComponent<PlayerData>();
	}

	void Start()
	{
		MountWeapon();
	}

	public void MountWeapon()
	{
		Wear(swords, _pData.mountSwords);
		Wear(shields, _pData.mountShields);
		Wear(hats, _pData.mountHats);
		Wear(armors, _pData.mountArmors);
	}

	void Wear(GameObject[] models, int[] mounts)
	{
		for (int i = 0; i < models.Length; i++)
		{
			// Each mount array needs at least as many slots as its model array.
			models[i].SetActive(mounts[i] == 1);
		}
	}
}
