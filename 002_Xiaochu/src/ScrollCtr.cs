/*
 * Snaps one colour's vertical pet list to fixed positions and locks the list when the player owns
 * no pet of that colour. Start first reads the colour index from the GameObject name and the saved
 * slot from PlayerPrefs. SetLock then counts the owned pets. SetLock, CenterToItem and
 * BtnPlayClickReset all depend on the index, petNum and lastIndex set there. Snaps run as short
 * DOTween tweens that write the position through PUpdate.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class ScrollCtr : MonoBehaviour, IEndDragHandler
{
    ScrollRect scroll;
    //滚位位置
    float[] sPos = new float[] { 1.0f, 0.6681346f, 0.3445582f, 0.017f, 0 };
    PlaySound playSound;

    int index;
    bool nopet=true;
    string[] myPet;
    int petNum;

    int lastIndex=-1;//上一次所在精灵图片位置

    // Use this for initialization
    void Start()
    {
        scroll = GetComponent<ScrollRect>();
        playSound = transform.parent.GetComponent<PlaySound>();
        GetComponent<PetSelect>().Sort();

        CheckLastScrollPosition();
        SetLock();
    }
    public void SetLock()
    {
        // index runs from 1 to 5, so index-1 selects DataManager's pet category 0 to 4.
        myPet = DataManager.GetPet(index - 1);
        petNum = 0;
        for (var i = 0; i < myPet.Length; i++)
        {
            if (myPet[i] != "0")
            {
                petNum++;
                nopet = false;
                DataManager.havePet[index-1] = true;
            }
        }
        //没有宠物
        if (nopet)
        {
            transform.FindChild("Lock").gameObject.SetActive(true);
            transform.FindChild("Content").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("Content").gameObject.SetActive(true);
            transform.FindChild("Lock").gameObject.SetActive(false);
        }
        if (null != scroll)
        {
            scroll.verticalNormalizedPosition = 1;
        }
    }
    public void CheckLastScrollPosition()
    {
        // Element 0 of the split is "pet", and elements 1 to 5 hold each colour's saved slot, so
        // index is used directly.
        string[] value = PlayerPrefs.GetString("petsave", "pet-no-no-no-no-no").Split('-');
        if ("Purple" == this.name)
        {
            index = 1;
        }
        else if ("Red" == this.name)
        {
            index = 2;
        }
        else if ("Green" == this.name)
        {
            index = 3;
        }
        else if ("Blue" == this.name)
        {
            index = 4;
        }
        else if ("Yellow" == this.name)
        {
            index = 5;
        }
        if (value[index] != "no")
        {
            lastIndex = int.Parse(value[index]);
        }
    }

    public void CenterToItem(RectTransform obj)
    {
        // The first sPos strictly closer than the current position's own value wins. For example,
        // at 0.5, slot 2 (distance 0.155) beats slot 1 (distance 0.168).
        float offSpace = scroll.verticalNormalizedPosition;
        float mindisOffsizeX = offSpace;

        int num = 0;
        for (int i = 0; i < sPos.Length; i++)
        {
            float offX = scroll.verticalNormalizedPosition - sPos[i];
            offX = Mathf.Abs(offX);

            if (offX < mindisOffsizeX)
            {
                mindisOffsizeX = offX;
                num = i;

            }
            if (offSpace <= 0)
            {
                num = sPos.Length - 1;
            }
        }
        // Clamping to petNum-1 keeps the snap off empty slots. With 2 pets, the 0.5 example lands
        // on slot 1.
        if (num > petNum - 1)
        {
            num = petNum - 1;
        }
        if (!nopet)
        {
            DOVirtual.Float(scroll.verticalNormalizedPosition, sPos[num], 0.1f, PUpdate).SetId("pu").OnComplete(ScrollEnd);
        }
    }
    public void BtnPlayClickReset()
    {

        if (!nopet)
        {
            if (lastIndex >= 0)
            {
                DOVirtual.Float(scroll.verticalNormalizedPosition, sPos[lastIndex], 0.05f, PUpdate).SetId("pu").OnComplete(ScrollEnd);
                return;
            }
            DOVirtual.Float(scroll.verticalNormalizedPosition, sPos[0], 0.05f, PUpdate).SetId("pu").OnComplete(ScrollEnd);
        }
        
    }
    void ScrollEnd()
    {
        //暂未动作
    }
    void PUpdate(float value)
    {
        scroll.verticalNormalizedPosition = value;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (null != playSound)
        {
            playSound.Play();
        }
        
        CenterToItem(GetComponent<RectTransform>());
    }
}
