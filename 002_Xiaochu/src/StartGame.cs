/*
 * Drives the level-start panel, which sits off-screen at x -2000 until shown. It keeps the level
 * title current and shows the level's targets and step count. On start it saves the chosen pet for
 * each colour into DataManager.pet and the "petsave" string, then shows the loading object.
 * ShowStart refreshes each colour's ScrollCtr so the lists reopen at the saved slots.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class StartGame : MonoBehaviour
{
	public Button btnStart;
	public Text labTitleText;
	public RectTransform[] content;
	public Button btnExit;
	private RectTransform panelAbout;


	public TaskSet[] target;
	public Text stepText;
	public GameObject loading;
	// Use this for initialization
	void Start()
	{
		panelAbout = transform.FindChild ("Bg/TitleBG/About").GetComponent<RectTransform> ();
		GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-2000, 0);
		btnStart.onClick.AddListener(BtnStartClick);
		btnExit.onClick.AddListener (BtnExitClick);
	}

	void BtnExitClick()
	{
		if (DataManager.level == "6") {
			if (null != GameObject.FindGameObjectWithTag ("guidlevel1")) {
				GameObject.FindGameObjectWithTag ("guidlevel1").SetActive (false);
					}
				}
	}
	public void Show()
	{
		GetComponent<Animator> ().SetTrigger ("Play");
	}
	public void HidePanel()
	{
		GetComponent<RectTransform> ().anchoredPosition = new Vector2 (- 2000, 0);
	}
	void BtnStartClick()
	{
			if (DataManager.level == "6") {
				if (null != GameObject.FindGameObjectWithTag ("guidlevel1")) {
					GameObject.FindGameObjectWithTag ("guidlevel1").SetActive (false);
				}
			}
		PlayerPrefs.SetFloat ("lastpos", DataManager.totalrotation);
		//出发前判断是否获得宠物，获得，需要保存
		SetPet ();
		Umeng.GA.StartLevel (DataManager.level);

		loading.SetActive (true);
	}
	void FixedUpdate()
	{
		// The text is compared first so it is only reassigned when the level changes.
		if (labTitleText.text != "第 " + DataManager.level + " 关") {
			labTitleText.text = "第 " +DataManager.level + " 关";
		}
	}


	void SetPet()
	{
 		string petValue="pet";
		for (int i = 0; i < content.Length; i++) {
			// The content's y offset picks the slot: up to 80 is 0, up to 180 is 1, under 280 is
			// 2, and anything else is 3. For example, y 150 gives slot 1.
			float Y=content [i].anchoredPosition.y;
			int index=-1;//pet index
			//第一个
			if(Y<=80)
			{
				index=0;
			}
			else if(Y>80&&Y<=180)
			{
				index=1;
			}
			else if(Y>180&&Y<280)
			{
				index=2;
			}
			else if(Y>=280)
			{
				index=3;
			}
			// havePet is set by ScrollCtr.SetLock. The slot saved in the string is what
			// CheckLastScrollPosition reads back as lastIndex, an index into the snap positions.
			if(DataManager.havePet[i])
			{
				PetIconSet[] petIcon=content[i].GetComponentsInChildren<PetIconSet>();
				DataManager.pet[i]=petIcon[index].index;
				petValue+="-"+index.ToString();
			}
			else
			{
				DataManager.pet[i]=-1;
				petValue+="-no";
			}
		}
		PlayerPrefs.SetString ("petsave", petValue);
	}
	public void ShowStart()
	{
		// The second scale is delayed 0.3 s, after the first 0.15 s tween ends, so the panel
		// pulses to 1.3 and back.
		panelAbout.DOScale (new Vector3 (1.3f, 1.3f, 1), 0.15f).SetDelay(0.15f);
		panelAbout.DOScale (new Vector3 (1, 1, 1), 0.15f).SetDelay(0.3f);
		for (int i = 0; i < content.Length; i++) {
			content[i].parent.GetComponent<ScrollCtr>().SetLock();
			content[i].parent.GetComponent<PetSelect>().Sort();
			// This must run before BtnPlayClickReset so that the reset targets the freshly saved
			// slot.
			content[i].parent.GetComponent<ScrollCtr>().CheckLastScrollPosition();
			content[i].parent.GetComponent<ScrollCtr>().BtnPlayClickReset();
		}
    }
    IEnumerator BtnPlayClickReset(RectTransform rectTran)
    {
        yield return new WaitForSeconds(0.01f);
        rectTran.parent.GetComponent<ScrollCtr>().BtnPlayClickReset();
    }
	public void SetTarAndStep(int type1,int num1,int type2,int num2,int type3,int num3,int type4,int num4)
	{
		stepText.text =DataManager.GetGameSetting[9].ToString ();
		// The last nonzero count among num4 to num1 decides how many rows show. For example, num3
		// set and num4 zero shows rows 0 to 2 and hides row 3. If all counts are zero, the rows
		// are left as they are.
		if(num4!=0)
		{
			target[0].gameObject.SetActive(true);
			target[0].SetSprite(type1);
			target[0].SetTaskNum(num1);
			target[1].gameObject.SetActive(true);
			target[1].SetSprite(type2);
			target[1].SetTaskNum(num2);
			target[2].gameObject.SetActive(true);
			target[2].SetSprite(type3);
			target[2].SetTaskNum(num3);
			target[3].gameObject.SetActive(true);
			target[3].SetSprite(type4);
			target[3].SetTaskNum(num4);
		}
		else if(num3!=0)
		{
			target[0].gameObject.SetActive(true);
			target[0].SetSprite(type1);
			target[0].SetTaskNum(num1);
			target[1].gameObject.SetActive(true);
			target[1].SetSprite(type2);
			target[1].SetTaskNum(num2);
			target[2].gameObject.SetActive(true);
			target[2].SetSprite(type3);
			target[2].SetTaskNum(num3);
			target[3].gameObject.SetActive(false);
		}
		else if(num2!=0)
		{
			target[0].gameObject.SetActive(true);
			target[0].SetSprite(type1);
			target[0].SetTaskNum(num1);
			target[1].gameObject.SetActive(true);
			target[1].SetSprite(type2);
			target[1].SetTaskNum(num2);
			target[2].gameObject.SetActive(false);
			target[3].gameObject.SetActive(false);			
		}
		else if(num1!=0)
		{
			target[0].gameObject.SetActive(true);
			target[0].SetSprite(type1);
			target[0].SetTaskNum(num1);
			target[1].gameObject.SetActive(false);
			target[2].gameObject.SetActive(false);
			target[3].gameObject.SetActive(false);
		}

	}
}
