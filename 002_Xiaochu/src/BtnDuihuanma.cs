/*
 * Registers a click listener on the attached Button. The handler's body is empty, so a click does
 * nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnDuihuanma : MonoBehaviour
{
    public BtnDuihuanma()
    {

    }

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(BtnDuihuanmaClick);
    }

    void BtnDuihuanmaClick()
    {
    }
}
