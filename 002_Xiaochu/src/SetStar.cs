/*
 * Exposes three public star GameObject fields and defines no behaviour.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SetStar : MonoBehaviour {
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

 
}
