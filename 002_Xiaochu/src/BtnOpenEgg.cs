/*
 * Controls an egg button's Animator and shadow object. ReEgg sends the idle trigger and clears
 * isOpen, and the shadow methods toggle the shadow. PlaySound passes an index to the
 * PlaySoundArray on the same object.
 */
using UnityEngine;
using DG.Tweening;

public class BtnOpenEgg : MonoBehaviour
{
    Animator anim;
    public GameObject shadow;
    [HideInInspector]
    public bool isOpen = false;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void PlaySound(int index)
    {
        GetComponent<PlaySoundArray>().Play(index);
    }

    public void ReEgg()
    {
        // The idle trigger is sent only while the animator is active and enabled, but isOpen is
        // cleared in both cases.
        if (anim.isActiveAndEnabled)
        {
            anim.SetTrigger("idle");
        }
        isOpen = false;
    }

    void HideShadow()
    {
        shadow.SetActive(false);
    }

    public void ShowShadow()
    {
        shadow.SetActive(true);
    }

}
