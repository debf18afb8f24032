using UnityEngine;

public class HeroEye : MonoBehaviour
{
    public Animator anim;
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    //隐藏被点中状态
    public void ToNormal()
    {
        // Back to the idle look after a tap.
        anim.SetTrigger("normal");
    }
    //产生被点中状态
    void ToHit()
    {
        // Plays the tapped look.
        anim.SetTrigger("ishit");
    }

}
