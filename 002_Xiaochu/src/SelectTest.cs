/*
 * The level select screen. On start it fills five input fields with pet counts saved in
 * PlayerPrefs under p, r, g, b and y. It also spawns 59 copies of the Button prefab under panel,
 * named and labelled 2 to 60. GetPetType parses the fields, saves them back and returns them in
 * that same order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectTest : MonoBehaviour
{

    public GameObject Button;
    public InputField[] petType;
    public RectTransform panel;
    void Start()
    {
        petType[0].text = PlayerPrefs.GetInt("p", 0).ToString();
        petType[1].text =PlayerPrefs.GetInt("r", 0).ToString();
        petType[2].text = PlayerPrefs.GetInt("g", 0).ToString();
        petType[3].text =PlayerPrefs.GetInt("b", 0).ToString();
        petType[4].text =PlayerPrefs.GetInt("y", 0).ToString();
       


        // i runs from 0 to 58, giving levels 2 to 60; BtnTestClcik reads the button's name as its
        // level.
        for (int i = 0;i<59; i++)
        {
            GameObject go = (GameObject)Instantiate(Button);
            go.GetComponent<RectTransform>().SetParent(panel);
            go.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            go.transform.FindChild("Text").GetComponent<Text>().text = (i + 2).ToString();

            go.name =(i + 2).ToString();

        }
    }

    public int[] GetPetType() {

        int[] t = new int[5];
        for (int i = 0; i < t.Length; i++)
        {
            // int.Parse throws on text that isn't an integer, so on bad input nothing is saved.
            t[i] = int.Parse(this.petType[i].text);
        }


        PlayerPrefs.SetInt("p", t[0]);
        PlayerPrefs.SetInt("r", t[1]);
        PlayerPrefs.SetInt("g", t[2]);
        PlayerPrefs.SetInt("b", t[3]);
        PlayerPrefs.SetInt("y", t[4]);
     

        return t;

    }




}
