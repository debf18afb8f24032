/*
 * Snaps a horizontal drag on the pet pages to one of five scrollbar stops: 0, 0.25, 0.5, 0.75 and
 * 1. Begin-drag records the pointer, pauses every DOTween tween and works out the current page
 * from the scrollbar. End-drag turns the horizontal travel into a direction and tweens one page
 * over. When that tween finishes, the matching bottom toggle switches on.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;

public class PetPanelScroll : MonoBehaviour,IEndDragHandler,IBeginDragHandler {

    public Scrollbar scBar;
    public Toggle[] buttomToggle;

    /// <summary>
    /// 当前页码
    /// </summary>
    int index = 0;
    /// <summary>
    /// 钩选的方向
    /// </summary>
    int dir = 0;
    /// <summary>
    /// 按下的位置
    /// </summary>
    Vector2 pos0 = Vector2.zero;
    /// <summary>
    /// 松开的位置
    /// </summary>
    Vector2 pos1 = Vector2.zero;

    /// <summary>
    ///滑动位置 
    /// </summary>
    float[] p = new float[] { 0f, 0.25f, 0.5f, 0.75f, 1f };

	// Use this for initialization
	void Start () {
       
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnBeginDrag(PointerEventData eventData)
    {

        dir = 0;
        pos0 = eventData.position;

        float value = scBar.value;
        // The thresholds sit halfway between stops, so a value of 0.3 falls in 0.125 to 0.375 and
        // gives page 1.
        if (value < 0.125f)
        {
            index = 0;
        }
        else if (value >= 0.125f && value < 0.375f)
        {
            index = 1;
        }
        else if (value >= 0.375f && value < 0.625f)
        {
            index = 2;
        }
        else if (value >= 0.375f && value < 0.875f)
        {
            index = 3;
        }
        else if (value >= 0.875f)
        {
            index = 4;
        }
        // Pausing all tweens stops any running page tween from moving the scrollbar during the
        // drag.
        DOTween.PauseAll();
    }

    public void OnEndDrag(PointerEventData eventData)
    {

        pos1 = eventData.position;
        float dx = pos1.x - pos0.x;
        // Travel within ±10 px leaves dir at 0, so the tween returns to the current stop.
        if (dx > 10f)
        {
            dir = 1;
        }
        else if (dx < -10f)
        {
            dir = -1;
        }
        DragMoveTest();
    }
    public void DragMoveTest()
    {
        // Dragging right (dir 1) goes back one page and dragging left goes forward, so page 2 with
        // dir -1 becomes 3. The result is clamped to 0 through 4.
        index = index - dir;

        if (index < 0)
        {
            index = 0;
        }
        else if (index > p.Length - 1)
        {
            index = p.Length - 1;
        }
        float value = scBar.value;
        DOVirtual.Float(value, p[index], 0.3f, RedUpdate).SetId("move").OnComplete(MoveEnd);
    }



    /// <summary>
    /// Snaps to the nearest stop by value alone, ignoring drag direction. Each branch tweens over
    /// 0.2 s.
    /// </summary>
    public void DragMove()
    {
        float value = scBar.value;
        
        if (value < 0.125f)
        {
            index = 0;
            DOVirtual.Float(value, 0f, 0.2f, PurPleUpdate).SetId("move").OnComplete(MoveEnd);
        }
        else if (value >= 0.125f && value < 0.375f)
        {
            index = 1;
            DOVirtual.Float(value, 0.25f, 0.2f, RedUpdate).SetId("move").OnComplete(MoveEnd);
        }
        else if (value >= 0.375f && value < 0.625f)
        {
            index = 2;
            DOVirtual.Float(value, 0.5f, 0.2f, RedUpdate).SetId("move").OnComplete(MoveEnd);
        }
        else if (value >= 0.375f && value < 0.875f)
        {
            index = 3;
            DOVirtual.Float(value, 0.75f, 0.2f, RedUpdate).SetId("move").OnComplete(MoveEnd);
        }
        else if (value >= 0.875f)
        {
            index = 4;
            DOVirtual.Float(value, 1f, 0.2f, RedUpdate).SetId("move").OnComplete(MoveEnd);
        }
    }

    void MoveEnd()
    {
        // Switching the bottom toggle on keeps the tabs in step with the page the tween reached.
        buttomToggle[index].isOn = true;
    }

    void RedUpdate(float value)
    {
        scBar.value = value;
    }

    void PurPleUpdate(float value)
    {
        scBar.value = value;
    }
}
