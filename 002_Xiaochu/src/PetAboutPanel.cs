/*
 * Detail popup for a single pet. SetPet fills in the name, the description, the icon, the
 * colour-based background and magic sprites, and the skill icon from a pet ID. SetIconColor greys
 * the icon and magic image or shows them in full colour. Confirm does three things in order. It
 * resumes the egg screen if that screen is active. It closes any object tagged sucessegg, which
 * also re-enables map movement and sets DataManager.hammerNum to 0. Finally it hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetAboutPanel : MonoBehaviour {

    public Text petName;
    public Image petIcon; 
    [SerializeField]
    private Sprite[] bgSprite;
    [SerializeField]
    private Sprite[] magicSprite;
    public Image petBg;
    public Image petMagic;
    public Image skillIocn;

    public Text petAbout;

    [SerializeField]
    private Button btnConfirm;
    [HideInInspector]
    public EggManager eggManager;
    [HideInInspector]
    public SucessEggManager sucessEggManager;

	// Use this for initialization
	void Start () {
        btnConfirm.onClick.AddListener(BtnConfirmClick);
	}

    private void BtnConfirmClick()
    {
        if (null != eggManager && eggManager.gameObject.activeSelf)
        {
            eggManager.EggResume();
        }
        if (null != GameObject.FindGameObjectWithTag("sucessegg"))
        {
            Camera.main.GetComponent<MainCtr>().CanMoveMap();
            GameObject.FindGameObjectWithTag("sucessegg").SetActive(false);
            DataManager.hammerNum = 0;
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置界面中宠物的形象
    /// </summary>
    public void SetPet(string petname,Sprite icon)
    {
        this.petName.text = DataManager.GetPetName(petname);
        this.petIcon.sprite = icon;
        // The ID's first character picks the sprite index, so "g2" gives "g" and index 2. An empty
        // ID makes Substring throw.
        this.petBg.sprite = bgSprite[GetColorIndex(petname.Substring(0,1))];
        this.petMagic.sprite = magicSprite[GetColorIndex(petname.Substring(0,1))];
        this.petAbout.text = DataManager.GetPetAbout(petname);
        // The skill prefab is instantiated only to copy its SpriteRenderer sprite.
        // DestroyImmediate then removes the temporary instance before this method returns.
        GameObject skill = GameObject.Instantiate(Resources.Load("Prefabs/PetSkillIcon/" + petname)) as GameObject;
        skillIocn.sprite = skill.GetComponent<SpriteRenderer>().sprite;
        GameObject.DestroyImmediate(skill);

    }
    /// <summary>
    /// Type 0 dims both images to half grey and type 1 restores full white. Any other value leaves
    /// the current colours in place.
    /// </summary>
    public void SetIconColor(int type)
    {
        if(type == 0)
        {
            this.petIcon.color = new Color(0.5f, 0.5f, 0.5f, 1f);
            this.petMagic.color = new Color(0.5f, 0.5f, 0.5f, 1f);
        } else if(type == 1)
        {
            this.petIcon.color = new Color(1f, 1f, 1f, 1f);
            this.petMagic.color = new Color(1f, 1f, 1f, 1f);
        }

    }
        /// <summary>
        /// Maps p, r, g, b and y to 0 through 4. Any other letter falls back to index 0.
        /// </summary>
        private int GetColorIndex(string color)
    {
        int index = 0;
        if (color == "p")
        {
            index = 0;
        }
        else if (color == "r")
        {
            index = 1;
        }
        else if (color == "g")
        {
            index = 2;
        }
        else if (color == "b")
        {
            index = 3;
        }
        else if (color == "y")
        {
            index = 4;
        }
        return index;
    }

}
