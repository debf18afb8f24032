/*
 * Switches the shop between its gold and gift panels. Once the "havaallpet" flag is 1, Start
 * forces the gold panel and disables the gift toggle. AddAllPet sets that flag, adds every pet and
 * leaves the shop in the same state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
	[SerializeField]
	private Toggle goldToggle;
	[SerializeField]
	private Toggle giftToggle;
	[SerializeField]
	private GameObject goldItem;
	[SerializeField]
	private GameObject giftItem;
	void Start()
	{
		int hasGetAllPet = PlayerPrefs.GetInt ("havaallpet", 0);
		//当前点击的是道具商店，
		//猜蛋玩具已经获得过
		if(hasGetAllPet==1)
		{
			goldToggle.isOn=true;
			goldItem.SetActive(true);
			giftItem.SetActive(false);
			giftToggle.interactable=false;			
		}
	}
	public void ShowGold()
	{
			goldToggle.isOn=true;
			giftToggle.isOn=false;
			goldItem.SetActive(true);
			giftItem.SetActive(false);		
	}
	public void ShowItem()
	{
			goldToggle.isOn=false;
			giftToggle.isOn=true;
			goldItem.SetActive(false);
			giftItem.SetActive(true);
	}
	public void AddAllPet()
	{
		PlayerPrefs.SetInt ("havaallpet", 1);
		Add();
		goldToggle.isOn=true;
		goldItem.SetActive(true);
		giftItem.SetActive(false);
		giftToggle.interactable=false;
	}
	void Add()
	{
		// Adds ids p0–p3, r0–r3, g0–g3, b0–b3 and y0–y3, twenty in all.
		for (int i=0;i<4;i++)//此处为了添加全部宠物
		{
            DataManager.AddPet("p" + i);
            DataManager.AddPet("r" + i);
			DataManager.AddPet("g" + i);
        	DataManager.AddPet("b" + i);
		    DataManager.AddPet("y" + i);
            
		}
	}
}
