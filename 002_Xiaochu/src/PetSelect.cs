/*
 * Builds a row of pet icons for one colour between the Front and Back children of Content. The
 * colour is chosen by the GameObject's name: Purple, Red, Green, Blue or Yellow. Awake caches
 * those children and instantiates one PetIconSelect prefab per DataManager ownership flag, giving
 * each icon its pet sprite, skill sprite and ownership state. Start then runs Sort, which marks
 * owned pets and moves them ahead of unowned ones. Sort keeps Front first and Back last.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class PetSelect : MonoBehaviour {

    private RectTransform content;
    private int startIndex;
    private Transform back;
    private Transform front;
    private int petType;

    /// <summary>
    /// Create sizes this for four icons, and CreateIcon writes slot i, so a colour row must have at
    /// most four flags.
    /// </summary>
    private PetIconSet[] ps;

    void Awake()
    {
        content = transform.FindChild("Content").GetComponent<RectTransform>();
        // Front's sibling index, read before Back is moved, is the base position for new icons.
        startIndex = content.FindChild("Front").GetSiblingIndex();
        back = content.FindChild("Back");
        front = content.FindChild("Front");
        Create();
    }

	// Use this for initialization
	void Start () {
        Sort();
	}

    public void Create()
    {
        ps = new PetIconSet[4];
        back.SetAsLastSibling();
        CreatePet();
    }
    
    public void CreatePet()
    {
       if(name == "Purple")
        {
            // GetPet(n) runs before the loop reads the matching DataManager colour array.
            DataManager.GetPet(0);
           for (int i = 0; i < DataManager.purplePet.Length; i++)
            {
                CreateIcon("p", i, DataManager.purplePet);
            }
            // petType lets Sort fetch the same row later. An unknown name leaves it 0 and creates
            // no icons.
            petType = 0;
        }
        else if (name == "Red")
        {
            DataManager.GetPet(1);
            for (int i = 0; i < DataManager.redPet.Length; i++)
            {
                CreateIcon("r", i, DataManager.redPet);
            }
            petType = 1;
        }
        else if (name == "Green")
        {
            DataManager.GetPet(2);
            for (int i = 0; i < DataManager.greenPet.Length; i++)
            {
                CreateIcon("g", i, DataManager.greenPet);
            }
            petType = 2;
        }
        else if (name == "Blue")
        {
            DataManager.GetPet(3);
            for (int i = 0; i < DataManager.bluePet.Length; i++)
            {
                CreateIcon("b", i, DataManager.bluePet);
            }
            petType = 3;
        }
        else if (name == "Yellow")
        {
            DataManager.GetPet(4);
            for (int i = 0; i < DataManager.yellowPet.Length; i++)
            {
                CreateIcon("y", i, DataManager.yellowPet);
            }
            petType = 4;
        }
    }

    void CreateIcon(string f_name, int i, string[] petArray)
    {
        GameObject icon = Object.Instantiate(Resources.Load("Prefabs/PetIconSelect")) as GameObject;
        RectTransform iconRtf = SetPetIconIsHave(i, petArray, icon);
        iconRtf.SetSiblingIndex(startIndex + i + 1);
        iconRtf.SetParent(content);
        iconRtf.localScale = new Vector3(0.9f, 0.9f, 1f);
        iconRtf.anchoredPosition3D = new Vector3(iconRtf.anchoredPosition3D.x, iconRtf.anchoredPosition3D.y, 0f);
        // Names the icon by its slot number, such as "2", which Sort compares with the flag index.
        icon.name = i.ToString();
        Sprite icon_sprite = LoadResource.GetLR().GetPetIconSprite(f_name +i.ToString());

        // The skill prefab is instantiated only to read its sprite. It is removed with Destroy,
        // which takes effect after the current update.
        GameObject skill = GameObject.Instantiate(Resources.Load("Prefabs/PetSkillIcon/" + f_name + i.ToString())) as GameObject;
        Sprite skillSp = skill.GetComponent<SpriteRenderer>().sprite;
        icon.GetComponent<PetIconSet>().SetSprite(icon_sprite, skillSp);
        ps[i] = icon.GetComponent<PetIconSet>();

        GameObject.Destroy(skill);
    }

    private static RectTransform SetPetIconIsHave(int petIndex, string[] petArray, GameObject icon)
    {
       
        RectTransform iconRtf = icon.GetComponent<RectTransform>();
        iconRtf.GetComponent<PetIconSet>().index = petIndex;
        // Only "1" counts as owned; any other flag becomes "0".
        if (petArray[petIndex] == "1")
        {
            iconRtf.GetComponent<PetIconSet>().isHave = "1";
        }
        else
        {
            iconRtf.GetComponent<PetIconSet>().isHave = "0";
        }
        return iconRtf;
    }

    public void Sort()
    {
        // When Content is inactive, only Front and Back are reordered.
        if (transform.FindChild("Content").gameObject.activeSelf)
        {
            string[] petArray = DataManager.GetPet(petType);
            for (int i = 0; i < petArray.Length; i++)
            {
                if (petArray[i] == "1")
                {
                    for (int j = 0; j < ps.Length; j++)
                    {
                        if(ps[j].name == i.ToString())
                        {
                            ps[j].isHave = "1";
                        }
                    }
                }
            }

            // Walks from the last slot down and moves each owned icon to first place, which leaves
            // owned icons in ascending slot order. For example, with slots 1 and 3 owned, 3 moves
            // first and then 1 goes before it.
            for (int i = ps.Length - 1; i >= 0; i--)
            {
                if (ps[i].isHave == "0")
                {
                    continue;
                }
                ps[i].transform.SetAsFirstSibling();
                ps[i].Show();
            }
        }
        
        // Front goes before all icons and Back after them, restoring the markers around the row.
        front.SetAsFirstSibling();
        back.SetAsLastSibling();
    }
}
