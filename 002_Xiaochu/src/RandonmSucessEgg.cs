/*
 * A plain class, not a component, that draws post-win rewards using the same codes as RandonmEgg:
 * 0 pet, 1 prop, 2 gold. Pets always come from the random leftover list with no milestone
 * handling, and "null" marks that none is left.
 */
using UnityEngine;
using System.Collections;

public class RandonmSucessEgg 
{
	ArrayList petLeft;
	//已经抽取了几次
	int openNum;
	public RandonmSucessEgg()
	{
		petLeft = new ArrayList ();
	}
	/// <summary>
	/// 获取这次抽出啥玩意 0 宠物， 1 道具， 2 金币
	/// </summary>
	/// <returns>The reward type.</returns>
	public  int GetRewardType()
	{
		// openNum is per instance. The first two calls use the random roll, and every later call
		// gives gold.
		if (openNum <= 1) {
			openNum++;
			return GetNormalType ();
		}
		return 2;
	}
	public int GetProps()
	{
		return Random.Range (0, 4);
	}
	/// <summary>
	/// 1 2 3
	/// </summary>
	/// <returns></returns>
	public  int GetGoldType()
	{
		return Random.Range (1, 4);
	}
	/// <summary>
	/// 获取宠物
	/// </summary>
	public string getPet()
	{
		return GetLeftPet();
	}
	public string GetLeftPet()
	{
		GetLeftPets ();
		if (petLeft.Count > 0) {
			int index=Random.Range(0, petLeft.Count);
			return petLeft[index].ToString();
		} 
		else {
			return ("null");	

		}
	}
	/// <summary>
	/// 获取剩余没有的宠物
	/// </summary>
	/// <returns>The left pets.</returns>
	private void GetLeftPets()
	{
		petLeft.Clear ();
		GetOneTypePets ("p", 0);
		GetOneTypePets ("r", 1);
		GetOneTypePets ("g", 2);
		GetOneTypePets ("b", 3);
		GetOneTypePets ("y", 4);
	}
	private void GetOneTypePets(string name,int index)
	{
		string[] myPet = DataManager.GetPet (index);
		for (int i = 0; i < myPet.Length; i++) {
			//不是已获得的宠物，没抽取中的宠物，也不是启动抽取时出现的宠物
			if (myPet [i] != "1" && name + i.ToString () !="g2"&& name + i.ToString () !="y0" && name + i.ToString () != "r1" && name + i.ToString () !="b3"&&name + i.ToString () !="p0") {
				petLeft.Add(name+i.ToString());
			}
		}
	}
	public int[] GetOtherItem()
	{
		int[] itemType = new int[6];
		int petSlot = Random.Range (0, 6);
		// One random slot of the six gets a pet, or a prop if none is left.
		if ("null" != getPet()) {
			itemType[petSlot]=0;
		} else {
			itemType[petSlot]=1;
		}
		int goldType = 0;
		goldType=Random.Range(0,6);
		// Rerolls until the slot differs from petSlot, so exactly one further slot gets 1 and the
		// remaining four get 2.
		while(goldType==petSlot)
		{
			goldType=Random.Range(0,6);
		}
		itemType[goldType]=1;
		for (int i = 0; i < itemType.Length; i++) {
			if(i!=petSlot&&i!=goldType)
			{

				itemType[i]=2;

			}
		}
		return itemType;
	}
	private int GetNormalType()
	{
		int index=Random.Range(0,100);
		if(index>=0&&index<5)
		{
			//宠物有的
			if("null"!=getPet())
			{
				return 0;
			}
			return 1;
		}
		else if(index>=5&&index<=9)
		{
			return 1;
		}
		else if(index>9)
		{
			return 2;
		}
		return 2;
	}
	private int GetNoPetType()
	{
		return 2;
	}
}
