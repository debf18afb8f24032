/*
 * Runs a nine-egg reward panel. Each click spends one hammer from DataManager.hammerNum, opens
 * that egg and rolls a pet, prop or gold reward from RandonmSucessEgg, then spawns the reward's
 * icon at the egg's pos entry. Start pre-rolls six reward types into openOtherItems. When the last
 * hammer is spent without a pet, OpenOtherEggs opens the remaining eggs, shows those rewards
 * through GiveOtherItem and records tokens in otherItems, and ShowGetAll then condenses the tokens
 * for the GetAllItems panel. openEggs, openNum and hasGetPet carry the state between these steps.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Xml.Serialization;

using UnityEngine;
using UnityEngine.UI;
public class SucessEggManager : MonoBehaviour
{
	/// <summary>
	/// Nine egg buttons, each needing Button, Animator and BtnOpenEgg components; Awake wires
	/// indices 0–8 directly.
	/// </summary>
	public GameObject[] eggs;
    [SerializeField]private GameObject eventMask;
    
	public Text hammerNumText;

	public GameObject btnHammer;

	[SerializeField]
	private Animator animEggPanel;

	/// <summary>
	/// Counts eggs opened so far, whether by click or automatically; the click handlers stop
	/// accepting clicks once it passes 3.
	/// </summary>
	private int openNum;
	
	public PetAboutPanel petAboutPanel;

	public GameObject goldPrefab;
	public GameObject petPrefab;
	public GameObject propsPrefabs;

	public RectTransform thirdPanelTransform;


	private PlaySoundArray playSound;

	public GoldManager goldManager;

	[SerializeField]private GetAllItems getAllPanel; 


	/// <summary>
	/// Set when a clicked egg yields a pet through GiveItem's else branch; it stops the automatic
	/// opening of the remaining eggs.
	/// </summary>
	private bool hasGetPet;

	[SerializeField]
    private Vector2[] pos = new Vector2[9];

	
    /// <summary>
    /// Reward type for each automatically opened egg, replaced in Start by re.GetOtherItem(); as
    /// GiveOtherItem reads them, 0 is a pet, 1 a prop and 2 gold.
    /// </summary>
    private int[] openOtherItems = new int[6];

    /// <summary>
    /// Summary tokens for the bundle: a pet name, "d" followed by a prop number, or a gold amount
    /// as digits.
    /// </summary>
    private string[] otherItems = new string[6];

    RandonmSucessEgg re = new RandonmSucessEgg();

    /// <summary>
    /// Holds 1 for each egg index already opened; OpenOtherEggs uses it to find the unopened eggs.
    /// </summary>
    private int[] openEggs = new int[9];



    void Awake()
    {
    	playSound = this.GetComponent<PlaySoundArray>();

        // Awake runs before Start, so the eggs begin shaking at once; Start then clears openEggs
        // and pre-rolls openOtherItems.
        EggPlayRandom();

        eggs[0].GetComponent<Button>().onClick.AddListener(Egg0Click);
        eggs[1].GetComponent<Button>().onClick.AddListener(Egg1Click);
        eggs[2].GetComponent<Button>().onClick.AddListener(Egg2Click);

        eggs[3].GetComponent<Button>().onClick.AddListener(Egg3Click);
        eggs[4].GetComponent<Button>().onClick.AddListener(Egg4Click);
        eggs[5].GetComponent<Button>().onClick.AddListener(Egg5Click);

        eggs[6].GetComponent<Button>().onClick.AddListener(Egg6Click);
        eggs[7].GetComponent<Button>().onClick.AddListener(Egg7Click);
        eggs[8].GetComponent<Button>().onClick.AddListener(Egg8Click);
        transform.FindChild("BtnBack").GetComponent<Button>().onClick.AddListener(BtnBackClick);
    }

    void Start()
    {
	    	for(int i = 0;i<openEggs.Length;i++)
	    	{
	    		openEggs[i] = 0;
	    	}

	    	eventMask.SetActive(false);

	    	petAboutPanel.sucessEggManager = this;

	    	// The types are fixed here, before any egg opens, so ShowGetAll can later test them
	    	// for a pet.
	    	openOtherItems = re.GetOtherItem();
    }

  



   	//点击返回
   	void BtnBackClick()
   	{
   		animEggPanel.SetTrigger("out");
   	}

    void Egg8Click()
    {
    	// All nine handlers share this guard: a hammer must remain and openNum must be at most 3.
    	// Values 0 to 3 pass and 4 does not, so clicks open at most four eggs.
    	if(DataManager.hammerNum > 0 && openNum <= 3 )
        	OpenOneEgg(8,eggs[8]);
    }

     void Egg7Click()
    {
    	if(DataManager.hammerNum > 0 && openNum <= 3 )
        	OpenOneEgg(7,eggs[7]);
    }
     void Egg6Click()
    {
    	if(DataManager.hammerNum > 0 && openNum <= 3 )
        	OpenOneEgg(6,eggs[6]);
    }
     void Egg5Click()
    {
    	if(DataManager.hammerNum > 0 && openNum <= 3 )
        	OpenOneEgg(5,eggs[5]);
    }
     void Egg4Click()
    {
    	if(DataManager.hammerNum > 0 && openNum <= 3 )
        	OpenOneEgg(4,eggs[4]);
    }
     void Egg3Click()
    {
    	if(DataManager.hammerNum > 0 && openNum <= 3 )
        	OpenOneEgg(3,eggs[3]);
    }
     void Egg2Click()
    {
    	if(DataManager.hammerNum > 0 && openNum <= 3 )
        	OpenOneEgg(2,eggs[2]);
    }
     void Egg1Click()
    {
    	if(DataManager.hammerNum > 0 && openNum <= 3 )
        	OpenOneEgg(1,eggs[1]);
    }
     void Egg0Click()
    {
    	if(DataManager.hammerNum > 0 && openNum <= 3 )
        	OpenOneEgg(0,eggs[0]);
    }


    //循环随机摇晃
    public void EggPlayRandom()
    {
        for (int i = 0; i < eggs.Length; i++)
        {
            // Speed 0 freezes the animator; EggAnim restarts it after a random delay of 0.001–5 s,
            // so the eggs shake out of step.
            eggs[i].GetComponent<Animator>().speed = 0;
            StartCoroutine(EggAnim(eggs[i]));
        }
    }

    IEnumerator EggAnim(GameObject egg)
    {
        yield return new WaitForSeconds(Random.Range(0.001f, 5f));
        egg.GetComponent<Animator>().speed = 1;
    }

    void FixedUpdate()
    {
        
    }

    IEnumerator ResetEggs(float time)
    {

        yield return new WaitForSeconds(time);

        for (int i = 0; i < eggs.Length; i++)
        {
            // The sibling names are 1-based, so egg 0 reactivates "regg1".
            eggs[i].transform.parent.FindChild("regg" + (i + 1)).gameObject.SetActive(true);
            eggs[i].GetComponent<BtnOpenEgg>().ReEgg();
            eggs[i].GetComponent<BtnOpenEgg>().ShowShadow();
            eggs[i].GetComponent<Animator>().speed = 0;
            StartCoroutine(EggAnim(eggs[i]));
        }
    }



    IEnumerator HideEventMask(float time)
   {

   		yield return new WaitForSeconds(time);
   		eventMask.SetActive(false);
   }


    //开始重置
    public void StartReset()
    {

        // Resets only the eggs' visuals and shaking; openNum, openEggs, hasGetPet and the hammer
        // count keep their values.
        for (int i = 0; i < eggs.Length; i++)
        {

            eggs[i].GetComponent<BtnOpenEgg>().ShowShadow();
            eggs[i].GetComponent<Animator>().speed = 0;
            eggs[i].GetComponent<BtnOpenEgg>().ReEgg();
            StartCoroutine(EggAnim(eggs[i]));
        }

        eventMask.SetActive(false);
        
    }

    //结束重置 恢复点击
    public void EndReset()
    {
        eventMask.SetActive(false);
    }



    //打开单个鸡蛋
    private void OpenOneEgg(int index, GameObject obj)
    {
    	bool isOpen = obj.GetComponent<BtnOpenEgg>().isOpen;

    	if(!isOpen)
    	{
    		if (DataManager.hammerNum > 0)
       		{

          	  openEggs[index] = 1;

          	  obj.GetComponent<BtnOpenEgg>().PlaySound(0);
          	  obj.GetComponent<BtnOpenEgg>().isOpen = true;
          	  obj.GetComponent<Animator>().speed = 1;
          	  obj.GetComponent<Animator>().SetTrigger("open");

          	  openNum++;

          	  //展示开出的物品
          	  ShowItem(index);
          
          	  // The reward is rolled before the hammer is taken, so GiveItem still sees at least
          	  // one hammer. Clamp keeps the count within 0–4: 3 becomes 2, and 6 would become 4.
          	  DataManager.hammerNum = Mathf.Clamp(DataManager.hammerNum - 1, 0, 4);
          	  hammerNumText.text = "X " + DataManager.hammerNum;

                 

	           // Once the last hammer is spent and no pet was found, the other eggs open after 2.5
	           // seconds, their items offered as a bundle, and the hammer button is hidden.
	           if (DataManager.hammerNum == 0 && !hasGetPet)
	           {
	
					StartCoroutine(OpenOtherEggs());

	              	btnHammer.SetActive(false);
	           }
       		 }
       		 else if(openNum >= 3)
       		 {
          	  // With no hammer left, an egg opens without a reward roll or hammer cost, but only
          	  // once three or more eggs are open; OpenOtherEggs takes this path.
          	  openEggs[index] = 1;

          	  obj.GetComponent<BtnOpenEgg>().PlaySound(0);
          	  obj.GetComponent<BtnOpenEgg>().isOpen = true;
          	  obj.GetComponent<Animator>().speed = 1;
          	  obj.GetComponent<Animator>().SetTrigger("open");

          	  openNum++;
       		 }


    	}
       
    }


    IEnumerator OpenOtherEggs()
    {
    		yield return new WaitForSeconds(2.5f);
    		int other = 0;
    		// Pairs each unopened egg, in index order, with the next pre-rolled entry and stops
    		// after six. For example, if eggs 0, 2, 5 and 7 were opened, eggs 1, 3, 4, 6 and 8 get
    		// entries 0–4.
    		for (int i = 0; i < eggs.Length && other < openOtherItems.Length; i++)
    		{
    			if (openEggs[i] == 0)
    			{
    				OpenOneEgg(i, eggs[i]);
    				ShowOpenOtherItem(i, other++);
    			}
    		}
    		// ShowGetAll waits another 2.5 s, so the summary appears about 5 s after the last
    		// hammer.
    		StartCoroutine(ShowGetAll());
    }


	//没有拿到宠物 获取剩余道具
	IEnumerator ShowGetAll()
	{

			yield return new WaitForSeconds(2.5f);
	
	 			
			bool hasPet = false;
			string itemName = "null";
			int itemCount = 0;
			int itemCount2 = 0;


			for(int i = 0; i < openOtherItems.Length;i++)
			{
				if(openOtherItems[i] == 0)
				{
					hasPet = true;
				}
			}

		
			if(hasPet)
			{
				for(int i = 0; i < otherItems.Length ;i ++)
				{

					// Tokens starting with p, r, g, b or y are taken as a pet name, and "d" tokens
					// give a single-digit prop number, with the last one kept. All other tokens
					// are parsed and summed into itemCount.
					string fir = otherItems[i][0]+"";
					if(fir == "p" || fir == "r" || fir == "g" || fir == "b" || fir == "y")
					{
						itemName = otherItems[i];
					}
					else if(fir == "d")
					{
						itemCount2 = int.Parse(otherItems[i][1]+"");
					}
					else
					{
						itemCount += int.Parse(otherItems[i]);
					}

			}

			}

			else
			{
				for(int i = 0; i < otherItems.Length ;i ++)
				{
					// Without a pet, the first "d" token's digit becomes itemName and later ones
					// overwrite itemCount2, while other tokens are summed. Example: d3, 50, d1,
					// 20, 10, 5 gives itemName "3", itemCount2 1 and itemCount 85.
					string fir = otherItems[i][0]+"";
					if(fir == "d")
					{
						
						if(itemName == "null")
						{
							itemName = otherItems[i][1]+"";
						}
						else
						{
							itemCount2 = int.Parse(otherItems[i][1]+"");
						}
					}
					else
					{
						itemCount += int.Parse(otherItems[i]);
					}
			}

			}

			

			

			getAllPanel.gameObject.SetActive(true);

			getAllPanel.Set(itemName,itemCount2,itemCount);

	   }

	




    //展示开蛋获取的道具 根据不同道具给出不同产出
    private void ShowOpenOtherItem(int eggIndex,int otherItemIndex)
    {
    	// The type comes from the pre-rolled openOtherItems rather than a new roll, so it matches
    	// what ShowGetAll checks for a pet.
    	int rtype = openOtherItems[otherItemIndex];
    	GiveOtherItem(eggIndex,otherItemIndex,rtype);
    }

	
	//展示
	private void ShowItem(int index)
	{
		int rtype = re.GetRewardType();
		GiveItem(index,rtype);
	}


	//根据不同产出展示结果
	private void GiveItem(int index,int type)
	{

		//宠物
		if(type == 0)
		{
			// A pet is added to DataManager at once. Unless the hammers are spent and more than
			// three eggs are open, hasGetPet is set and the info panel opens 1.8 s later;
			// otherwise the pet name goes into otherItems.
			playSound.Play(0);
			//宠物名字
			var petname = re.getPet();
			
			//添加宠物
			DataManager.AddPet(petname);
			//加载图片
			var sp = LoadResource.GetLR().GetPetIconSprite(petname);

			//生成宠物icon
			GameObject goo = Instantiate(petPrefab);

			goo.GetComponent<Image>().sprite = sp;

			goo.GetComponent<RectTransform>().SetParent(thirdPanelTransform);
            goo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos[index].x, pos[index].y, 0);
            goo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            goo.GetComponent<RectTransform>().SetSiblingIndex(petAboutPanel.transform.GetSiblingIndex()-1);

            //判断槌子是否用完并且开过三次以上
			if(DataManager.hammerNum == 0 && openNum > 3)
			{
				goo.GetComponent<EggPanelPetIcon>().type = 1;
				otherItems[index] = petname;
			}
			else
			{
				hasGetPet = true;
				StartCoroutine(ShowPetAboutPanel(petname,sp,1.8f));
			}
		}

		//道具
		else if(type == 1)
		{
			playSound.Play(0);
			//在第三个面板生成物体

			GameObject goo = Instantiate(propsPrefabs);

			goo.GetComponent<RectTransform>().SetParent(thirdPanelTransform);
            goo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos[index].x, pos[index].y+30, 0);
            goo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            goo.GetComponent<RectTransform>().SetSiblingIndex(petAboutPanel.transform.GetSiblingIndex()-1);

			//随机道具
			var itemnum = re.GetProps();

            // The prop is granted immediately, as one unit of the rolled number.
            DataManager.AddProp(itemnum, 1);

			goo.GetComponent<EggPanelProps>().SetPropos(itemnum);

			StartCoroutine(PropsResumeEgg(1.5f));
			if(DataManager.hammerNum == 0 && openNum > 3)
			{
				goo.GetComponent<EggPanelProps>().type = 1;
				otherItems[index] = "d"+itemnum;
			}
		}

		//金币
		else if(type == 2)
		{

			GameObject goo = Instantiate(goldPrefab);

			// Gold icons are parented to this panel instead of thirdPanelTransform and sit 80
			// units above the egg.
			goo.GetComponent<RectTransform>().SetParent(this.GetComponent<RectTransform>());
            goo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos[index].x, pos[index].y +80, 0);
            goo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            goo.GetComponent<RectTransform>().SetSiblingIndex(petAboutPanel.transform.GetSiblingIndex()-1);

			int goldType = re.GetGoldType();
			// goldType is both the amount added and the number shown after "X".
			AddGold(goldType);
			goo.GetComponent<EggPanelGold>().SetGold("X" + goldType);
			if(DataManager.hammerNum == 0 && openNum > 3)
			{
				goo.GetComponent<EggPanelGold>().type = 1;
				otherItems[index] = goldType+"";
			}
		}


	}



	
	//没有拿到宠物的道具，集中展示
	private void GiveOtherItem(int eggIndex,int otherItemIndex,int type)
	{
		
		//宠物
		if(type == 0)
		{
			// Unlike GiveItem, this branch and the two below never call DataManager.AddPet,
			// AddProp or AddGold, and never set hasGetPet; they only display the reward and record
			// its token.
			playSound.Play(0);
			//宠物名字
			var petname = re.getPet();
			//加载图片
			var sp = LoadResource.GetLR().GetPetIconSprite(petname);

			//生成宠物icon
			GameObject goo = Instantiate(petPrefab);

			goo.GetComponent<Image>().sprite = sp;

			goo.GetComponent<RectTransform>().SetParent(thirdPanelTransform);
            goo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos[eggIndex].x, pos[eggIndex].y, 0);
            goo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            goo.GetComponent<RectTransform>().SetSiblingIndex(petAboutPanel.transform.GetSiblingIndex()-1);
			// Recording needs openNum above 3; the token goes to otherItemIndex, the slot that
			// matches the pre-rolled type.
			if(DataManager.hammerNum == 0 && openNum > 3)
			{
				goo.GetComponent<EggPanelPetIcon>().type = 1;
				otherItems[otherItemIndex] = petname;
			}
			else
			{
				StartCoroutine(ShowPetAboutPanel(petname,sp,1.8f));
			}
		}

		//道具
		else if(type == 1)
		{
			playSound.Play(0);
			//在第三个面板生成物体

			GameObject goo = Instantiate(propsPrefabs);

			goo.GetComponent<RectTransform>().SetParent(thirdPanelTransform);
            goo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos[eggIndex].x, pos[eggIndex].y+30, 0);
            goo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            goo.GetComponent<RectTransform>().SetSiblingIndex(petAboutPanel.transform.GetSiblingIndex()-1);

			//随机道具
			var itemnum = re.GetProps();

			goo.GetComponent<EggPanelProps>().SetPropos(itemnum);

			StartCoroutine(PropsResumeEgg(1.5f));
			if(DataManager.hammerNum == 0 && openNum > 3)
			{
				goo.GetComponent<EggPanelProps>().type = 1;
				otherItems[otherItemIndex] = "d"+itemnum;
			}
		}

		//金币
		else if(type == 2)
		{

			GameObject goo = Instantiate(goldPrefab);

			goo.GetComponent<RectTransform>().SetParent(this.GetComponent<RectTransform>());
            goo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos[eggIndex].x, pos[eggIndex].y +80, 0);
            goo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            goo.GetComponent<RectTransform>().SetSiblingIndex(petAboutPanel.transform.GetSiblingIndex()-1);

			int goldType = re.GetGoldType();

			goo.GetComponent<EggPanelGold>().SetGold("X" + goldType);
			print("打开次数"+openNum);
			if(DataManager.hammerNum == 0 && openNum > 3)
			{
				goo.GetComponent<EggPanelGold>().type = 1;
				otherItems[otherItemIndex] = goldType+"";
			}
		}
	}
	
	//金币增加
	private void AddGold(int num)
	{
		goldManager.AddGold(num);
	}

	IEnumerator PropsResumeEgg(float time)
	{
		yield return new WaitForSeconds(time);
	}
	

	//展示宠物信息
	IEnumerator ShowPetAboutPanel(string petname,Sprite s,float time)
	{
		yield return new WaitForSeconds(time);
		petAboutPanel.gameObject.SetActive(true);

		petAboutPanel.SetPet(petname,s);
         petAboutPanel.transform.SetSiblingIndex(50);
	}
}
