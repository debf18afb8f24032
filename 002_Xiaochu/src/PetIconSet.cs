/*
 * Holds one selectable pet icon's slot number and ownership flag ("1" owned, "0" not owned). It
 * tints its own image and its child Icon image to match that flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetIconSet : MonoBehaviour {

    public int index;

    public string isHave = "0";


    /// <summary>
    /// Assigns both sprites first. A flag of "0" then paints them black and "1" paints them white;
    /// any other flag keeps the existing tint.
    /// </summary>
    public void SetSprite(Sprite sp1,Sprite sp2)
    {
        GetComponent<Image>().sprite = sp1;
        this.transform.FindChild("Icon").GetComponent<Image>().sprite = sp2;
        if (isHave == "0")
        {
            GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
            this.transform.FindChild("Icon").GetComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        } else if(isHave == "1")
        {
            GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            this.transform.FindChild("Icon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Only ever brightens the icon. It does nothing unless isHave is already "1".
    /// </summary>
    public void Show()
    {
        if(isHave == "1")
        {
            GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            this.transform.FindChild("Icon").GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        }
    }
  
}
