/*
 * Builds a section of the level map. Each child transform marks a slot, and Start replaces every
 * slot with a prefab instance: an unlocked level button with stars when the slot's level is at
 * most the saved maxlevel, or a locked button otherwise. A slot's level number is its position
 * plus from. ResetMaxLevel revisits the same slots after maxlevel changes. It rebuilds the new
 * maximum level and the one below it, and only rereads the stars of other slots that carry
 * SetStar.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateStar : MonoBehaviour {
    
    /// <summary>
    /// Holds the slot transforms. Each entry is replaced by its spawned instance, so later calls
    /// act on the live buttons.
    /// </summary>
    private Transform[] starTran;
    /// <summary>
    /// Offset added to a slot index to get its level number.
    /// </summary>
    public int from;

	// Use this for initialization
    void Start()
    {
        int maxindex = PlayerPrefs.GetInt("maxlevel", 1);
        // GetComponentsInChildren includes this object's own Transform at index 0, which is why
        // every loop skips i == 0.
        starTran = GetComponentsInChildren<Transform>();
        for (int i = 0; i < starTran.Length; i++)
        {
            if (i != 0)
            {
                // Example: with from = 10 and a saved maxlevel of 12, slots 1 and 2 (levels 11 and
                // 12) get playable buttons and slot 3 (level 13) gets a locked one.
                if (i + from <= maxindex)
                {
                    
                    GameObject go = Instantiate(Resources.Load("Prefabs/Model/BtnLevel")) as GameObject;
                    go.name = "star" + (i + from).ToString();
                    Button tempBtn=go.GetComponentInChildren<Button>();
                    // The inner Button's object takes the bare level number as its name, and its
                    // Text shows the same string.
                    tempBtn.gameObject.name = (i + from).ToString();
                    tempBtn.gameObject.GetComponent<Text>().text = tempBtn.gameObject.name;
                    SetStar(go.transform, i + from);
                    // Parenting happens first. The new instance then copies the placeholder's
                    // world position, rotation and scale before the placeholder is destroyed.
                    go.transform.parent = transform;
                    go.transform.position = starTran[i].position;
                    go.transform.rotation = starTran[i].rotation;
                    go.transform.localScale = starTran[i].localScale;
                    Destroy(starTran[i].gameObject);
                    starTran[i] = go.transform;
                    // Only the highest unlocked level keeps its BtnLight child visible.
                    if (maxindex != i + from)
                        starTran[i].FindChild("BtnLight").gameObject.SetActive(false);
                }
                else
                {
                    GameObject go = Instantiate(Resources.Load("Prefabs/Model/BtnLevelLock")) as GameObject;
                    go.name = "star" + (i + from).ToString();
                    go.transform.parent = transform;
                    go.transform.position = starTran[i].position;
                    go.transform.rotation = starTran[i].rotation;
                    go.transform.localScale = starTran[i].localScale;
                    Destroy(starTran[i].gameObject);
                    starTran[i] = go.transform;
                }
            }
        }
	}

    /// <summary>
    /// Does nothing until Start has filled starTran. The maxlevel slot is rebuilt as an unlocked
    /// button with BtnLight on, even if it was already unlocked.
    /// </summary>
    public void ResetMaxLevel()
    {
        int maxindex = PlayerPrefs.GetInt("maxlevel", 1);
        if (starTran != null)
        {
            for (int i = 0; i < starTran.Length; i++)
            {
                if (i != 0)
                {
                    if (i + from == maxindex)
                    {
                        
                        GameObject go = Instantiate(Resources.Load("Prefabs/Model/BtnLevel")) as GameObject;
                        go.name = "star" + (i + from).ToString();
                        Button tempBtn = go.GetComponentInChildren<Button>();
                        tempBtn.gameObject.name = (i + from).ToString();
                        tempBtn.gameObject.GetComponent<Text>().text = tempBtn.gameObject.name;
                        SetStar(go.transform, i + from);
                        go.transform.parent = transform;
                        go.transform.position = starTran[i].position;
                        go.transform.rotation = starTran[i].rotation;
                        go.transform.localScale = starTran[i].localScale;
                        Destroy(starTran[i].gameObject);
                        starTran[i] = go.transform;
                    }
                    else if (i + from > 0 && i + from == maxindex - 1)
                    {
                        
                        // The level just below maxlevel is also rebuilt as an unlocked button,
                        // with BtnLight switched off.
                        GameObject go = Instantiate(Resources.Load("Prefabs/Model/BtnLevel")) as GameObject;
                        go.name = "star" + (i + from).ToString();
                        Button tempBtn = go.GetComponentInChildren<Button>();
                        tempBtn.gameObject.name = (i + from).ToString();
                        tempBtn.gameObject.GetComponent<Text>().text = tempBtn.gameObject.name;
                        SetStar(go.transform, i + from);
                        go.transform.parent = transform;
                        go.transform.position = starTran[i].position;
                        go.transform.rotation = starTran[i].rotation;
                        go.transform.localScale = starTran[i].localScale;
                        Destroy(starTran[i].gameObject);
                        starTran[i] = go.transform;
                        starTran[i].FindChild("BtnLight").gameObject.SetActive(false);
                    }
                    else if (null != starTran[i].GetComponent<SetStar>())
                    {
                        // Slots without a SetStar component are left untouched. Other slots only
                        // get their star display reread.
                        SetStar(starTran[i], i + from);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads PlayerPrefs key levelstar plus the level number (default 0) and activates that many of
    /// star1 to star3. Example: 2 shows star1 and star2. Values outside 0 to 3 change nothing, and
    /// tran must carry a SetStar component.
    /// </summary>
    private void SetStar(Transform tran, int index)
    {
        int starnum = PlayerPrefs.GetInt("levelstar" + index.ToString(), 0);
        SetStar getstar = tran.GetComponent<SetStar>();
        if (starnum == 0)
        {
            getstar.star1.SetActive(false);
            getstar.star2.SetActive(false);
            getstar.star3.SetActive(false);
        }
        else if (starnum == 1)
        {
            getstar.star1.SetActive(true);
            getstar.star2.SetActive(false);
            getstar.star3.SetActive(false);
        }
        else if (starnum == 2)
        {
            getstar.star1.SetActive(true);
            getstar.star2.SetActive(true);
            getstar.star3.SetActive(false);
        }
        else if (starnum == 3)
        {
            getstar.star1.SetActive(true);
            getstar.star2.SetActive(true);
            getstar.star3.SetActive(true);
        }
    }
}
