/*
 * Spawns drops at a target's position. ItemCreateProcess picks either a gold prefab or a
 * field-item prefab at random, and FildPrabCreate picks any gem prefab. Each index is drawn with
 * Unity's integer Random.Range, whose upper bound is excluded.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
	public GameObject[] fieldItems;
	public GameObject[] gems;
	public GameObject[] golds;
	public GameObject[] jewelrys;
	
	/// <summary>
	/// Width of the random gold roll in ItemCompensation.GoldResult. A pickup yields from its
	/// minimum up to minimum + goldrondomPlus - 1.
	/// </summary>
	public int goldrondomPlus = 2;
	
	public void ItemCreateProcess(int goldSelecltNum, int itemSelectNum, Transform target)
	{
		// Draws a number from 0 to 10. Seven of these values (0, 2, 4, 5, 7, 8, 10) create gold
		// and four (1, 3, 6, 9) create a field item, so gold comes up about 64% of the time.
		switch(Random.Range(0,11))
		{	
		case 0:
			GoldCreate(goldSelecltNum, target);
			break;
			
		case 1:
			FieldItemCreate(itemSelectNum, target);
			break;
			
		case 2:
			GoldCreate(goldSelecltNum, target);
			break;
			
		case 3:
			FieldItemCreate(itemSelectNum, target);
			break;
			
		case 4:
			GoldCreate(goldSelecltNum, target);
			break;
			
		case 5:
			GoldCreate(goldSelecltNum, target);
			break;
			
		case 6:
			FieldItemCreate(itemSelectNum, target);
			break;
			
		case 7:
			GoldCreate(goldSelecltNum, target);
			break;
			
		case 8:
			GoldCreate(goldSelecltNum, target);
			break;
			
		case 9:
			FieldItemCreate(itemSelectNum, target);
			break;
			
		case 10:
			GoldCreate(goldSelecltNum, target);
			break;	
		}
	}
	
	void FieldItemCreate(int itemNum, Transform target)
	{
		// The +1 makes itemNum itself a possible result, so itemNum must be less than
		// fieldItems.Length. The same holds in GoldCreate for goldNum and golds.Length.
		int _items = Random.Range(0,itemNum + 1);
		Instantiate(fieldItems[_items], target.position, Quaternion.identity);
	}

	void GoldCreate(int goldNum, Transform target)
	{
		int _gold = Random.Range(0,goldNum + 1);
		Instantiate(golds[_gold], target.position, Quaternion.identity);
	}
	
	public void FildPrabCreate(Transform target)
	{
		// Draws over the full gems array, so every gem prefab can be chosen. The array must not be
		// empty.
		int _gems = Random.Range(0,gems.Length);
		Instantiate(gems[_gems], target.position, Quaternion.identity);
	}
}
