/*
 * Decides what an egg opening yields: a reward code (0 pet, 1 prop, 2 gold), a prop or gold tier,
 * a pet id, or a nine-slot board of codes. Levels 5, 9, 14 and 19 each hold one fixed pet, tracked
 * by a PlayerPrefs flag that getPet sets when it hands that pet out. On those levels openNum
 * counts GetRewardType calls, so the pet can come only from the third call on. Other pets are
 * drawn from a list that GetLeftPets rebuilds from DataManager on each draw, and "null" means none
 * is left.
 */
using UnityEngine;
using System.Collections;

public class RandonmEgg : MonoBehaviour 
{
	ArrayList petLeft;
	//已经抽取了几次
	int openNum;
	public RandonmEgg()
	{
		petLeft = new ArrayList ();
	}
	/// <summary>
	/// 获取这次抽出啥玩意 0 宠物， 1 道具， 2 金币
	/// </summary>
	/// <returns>The reward type.</returns>
	public  int GetRewardType()
	{

		// int.Parse throws unless DataManager.level is an integer string. Only levels above 19
		// reach the random GetNormalType, and every other non-milestone level always gives gold.
		int level=int.Parse(DataManager.level);
		//1-4no
		if (level <= 4) {
			return GetNoPetType();
		} 
		else if (level == 5) {
			int hasget=PlayerPrefs.GetInt("hasgetlevel5pet",0);
			//小于3次，no
			if(openNum<2)
			{
				openNum++;
				return GetNoPetType();
			}
			else 
			{
				openNum++;
				//没拿到，必出
				if(hasget==0)
				{
				   return 0;
				}
				else
				{
					return  2;
				}
			}
		}
		else if (level > 5 && level <= 8) {
			return GetNoPetType();
		}
		else if (level == 9) {
			int hasget=PlayerPrefs.GetInt("hasgetlevel9pet",0);
			//小于3次，no
			if(openNum<2)
			{
				openNum++;
				return GetNoPetType();
			}
			else 
			{
				openNum++;
				//没拿到，必出
				if(hasget==0)
				{
					return 0;
				}
				else
				{
					return  2;
				}
			}
		}
		else if (level > 9 && level <= 13) {
			return GetNoPetType();
		}
		else if (level == 14) {
			int hasget=PlayerPrefs.GetInt("hasgetlevel14pet",0);
			//小于3次，no
			if(openNum<2)
			{
				openNum++;
				return GetNoPetType();
			}
			else 
			{
				openNum++;
				//没拿到，必出
				if(hasget==0)
				{
					return 0;
				}
				else
				{
					return  2;
				}
			}
		}
		else if (level > 14 && level <= 18) {
			return GetNoPetType();
		}
		else if (level == 19) {
			int hasget=PlayerPrefs.GetInt("hasgetlevel19pet",0);
			//小于3次，no
			if(openNum<2)
			{
				openNum++;
				return GetNoPetType();
			}
			else 
			{
				openNum++;
				//没拿到，必出
				if(hasget==0)
				{
					return 0;
				}
				else
				{
					return  2;
				}
			}
		}
		return GetNormalType();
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
		//本关必出金币
		int hasget5=PlayerPrefs.GetInt("hasgetlevel5pet",0);
		int hasget9=PlayerPrefs.GetInt("hasgetlevel9pet",0);
		int hasget14=PlayerPrefs.GetInt("hasgetlevel14pet",0);
		int hasget19=PlayerPrefs.GetInt("hasgetlevel19pet",0);
		// && binds tighter than ||, so a milestone level whose flag is still unset always gets
		// tier 3. Otherwise the tier is 1 to 3, since Range excludes 4.
		if (hasget5 == 0 && DataManager.level == "5" || hasget9 == 0 && DataManager.level == "9" || hasget14 == 0 && DataManager.level == "14" || hasget19 == 0 && DataManager.level == "19") {
			return 3;
		}
		return Random.Range (1, 4);
	}
	/// <summary>
	/// 获取宠物
	/// </summary>
	public string getPet()
	{
		int level=int.Parse(DataManager.level);
		if(level==5)
		{
			int hasget=PlayerPrefs.GetInt("hasgetlevel5pet",0);
			// The first call at an unclaimed milestone returns its fixed pet and sets the flag.
			// Later calls draw from the leftovers.
			if(hasget==0)
			{
				PlayerPrefs.SetInt("hasgetlevel5pet",1);
				return "y0";
			}
			else
			{
				return GetLeftPet();
			}

		}
		else if(level==9)
		{
			int hasget=PlayerPrefs.GetInt("hasgetlevel9pet",0);
			if(hasget==0)
			{
				PlayerPrefs.SetInt("hasgetlevel9pet",1);
				return "r1";
			}
			else
			{
				return GetLeftPet();
			}
		}
		else if(level==14)
		{
			int hasget=PlayerPrefs.GetInt("hasgetlevel14pet",0);
			if(hasget==0)
			{
				PlayerPrefs.SetInt("hasgetlevel14pet",1);
				return "b3";
			}
			else
			{
				return GetLeftPet();
			}
		}
		else if(level==19)
		{
			int hasget=PlayerPrefs.GetInt("hasgetlevel19pet",0);
			if(hasget==0)
			{
				PlayerPrefs.SetInt("hasgetlevel19pet",1);
				return "p0";
			}
			else
			{
				return GetLeftPet();
			}
		}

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

	public int[] GetNineOpenItem()
	{
		int[] itemType = new int[9];
		int petSlot = Random.Range (0, 9);
		// Calling getPet here also claims the fixed pet on an unclaimed milestone level.
		if ("null" != getPet()) {
			itemType[petSlot]=0;
		} else {
			itemType[petSlot]=1;
		}
	for (int i = 0; i < itemType.Length; i++) {
			if(i!=petSlot)
			{
				// Rolls 0 to 10 (11 in 100) give a prop, and 11 to 99 give gold.
				int ItemType=Random.Range(0,100);
				if(ItemType>10)
				{
					itemType[i]=2;
				}
				else{
					itemType[i]=1;
				}
			}
		}
		return itemType;
	}
	private int GetNormalType()
	{
		// Rolls 0 to 4 try for a pet and fall back to a prop when none is left. Rolls 5 to 9 give
		// a prop, and 10 to 99 give gold.
		int index=Random.Range(0,100);
		//消除宠物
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
