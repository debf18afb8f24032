/*
 * Drives one colour column of four pets on the collection screen. The GameObject's name picks the
 * ID prefix and the DataManager row: Purple, Red, Green, Blue and Yellow map to p, r, g, b, y and
 * rows 0 to 4. SetPetColor caches that row's ownership flags, greys unowned icons and shows their
 * notGet markers. A See button opens the shared PetAboutPanel for slot n with ID prefix+n. A Buy
 * button stores that ID in DataManager.buyPetName and calls GYPay.Pay with 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetPanelPetCtr : MonoBehaviour {

    public Text[] petName;
    public GameObject[] notGet;
    public RectTransform[] buttonMagic;
    public PetAboutPanel petAboutPanel;
    public Button[] btnSee;
    public Button[] btnBuy;

    /// <summary>
    /// Holds ownership flags per slot, with "0" meaning not owned. SetPetColor fills it and
    /// ShowPetAboutPanel reads it.
    /// </summary>
    string[] pet;
    /// <summary>
    /// 宠物ID第一位
    /// </summary>
    private string firstName = string.Empty;

	void Start () {
        btnSee[0].onClick.AddListener(BtnPet0SeeClick);
        btnSee[1].onClick.AddListener(BtnPet1SeeClick);
        btnSee[2].onClick.AddListener(BtnPet2SeeClick);
        btnSee[3].onClick.AddListener(BtnPet3SeeClick);
        btnBuy[0].onClick.AddListener(BtnBuy0Click);
        btnBuy[1].onClick.AddListener(BtnBuy1Click);
        btnBuy[2].onClick.AddListener(BtnBuy2Click);
        btnBuy[3].onClick.AddListener(BtnBuy3Click);

        // SetPetColor must run before the name loop because it sets firstName, which builds IDs
        // such as "r2".
        SetPetColor();
        for (int i = 0; i < petName.Length; i++)
        {
            petName[i].text = DataManager.GetPetName(firstName + i.ToString());
        }
	}

    private void BtnPet3SeeClick()
    {
        ShowPetAboutPanel(3);
    }

    private void BtnPet2SeeClick()
    {
        ShowPetAboutPanel(2);
    }

    private void BtnPet1SeeClick()
    {
        ShowPetAboutPanel(1);
    }

    private void BtnPet0SeeClick()
    {
        ShowPetAboutPanel(0);
    }

    private void BtnBuy0Click()
    {
        // The ID is stored before paying, so PetPanelManager.AddPet can read which pet was bought.
        DataManager.buyPetName = firstName + "0";
        GYPay.Pay(5);
        SetPetColor();
    }

    private void BtnBuy1Click()
    {
        DataManager.buyPetName = firstName + "1";
        GYPay.Pay(5);
        SetPetColor();
    }

    private void BtnBuy2Click()
    {
        DataManager.buyPetName = firstName + "2";
        GYPay.Pay(5);
        SetPetColor();
    }

    private void BtnBuy3Click()
    {
        DataManager.buyPetName = firstName + "3";
        GYPay.Pay(5);
        SetPetColor();
    }

    private void ShowPetAboutPanel(int index)
    {
        petAboutPanel.gameObject.SetActive(true);
        // Reuses the sprite from the slot's Icon child. The flag string is parsed to an integer
        // for SetIconColor, so "0" greys the popup.
        petAboutPanel.SetPet(firstName + index.ToString(),buttonMagic[index].FindChild("Icon").GetComponent<Image>().sprite);
        petAboutPanel.SetIconColor(int.Parse(pet[index]));
    }

    public void SetPetColor()
    {
        int index = 0;
        // An unrecognised name keeps the previous firstName and reads row 0.
        if (name == "Purple")

        {

			firstName = "p";
			index = 0;
        }
        else if (name == "Red")
        {
			firstName = "r";
			index = 1;
        }
        else if (name == "Green")
        {
			firstName = "g";
			index = 2;
        }
        else if (name == "Blue")
        {
			firstName = "b";
			index = 3;
        }
        else if (name == "Yellow")
        {
			firstName = "y";
			index = 4;
        }
        pet = DataManager.GetPet(index);
        SetPetColor(pet);

    }

    /// <summary>
    /// Indexes btnBuy, btnSee, buttonMagic and notGet by flag position. Each of those arrays
    /// therefore needs at least as many entries as the row has flags.
    /// </summary>
    void SetPetColor(string[] pet)
    {
        for (int i = 0; i < pet.Length; i++)
        {
            if (pet[i] == "0")
            {
                btnBuy[i].gameObject.SetActive(false);
                btnSee[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -130f);
                btnBuy[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(70f, -130f);
                this.buttonMagic[i].FindChild("Icon").GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
                this.notGet[i].SetActive(true);
            }
            else
            {
                btnBuy[i].gameObject.SetActive(false);
                btnSee[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -130f);
                this.buttonMagic[i].FindChild("Icon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                this.notGet[i].SetActive(false);
            }

        }
    }
}
