/*
 * Keeps the level score and draws it as a fill bar with three star markers. SetPoint must be
 * called first, since it stores the three star thresholds and sets the bar's scale that AddPoints
 * and GetStarNum rely on. AddPoints animates both bar and label toward the new total, and
 * SaveLevelStarNum stores stars and score under keys made from the level number.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PointManager : MonoBehaviour
{
    [SerializeField]
    private float maxStarLength;
    public GameObject[] star;
    private int[] starPoints;
    private int points;
    public int Points
    {
        get { return points; }
        set { points = value; }
    }
    [SerializeField]
    private Text labPoints;
    [SerializeField]
    private Image sliderPoints;
    /// <summary>
    /// Score that fills the bar completely; SetPoint replaces it.
    /// </summary>
    private int maxPoint = 10000;

    void Start()
    {
        transform.FindChild("Level").GetComponent<Text>().text = "关卡 " + DataManager.level;
    }

    public void SetPoint(int[] p)
    {
        starPoints = p;
        // The top threshold lands at the fraction maxStarLength/450 of the bar. With maxStarLength
        // 300 and p[2] 3000, maxPoint is 3000 / (300/450) = 4500.
        maxPoint = (int)(p[2] / (maxStarLength / 450));

        float pos = star[2].GetComponent<RectTransform>().anchoredPosition.x;
        float y = star[2].GetComponent<RectTransform>().anchoredPosition.y;

        // The top star stays where it is and the lower stars shift left in proportion to their
        // threshold. With maxStarLength 300, p[1] 1500 and p[2] 3000, star[1] moves 0.5 * 300 =
        // 150 units left of star[2].
        float bscPos = pos - (1 - (float)p[1] / (float)p[2]) * maxStarLength;
        float lowPos = pos - (1 - (float)p[0] / (float)p[2]) * maxStarLength;
        star[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(bscPos, y);
        star[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(lowPos, y);
    }

    /// <summary>
    /// Assumes ascending thresholds: 3 at p[2] or more, 2 from p[1], 1 from p[0], and 0 below p[0].
    /// </summary>
    public int GetStarNum()
    {
        int starNum = 0;
        if (points >= starPoints[2])
        {
            starNum = 3;
        }
        else if (points < starPoints[2] && points >= starPoints[1])
        {
            starNum = 2;
        }
        else if (points < starPoints[1] && points >= starPoints[0])
        {
            starNum = 1;
        }

        return starNum;
    }

    public void SaveLevelStarNum()
    {
        PlayerPrefs.SetInt("levelstar" + DataManager.level, GetStarNum());
        PlayerPrefs.SetInt("levelpoints" + DataManager.level, points);

    }

    public void AddPoints(int num)
    {
        points += num;
        float start;
        float end;

        // Both ends are divided by maxPoint. With maxPoint 4500, going from 900 to 1350 moves the
        // bar from 0.2 to 0.3 over half a second.
        start = ((float)points - num) / maxPoint;
        end = (float)points / maxPoint;
        DOVirtual.Float(start, end, 0.5f, PointsSliderUpdate);
        DOVirtual.Float(points - num, points, 0.5f, PointsTextUpdate);
        // Each star is lit or dimmed against the new total, so this loop also correctly handles
        // scores that pass several thresholds at once.
        for (int i = 0; i < starPoints.Length; i++)
        {
            if (points >= starPoints[i])
            {
                star[i].GetComponent<Image>().color = new Color(1, 1, 1, 1);
                star[i].transform.FindChild("StarTop").gameObject.SetActive(true);
            }
            else
            {
                star[i].GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f, 1f);
                star[i].transform.FindChild("StarTop").gameObject.SetActive(false);
            }
        }


    }

    void PointsTextUpdate(float value)
    {
        labPoints.text = "分数:" + ((int)value).ToString();
    }

    void PointsSliderUpdate(float value)
    {
        sliderPoints.fillAmount = value;
    }

    /// <summary>
    /// Sets score, label, bar and stars straight to their empty state without tweening.
    /// </summary>
    public void Reset()
    {
        points = 0;
        labPoints.text = "分数:" + points.ToString();
        sliderPoints.fillAmount = (float)(points / maxPoint);

        for (int i = 0; i < star.Length; i++)
        {
            star[i].GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f, 1f);
            star[i].transform.FindChild("StarTop").gameObject.SetActive(false);
        }
    }
}
