/*
 * On wake, scales this RectTransform by screen height/width over 1.775.
 */
using UnityEngine;

public class SelectPetStrech : MonoBehaviour {


    void Awake()
    {
        float sy = (float)Screen.height / Screen.width / 1.775f;
        GetComponent<RectTransform>().localScale = new Vector3(sy, sy, 1);
    }

}
