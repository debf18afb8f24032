/*
 * A level button: on click it stores its GameObject name as the level and the pet counts from its
 * parent's SelectTest in DataManager. It then fills DataManager's static map fields from that
 * level's data and loads the game scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BtnTestClcik : MonoBehaviour
{
    void Start()
    {
        Button btn = GetComponent<Button>();

        btn.onClick.AddListener(PlayClick); 
    }  

    private void PlayClick()
    {
        // SelectTest names each button with its level number, from 2 to 60.
        DataManager.level = gameObject.name;

        // GetPetType also saves the counts to PlayerPrefs, and it throws if a field doesn't hold
        // an integer.
        DataManager.pet = transform.parent.GetComponent<SelectTest>().GetPetType();

        GetMapData data = new GetMapData(DataManager.level);

        DataManager.GetTitleArray = data.GetTitleArray();

        DataManager.GetVTitleArray = data.GetVTitleArray();

        DataManager.GetHTitleArray = data.GetHTitleArray();

        DataManager.GetTitleSkill = data.GetTitleSkill();
        DataManager.GetTitleTop = data.GetTitleTop();

        DataManager.GetGameSetting = data.GetGameSetting();
        DataManager.GetStarAndAttri = data.GetStarAndAttri();

        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        yield return Application.LoadLevelAsync("game");
    }
}
