/*
 * Scrolls the level map by turning a transform about its x axis as the player drags vertically,
 * keeping the total rotation between -1120 and 0 degrees. A finger-down stops any running inertia
 * tween. Drags turn the map directly, with a cap per event. A release starts a decaying tween
 * tagged "slow" whose values are applied frame by frame as further rotation. After each move
 * SetMapActive places only the map sections near the current rotation, and ChangeBGElement fades
 * the cloud and background layers. On later launches a saved "lastpos" value is applied once in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using UnityEngine.EventSystems;
public class MapMove : MonoBehaviour
{
    public Transform mapTranform;
    /// <summary>
    /// Lower bound of totalRotation; 0, the start of the map, is the upper bound.
    /// </summary>
    private float maxAngle = -1120f;
    private Vector2 orPos = Vector2.zero;
    /// <summary>
    /// Sum of every rotation delta applied; the bounds checks and section choice depend on it
    /// staying in step with the transform.
    /// </summary>
    private float totalRotation = 0f;
    public Image[] BackGround;
    public Image[] Cloud;
  
    public ParticleSystem parSnowRender;
    [SerializeField]
    private GameObject[] mapElement;
    /// <summary>
    /// Degrees per pixel of vertical drag: on a 1136-pixel-high screen this is 0.12, so a 100-pixel
    /// drag turns 12 degrees.
    /// </summary>
    private float sc = 136.32f /*总像素数*/ / Screen.height;/*当前屏幕分辨率*/
    /// <summary>
    /// One show flag per mapElement entry; SetMapActive writes indices 0 to 6, so mapElement needs
    /// at least seven entries.
    /// </summary>
    private int[] mapValue;
    private int first;
    /// <summary>
    /// realtimeSinceStartup at finger-down, used to time the drag when working out the release
    /// speed.
    /// </summary>
    private float dragTime;//拖拽开始时间
    private float lastPos;
    void Awake()
    {
        // 0 means the map has never been opened, which triggers the first-launch guide in Start.
        first = PlayerPrefs.GetInt("first", 0);
    }
    // Use this for initialization
    void Start()
    {

        var recognizer = GetComponent<DragRecognizer>();
        recognizer.OnGesture += MyDragEventHandler;

        var fingetDownDetector = GetComponent<FingerDownDetector>();
        fingetDownDetector.OnFingerDown += FingerDownEvent;

        mapValue = new int[mapElement.Length];

        if (first == 0)
        {
            Camera.main.GetComponent<MainCtr>().FirstGuid();
            first = 1;
            PlayerPrefs.SetInt("first", first);
        }
        else
        {
            lastPos = PlayerPrefs.GetFloat("lastpos", 0f);
            // A zero-length tween hands lastPos to mapset, which adds it to a totalRotation of 0,
            // restoring the saved rotation if it lies within bounds.
            DOVirtual.Float(0f, lastPos, 0f, mapset);
        }
       
        Camera.main.GetComponent<MainCtr>().canMoveMap = Camera.main.GetComponent<MainCtr>().canMoveMap;
    }
    private void mapset(float num)
    {
        // A delta that would pass 0 or maxAngle is not applied at all, and any "slow" inertia
        // tween is paused.
        if ((totalRotation + num <= 0) && (totalRotation + num >= maxAngle))
        {
            mapTranform.localRotation = Quaternion.Euler(num, 0, 0) * mapTranform.localRotation;
            totalRotation += num;
            DataManager.totalrotation = totalRotation;
            SetMapActive();//地图层激活函数
            ChangeBGElement();
        }
        else
        {
            DOTween.Pause("slow");
        }


    }
    //关卡回到初始化位置
    public void ToZero()
    {
        totalRotation = 0;
        mapTranform.localRotation = new Quaternion(0, 0, 0, mapTranform.localRotation.w);
        // mapset treats each tween value as a delta, so the map turns by the current value on
        // every update across the 1.5 seconds, not by a single -1.
        DOVirtual.Float(0f, -1f, 1.5f, mapset);
    }




    /// <summary>
    /// After 0.02 seconds, deactivates every map section except the first.
    /// </summary>
    IEnumerator HideMap()
    {
        yield return new WaitForSeconds(0.02f);
        for (int i = 0; i < mapElement.Length; i++)
        {
            if (i != 0)
            {
                mapElement[i].SetActive(false);
            }
        }
    }
    private void FingerDownEvent(FingerDownEvent eventData)
    {
        // Touches are ignored while MainCtr has the map locked.
        if (Camera.main.GetComponent<MainCtr>().canMoveMap)
        {
            dragTime = Time.realtimeSinceStartup;
            orPos = eventData.Position;
            DOTween.Pause("slow");
        }

    }

    private void MyDragEventHandler(DragGesture gesture)
    {
        if (Camera.main.GetComponent<MainCtr>().canMoveMap)
        {
            if (gesture.State == GestureRecognitionState.Started)
            {

            }
            else if (gesture.State == GestureRecognitionState.InProgress)
            {
                Vector2 dragPos = gesture.DeltaMove;
                // Each drag event turns the map by the vertical delta times sc, capped at 10
                // degrees either way.
                float a = dragPos.y * sc;/*实际转动角度*/
                float val = 1;
                if (a > 0)
                {
                    val = 1;
                }
                else if (a < 0)
                {
                    val = -1;
                }

                if (Mathf.Abs(a) > 10)
                {
                    a = 10 * val;
                }
                // A move that would leave the bounds is dropped, but the background fade still
                // updates.
                if ((totalRotation + a <= 0) && (totalRotation + a >= maxAngle))
                {
                    mapTranform.localRotation = Quaternion.Euler(a, 0, 0) * mapTranform.localRotation;
                    totalRotation += a;
                    SetMapActive();//地图层激活函数

                }
                ChangeBGElement();


            }
            else if (gesture.State == GestureRecognitionState.Ended)
            {
                float dragTimer = Time.realtimeSinceStartup - dragTime;
                // The release speed is the whole drag since finger-down scaled by 0.02 per second
                // of drag; for example 200 pixels in 0.5 seconds gives 200 × 0.04 = 8.
                Vector2 dragPos = (gesture.Position - orPos) * (0.02f / dragTimer);


                float a = dragPos.y * sc;/*实际转动角度*/
                float val = 1;
                if (a > 0)
                {
                    val = 1;
                }
                else if (a < 0)
                {
                    val = -1;
                }

                // Magnitudes above 10 and below 20 become 10, and 20 or more become 20; 10 or less
                // keep their value.
                if (Mathf.Abs(a) > 10 && Mathf.Abs(a) < 20)
                {
                    a = 10 * val;
                }
                else if (Mathf.Abs(a) >= 20)
                {
                    a = 20 * val;
                }

                // The starting speed decays to 0 over one second, with each value applied as a
                // further delta by mapstopupdate; finger-down pauses it through the "slow" id.
                DOVirtual.Float(a, 0f, 1f, mapstopupdate).SetId("slow");
                orPos = Vector2.zero;
            }
        }

    }

    /// <summary>
    /// Chooses which of seven sections to place by rotation band. Most bands show two neighbouring
    /// sections, and the narrow bands from -225 to -245 and from -406 to -423 show one. Example:
    /// -300 falls in the -245 to -406 band, so sections 1 and 2 are shown.
    /// </summary>
    private void SetMapActive()
    {
        if (totalRotation >= -35)
        {
            mapValue[0] = 1;
            mapValue[1] = 0;
            mapValue[2] = 0;
            mapValue[3] = 0;
            mapValue[4] = 0;
            mapValue[5] = 0;
            mapValue[6] = 0;

        }
        else if (totalRotation >= -225 && totalRotation < -35)
        {
            mapValue[0] = 1;
            mapValue[1] = 1;
            mapValue[2] = 0;
            mapValue[3] = 0;
            mapValue[4] = 0;
            mapValue[5] = 0;
            mapValue[6] = 0;
        }
        else if (totalRotation < -225 && totalRotation >= -245)
        {
            mapValue[0] = 0;
            mapValue[1] = 1;
            mapValue[2] = 0;
            mapValue[3] = 0;
            mapValue[4] = 0;
            mapValue[5] = 0;
            mapValue[6] = 0;
        }
        else if (totalRotation < -245 && totalRotation >= -406)
        {
            mapValue[0] = 0;
            mapValue[1] = 1;
            mapValue[2] = 1;
            mapValue[3] = 0;
            mapValue[4] = 0;
            mapValue[5] = 0;
            mapValue[6] = 0;
        }
        else if (totalRotation < -406 && totalRotation >= -423)
        {
            mapValue[0] = 0;
            mapValue[1] = 0;
            mapValue[2] = 1;
            mapValue[3] = 0;
            mapValue[4] = 0;
            mapValue[5] = 0;
            mapValue[6] = 0;
        }
        else if (totalRotation < -423 && totalRotation >= -605)
        {
            mapValue[0] = 0;
            mapValue[1] = 0;
            mapValue[2] = 1;
            mapValue[3] = 1;
            mapValue[4] = 0;
            mapValue[5] = 0;
            mapValue[6] = 0;
        }
        else if (totalRotation < -605 && totalRotation >= -783)
        {
            mapValue[0] = 0;
            mapValue[1] = 0;
            mapValue[2] = 0;
            mapValue[3] = 1;
            mapValue[4] = 1;
            mapValue[5] = 0;
            mapValue[6] = 0;
        }
        else if (totalRotation < -783 && totalRotation >= -987)
        {
            mapValue[0] = 0;
            mapValue[1] = 0;
            mapValue[2] = 0;
            mapValue[3] = 0;
            mapValue[4] = 1;
            mapValue[5] = 1;
            mapValue[6] = 0;
        }
        else if (totalRotation < -987)
        {
            mapValue[0] = 0;
            mapValue[1] = 0;
            mapValue[2] = 0;
            mapValue[3] = 0;
            mapValue[4] = 0;
            mapValue[5] = 1;
            mapValue[6] = 1;
        }
        ShowOrHideMap(mapValue);
    }

    private void ShowOrHideMap(int[] a)
    {
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i] == 1)
            {
                // Sections are shown or hidden by moving them, to the origin or 1000 units left,
                // and stay active either way.
                mapElement[i].transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                mapElement[i].transform.localPosition = new Vector3(-1000, 0, 0);
            }
        }

    }


    /// <summary>
    /// Returns 0 while the rotation is above -200, and 1 from there down.
    /// </summary>
    private int GetMapIndex()
    {
        int index = 0;
        if (totalRotation > -200)
        {
            index = 0;
        }
        else
        {
            index = 1;
        }
        return index;
    }

    /// <summary>
    /// The same bounds rule as mapset, applied to each inertia value.
    /// </summary>
    private void mapstopupdate(float num)
    {
        if ((totalRotation + num <= 0) && (totalRotation + num >= maxAngle))
        {
            mapTranform.localRotation = Quaternion.Euler(num, 0, 0) * mapTranform.localRotation;
            totalRotation += num;
            DataManager.totalrotation = totalRotation;
            SetMapActive();//地图层激活函数
            ChangeBGElement();
        }
        else
        {
            DOTween.Pause("slow");
        }
    }
    private void ChangeBGElement()
    {
        
        float changebg2 = 0;

        float changebg3 =0;
        float cloudNum = 0;
        // The fades depend only on distance from the start. Clouds fade out and BackGround[1]
        // fades in between 60 and 210 degrees; BackGround[1] holds until 550 and then cross-fades
        // to BackGround[2] by 700. Example: at 135 both values are (135 - 60) / 150 = 0.5.
        float tempchangebg = Mathf.Abs(totalRotation);
        if (tempchangebg < 60)
        {
            changebg2 = 0;
            cloudNum = 1;
            changebg3 = 0;

        }
        else if (tempchangebg >= 60 && tempchangebg < 210)
        {
            changebg2 = (tempchangebg - 60) / 150;
            cloudNum = 1 - (tempchangebg - 60) / 150;
            changebg3 = 0;
        }
        else if (tempchangebg >= 210 && tempchangebg < 550)
        {
            changebg2 = 1;
            cloudNum = 0;
            changebg3 = 0;
        }
        else if (tempchangebg >= 550 && tempchangebg < 700)
        {
            changebg2 = 1 - (tempchangebg - 550) / 150;
            changebg3 = (tempchangebg - 550) / 150;
            cloudNum = 0;
        }
        else if (tempchangebg >= 700)
        {
            cloudNum = 0;
            changebg2 = 0;
            changebg3 = 1;
        }
       
        for (int i = 0; i < Cloud.Length; i++)
        {
             
            Cloud[i].color = new Color(Cloud[i].color.r, Cloud[i].color.g, Cloud[i].color.b, cloudNum);
        }
       
            BackGround[1].color = new Color(BackGround[1].color.r, BackGround[1].color.g, BackGround[1].color.b, changebg2);
            // Snow particles use half of BackGround[1]'s alpha, so they fade in and out with that
            // layer.
            parSnowRender.startColor = new Color(1f, 1f, 1f, 0.5f * changebg2);
        BackGround[2].color = new Color(BackGround[2].color.r, BackGround[2].color.g, BackGround[2].color.b, changebg3);
    }
}
