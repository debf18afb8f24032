/*
 * Shows a reward bundle of one pet or prop, one prop and some gold, and grants it in GetAll. The
 * button only sends id 6 to GYPay.Pay; nothing is granted until GetAll is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetAllItems : MonoBehaviour {

    public Image petIcon;
    public Image skillIcon;
    public Text petName;

    public EggPanelProps eggProps0;

    public EggPanelProps eggProps;
    public Text propName;

    public Text goldNum;

    public Button btnGetAll;

    private int gold;
    private int props;
    private string pet;

    void Start()
    {
        btnGetAll.onClick.AddListener(BtnGetAll);
    }

    void BtnGetAll()
    {
        GYPay.Pay(6);
    }

    /// <summary>
    /// A petName of "0" to "4" is a prop index rather than a pet. In that case the pet and skill
    /// icons are hidden and the first prop slot shows that prop.
    /// </summary>
    public void Set(string petName,int propIndex,int goldNum)
    {
        gold = goldNum;
        pet = petName;
        props = propIndex;
        if ("0" != petName && "1" != petName && "2" != petName && "3" != petName && "4" != petName)
        {
            Sprite icon = LoadResource.GetLR().GetPetIconSprite(petName);
            petIcon.sprite = icon;
            // The skill prefab is instantiated only to read its sprite and is then destroyed.
            GameObject obj = Instantiate(Resources.Load("Prefabs/PetSkillIcon/" + petName)) as GameObject;
            skillIcon.sprite = obj.GetComponent<SpriteRenderer>().sprite;
            Destroy(obj);
            this.petName.text = DataManager.GetPetName(petName);
            eggProps0.gameObject.SetActive(false);
        }
        else
        {
            petIcon.gameObject.SetActive(false);
            skillIcon.gameObject.SetActive(false);
            eggProps0.SetPropos(int.Parse(petName));
            this.petName.text = GetPetName(int.Parse(petName));
        }
        eggProps.SetPropos(propIndex);
        propName.text = GetPetName(propIndex);
        this.goldNum.text = "金币X" + goldNum.ToString();
    }

    public void GetAll()
    {
        DataManager.AddGold(gold);
        DataManager.AddProp(props,1);
        // Uses the same "0" to "4" test as Set; those values grant one more prop instead of a pet.
        if ("0" != pet && "1" != pet && "2" != pet && "3" != pet && "4" != pet)
        {
            DataManager.AddPet(pet);
        }
        else
        {
            DataManager.AddProp(int.Parse(pet), 1);
        }
        gameObject.SetActive(false);
        // Needs an active object tagged sucessegg, because FindGameObjectWithTag returns null
        // otherwise.
        GameObject.FindGameObjectWithTag("sucessegg").SetActive(false);
    }

    /// <summary>
    /// Maps prop indices 0 to 4 to their display names; any other index yields an empty string.
    /// </summary>
    string GetPetName(int propIndex)
    {
        string s = string.Empty;
        switch (propIndex)
        {
            case 0:
                s = "锤子";
                break;
            case 1:
                s = "刷子";
                break;
            case 2:
                s = "魔棒";
                break;
            case 3:
                s = "刷新";
                break;
            case 4:
                s = "交换";
                break;
            default:
                break;
        }
        return s;
    }
}
