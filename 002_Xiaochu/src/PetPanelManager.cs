/*
 * Pet collection screen with five tabs. Switching a toggle on tweens the shared scrollbar to that
 * tab's page, plays the click sound, and fades the matching background in while fading the others
 * out. Show activates the panel and tells every colour column to re-read ownership. AddPet records
 * the bought pet in DataManager and refreshes that pet's colour column shortly afterwards. On wide
 * screens, Start hides the About block and raises the scroll area.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PetPanelManager : MonoBehaviour {

    public Image[] ImgBgs;
    public Toggle[] Toggles;
    public Scrollbar scBar;
    public PetPanelPetCtr[] petPanelCtr;

    public RectTransform petScroll;

	// Use this for initialization
	void Start ()
    {
        float sw = UnityEngine.Screen.width;
        float sh = UnityEngine.Screen.height;
        // Height divided by width below about 1.567 counts as a short layout; for example, a
        // 960×1280 screen gives 1.33. In that case the About block is hidden and the scroll moves
        // to y = -142.
        if(sh / sw < 1.5666666f)//适配
        {
            this.transform.FindChild("Bg/About").gameObject.SetActive(false);
            petScroll.anchoredPosition = new Vector2(petScroll.anchoredPosition.x, -142f);
        }
        
        // Each handler acts only when its toggle turns on. The matching off event does nothing, so
        // one tab change runs ToggleChangeEvent once.
        Toggles[0].onValueChanged.AddListener(OnToggle0Changed);
        Toggles[1].onValueChanged.AddListener(OnToggle1Changed);
        Toggles[2].onValueChanged.AddListener(OnToggle2Changed);
        Toggles[3].onValueChanged.AddListener(OnToggle3Changed);
        Toggles[4].onValueChanged.AddListener(OnToggle4Changed);
        Camera.main.GetComponent<MainCtr>().ShowPetInPanelGuid();

	}

    private void OnToggle4Changed(bool arg0)
    {
        if(arg0)
        {
            ToggleChangeEvent(4);
        }
    }

    private void OnToggle3Changed(bool arg0)
    {
        if (arg0)
        {
            ToggleChangeEvent(3);
        }
    }

    private void OnToggle2Changed(bool arg0)
    {
        if (arg0)
        {
            ToggleChangeEvent(2);
        }
    }

    private void OnToggle1Changed(bool arg0)
    {
        if (arg0)
        {
            ToggleChangeEvent(1);
        }
    }

    private void OnToggle0Changed(bool arg0)
    {
        if (arg0)
        {
            ToggleChangeEvent(0);
        }
    }

    private void ToggleChangeEvent(int index)
    {
        ScrollPetPanel(index);
        GetComponent<AudioSource>().Play();
        // Assumes exactly five background images. Each fade keeps the image's RGB, changes only
        // alpha over 0.3 s, and ignores time scale.
        for (int i = 0; i < 5; i++)
        {
            Color nowColor = ImgBgs[i].color;
            if (i == index)
            {

                ImgBgs[i].CrossFadeColor(new Color(nowColor.r, nowColor.g, nowColor.b, 1f), 0.3f, true, true);
            }
            else
            {
                ImgBgs[i].CrossFadeColor(new Color(nowColor.r, nowColor.g, nowColor.b, 0f), 0.3f, true, true);
            }
        }
    }

    /// <summary>
    /// Tab n maps to scrollbar value n × 0.25, so tab 3 goes to 0.75. The move is tweened over 0.2
    /// s through PetUpdate. An index outside 0 to 4 starts no tween.
    /// </summary>
    private void ScrollPetPanel(int index)
    {
        float v = scBar.value;
        if (index == 0)
        {
            index = 0;
            // The "move" ID is the same one used by the drag tweens in PetPanelScroll.
            DOVirtual.Float(v, 0f, 0.2f, PetUpdate).SetId("move").OnComplete(MoveEnd);
        }

        else if (index == 1)
        {
            index = 1;
            DOVirtual.Float(v, 0.25f, 0.2f, PetUpdate).SetId("move").OnComplete(MoveEnd);
        }
        else if (index == 2)
        {
            index = 2;
            DOVirtual.Float(v, 0.5f, 0.2f, PetUpdate).SetId("move").OnComplete(MoveEnd);
        }
        else if (index == 3)
        {
            index = 3;
            DOVirtual.Float(v, 0.75f, 0.2f, PetUpdate).SetId("move").OnComplete(MoveEnd);
        }
        else if (index == 4)
        {
            index = 4;
            DOVirtual.Float(v, 1f, 0.2f, PetUpdate).SetId("move").OnComplete(MoveEnd);
        }


    }

    private void MoveEnd()
    {

    }

    private void PetUpdate(float value)
    {
        scBar.value = value;
    }

    /// <summary>
    /// 显示该界面
    /// </summary>
    public void Show()
    {
        // Activates the panel before refreshing, so every column re-reads its ownership flags from
        // DataManager.
        this.gameObject.SetActive(true);
        for (int i = 0; i < petPanelCtr.Length; i++)
        {
            petPanelCtr[i].SetPetColor();
        }
    }
    /// <summary>
    /// 购买成功后 增加宠物
    /// </summary>
    public void AddPet()
    {
        // The first letter of DataManager.buyPetName picks the colour column, so "b1" gives 3. An
        // unknown letter falls back to 0, and an empty name throws.
        int type = 0;

        if(DataManager.buyPetName[0] == 'p')
        {
            type = 0;
        } else if(DataManager.buyPetName[0] == 'r')
        {
            type = 1;
        } else if(DataManager.buyPetName[0] == 'g')
        {
            type = 2;
        } else if(DataManager.buyPetName[0] == 'b')
        {
            type = 3;
        } else if (DataManager.buyPetName[0] == 'y')
        {
            type = 4;
        }
        DataManager.AddPet(DataManager.buyPetName);
        StartCoroutine(SetC(type));
    }

    /// <summary>
    /// Refreshes the column 0.1 s after DataManager.AddPet, not in the same frame.
    /// </summary>
    IEnumerator SetC(int index)
    {
       yield return new WaitForSeconds(0.1f);
        petPanelCtr[index].SetPetColor();
    }
}
