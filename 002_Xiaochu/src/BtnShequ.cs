/*
 * Wires the attached Button so that each click opens the KTPlay view through KTPlay.Show.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BtnShequ : MonoBehaviour
{

    public BtnShequ()
    {

    }

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(BtnShequClick);
    }

    void BtnShequClick()
    {
        KTPlay.Show();
    }
}
