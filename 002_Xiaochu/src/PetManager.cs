/*
 * Drives the in-game pet bar: it builds one pet per filled slot at start, animates each pet's
 * skill charge and toggles a pause overlay. Slots 0 to 4 are tied to the tile types Mush,
 * Strawberry, Leave, Water and Flower, and every per-type method maps a type to that same slot
 * index. Start must run first, because it fills petAry and the sprites that the other methods
 * read. Charge is kept only as the fillAmount of each progress Image, so UpdateProgress writes it
 * through short tweens and GetPetProgress reads it back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;


public class PetManager : MonoBehaviour 
{
    public Button btnShowPetProgress;
    public GameObject PetAboutPanel;
    [SerializeField]
    private Text[] petName;
    public GameObject[] petButtom;

    /// <summary>
    /// Holds one Pet per slot; a slot stays null when DataManager.pet has -1 there, which is what
    /// HaveTypePet checks.
    /// </summary>
    private Pet[] petAry;
    public GameObject[] petProgressTop;
    [SerializeField]
    private Image[] petProgress;
    private GameCtr gameCtr;


    void Start()
    {
        gameCtr = Camera.main.GetComponent<GameCtr>();
        btnShowPetProgress.onClick.AddListener(BtnShowPetProgressClick);
        PetAboutPanel.GetComponent<Button>().onClick.AddListener(PetAboutCkick);
        // The loop below indexes petName, petProgress and petProgressTop by the same i, so those
        // arrays need at least as many entries as DataManager.pet.
        petAry = new Pet[5];

        for (int i = 0; i < DataManager.pet.Length; i++)
        {
            if (DataManager.pet[i] != -1)
            {
                // The prefab name is the slot letter plus the stored pet id, for example slot 1
                // holding id 3 gives "r3".
                string prefabName = GetType(i) + DataManager.pet[i].ToString();
                petName[i].text = DataManager.GetPetName(prefabName);

                GameObject pet = Instantiate(Resources.Load("Prefabs/Pet/" + prefabName)) as GameObject;
                // Passing false keeps the prefab's local layout instead of its world position when
                // it is placed under this transform.
                pet.GetComponent<RectTransform>().SetParent(transform,false);
                petAry[i] = pet.GetComponent<Pet>();
                // Hands the pet its own progress Image, so the pet and this manager share the same
                // fill value.
                petAry[i].progress = petProgress[i];

                GameObject skillIcon = Resources.Load("Prefabs/PetSkillIcon/" + prefabName) as GameObject;
                // The skill-icon prefab only supplies a sprite from its SpriteRenderer, and that
                // sprite is copied onto both the top indicator and the progress image.
                petProgressTop[i].GetComponent<Image>().sprite = skillIcon.GetComponent<SpriteRenderer>().sprite;
                petProgress[i].sprite = skillIcon.GetComponent<SpriteRenderer>().sprite;

            }
            else
            {
                petProgressTop[i].gameObject.SetActive(false);
            }
            // Every slot's top indicator starts hidden, owned or not; it only appears while the
            // panel is open or a skill is charging.
            petProgressTop[i].SetActive(false);
        }
    }

    private void PetAboutCkick( )
    {
        // The pause state is chosen from the panel's state before the toggle below, so opening the
        // panel pauses and closing it resumes.
        if (!PetAboutPanel.activeSelf)
        {
            gameCtr.SetPause();
        }
        else
        {
            gameCtr.SetPlay();
        }

        PetAboutPanel.SetActive(!PetAboutPanel.activeSelf);
        // Only owned slots follow the panel, so empty slots keep their indicator hidden.
        for (int i = 0; i < DataManager.pet.Length; i++)
        {
            if (DataManager.pet[i] != -1)
            {
                petProgressTop[i].SetActive(PetAboutPanel.activeSelf);
            }
        } 
    }

    /// <summary>
    /// Does the same toggle as PetAboutCkick, so the show button and a click on the panel itself
    /// both open and close it.
    /// </summary>
    private void BtnShowPetProgressClick()
    {
        if (!PetAboutPanel.activeSelf)
        {
            gameCtr.SetPause();
        }
        else
        {
            gameCtr.SetPlay();
        }

        PetAboutPanel.SetActive(!PetAboutPanel.activeSelf);
        for (int i = 0; i < DataManager.pet.Length; i++)
        {
            if (DataManager.pet[i] != -1)
            {
                petProgressTop[i].SetActive(PetAboutPanel.activeSelf);
            }
        }

    }

    /// <summary>
    /// Sets the pet's tiledType before PlayAnim so the pet acts for that type; HaveTypePet tells
    /// whether the slot holds a pet at all.
    /// </summary>
    public void PlayPetAnim(DataManager.TiledType tiledType, int actType, bool iHit)
    {
        if (tiledType == DataManager.TiledType.Mush)
        {
            petAry[0].tiledType = tiledType;
            petAry[0].PlayAnim(actType, iHit);
        }
        else if (tiledType == DataManager.TiledType.Strawberry)
        {
            petAry[1].tiledType = tiledType;
            petAry[1].PlayAnim(actType, iHit);
        }
        else if (tiledType == DataManager.TiledType.Leave)
        {
            petAry[2].tiledType = tiledType;
            petAry[2].PlayAnim(actType, iHit);
        }
        else if (tiledType == DataManager.TiledType.Water)
        {
            petAry[3].tiledType = tiledType;
            petAry[3].PlayAnim(actType, iHit);
        }
        else if (tiledType == DataManager.TiledType.Flower)
        {
            petAry[4].tiledType = tiledType;
            petAry[4].PlayAnim(actType, iHit);
        } 
    }

    /// <summary>
    /// Shows the slot's indicator, fires the "skill" trigger on its parent Animator, then tweens
    /// the fill from its current value to per over 0.1 seconds.
    /// </summary>
    public void UpdateProgress(DataManager.TiledType tiledType,float per)
    {
        if (tiledType == DataManager.TiledType.Mush)
        {
            petProgressTop[0].SetActive(true);
            petProgressTop[0].transform.parent.GetComponent<Animator>().SetTrigger("skill");

            float end = per;
            float start = petProgress[0].fillAmount;
            DOVirtual.Float(start, end, 0.1f, MushTween);
        }
        else if (tiledType == DataManager.TiledType.Strawberry)
        {
            petProgressTop[1].SetActive(true);
            petProgressTop[1].transform.parent.GetComponent<Animator>().SetTrigger("skill");

            float end = per;
            float start = petProgress[1].fillAmount;
            DOVirtual.Float(start, end, 0.1f, StrawberryTween);
        }
        else if (tiledType == DataManager.TiledType.Leave)
        {
            petProgressTop[2].SetActive(true);
            petProgressTop[2].transform.parent.GetComponent<Animator>().SetTrigger("skill");

            float start = petProgress[2].fillAmount;
            float end = per;
            DOVirtual.Float(start, end, 0.1f, LeaveTween);
        }
        else if (tiledType == DataManager.TiledType.Water)
        {
            petProgressTop[3].SetActive(true);
            petProgressTop[3].transform.parent.GetComponent<Animator>().SetTrigger("skill");

            float end = per;
            float start = petProgress[3].fillAmount;
            DOVirtual.Float(start, end, 0.1f, WaterTween);
        }
        else if (tiledType == DataManager.TiledType.Flower)
        {
            petProgressTop[4].SetActive(true);
            petProgressTop[4].transform.parent.GetComponent<Animator>().SetTrigger("skill");

            float end = per;
            float start = petProgress[4].fillAmount;
            DOVirtual.Float(start, end, 0.1f, FlowerTween);
        } 

    }

    /// <summary>
    /// Reads the charge straight from the progress image; any type outside the five mapped ones
    /// gives 0.
    /// </summary>
    public float GetPetProgress(DataManager.TiledType tiledType)
    {
        if (tiledType == DataManager.TiledType.Mush)
        {
            return petProgress[0].fillAmount;
        }
        else if (tiledType == DataManager.TiledType.Strawberry)
        {
            return petProgress[1].fillAmount;
        }
        else if (tiledType == DataManager.TiledType.Leave)
        {
            return petProgress[2].fillAmount;
        }
        else if (tiledType == DataManager.TiledType.Water)
        {
            return petProgress[3].fillAmount;
        }
        else if (tiledType == DataManager.TiledType.Flower)
        {
            return petProgress[4].fillAmount;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Each tween callback writes one slot, because DOVirtual.Float passes only the current value
    /// to its callback.
    /// </summary>
    void FlowerTween(float value)
    {
        petProgress[4].fillAmount = value;
    }

    void WaterTween(float value)
    {
        petProgress[3].fillAmount = value;
    }

    void LeaveTween(float value)
    {
        petProgress[2].fillAmount = value;
    }

    void StrawberryTween(float value)
    {
        petProgress[1].fillAmount = value; 
    }

    void MushTween(float value)
    {
        petProgress[0].fillAmount = value;
    }

    /// <summary>
    /// Returns true only when the mapped slot holds a Pet; unmapped types give false.
    /// </summary>
    public bool HaveTypePet(DataManager.TiledType tiledType)
    {
        if (tiledType == DataManager.TiledType.Mush)
        {
            if (null != petAry[0])
            {
                return true;
            }
        }
        else if (tiledType == DataManager.TiledType.Strawberry)
        {
            if (null != petAry[1])
            {
                return true;
            }
        }
        else if (tiledType == DataManager.TiledType.Leave)
        {
            if (null != petAry[2])
            {
                return true;
            }
        }
        else if (tiledType == DataManager.TiledType.Water)
        {
            if (null != petAry[3])
            {
                return true;
            }
        }
        else if (tiledType == DataManager.TiledType.Flower)
        {
            if (null != petAry[4])
            {
                return true;
            }
        } 
        return false;
    }

    public void HideProgress(DataManager.TiledType tiledType)
    {
        StartCoroutine(hide(tiledType));
    }   

    /// <summary>
    /// The check runs after the 0.25 second wait, so if the panel was opened meanwhile the
    /// indicator stays visible. A type outside the five mapped ones leaves index at 0.
    /// </summary>
    IEnumerator hide(DataManager.TiledType tiledType)
    {
        yield return new WaitForSeconds(0.25f);
        int index = 0;
        if (!PetAboutPanel.activeSelf)
        {
            if (tiledType == DataManager.TiledType.Mush)
            {
                index = 0;
            }
            else if (tiledType == DataManager.TiledType.Strawberry)
            {
                index = 1;
            }
            else if (tiledType == DataManager.TiledType.Leave)
            {
                index = 2;
            }
            else if (tiledType == DataManager.TiledType.Water)
            {
                index = 3;
            }
            else if (tiledType == DataManager.TiledType.Flower)
            {
                index = 4;
            } 
            petProgressTop[index].transform.parent.GetComponent<Animator>().SetTrigger("idle");
            petProgressTop[index].SetActive(false);
        }
    }

    /// <summary>
    /// Gives the prefab-name letter for slots 0 to 4; any other index gives an empty string.
    /// </summary>
    private string GetType(int i)
    {
        string type = string.Empty;
        if (i == 0)
        {
            type = "p";
        }
        else if (i == 1)
        {
            type = "r";
        }
        else if (i == 2)
        {
            type = "g";
        }
        else if (i == 3)
        {
            type = "b";
        }
        else if (i == 4)
        {
            type = "y";
        }

        return type;
    }

}
