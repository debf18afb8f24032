using UnityEngine;

public class MinGold : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Deactivates only; the object can be shown again later.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
