using UnityEngine;

/// <summary>
/// This simple script shifts the textures by changing the offset of the rendering in the X and Y axis
/// </summary>
[System.Serializable]
public class WaterMovement : MonoBehaviour {
    public float hSpeed = 0.7f; 	//Speed of the texture shift along the horizontal axis
    public float vSpeed = 0.7f;	    //Speed of the texture shift along the vertical axis
    public float alpha = 0.5f;  	//transparency index, 1 is opaque, O is transparent
    public float waveScale = 3;     //the amount of tiling

    public void Update() {
        float t = Time.time;	//Create a float with the current point in time
        // PingPong keeps t*speed in 0..100 and reverses it there, so the offset runs 0..15 and
        // back. At hSpeed 0.7 it turns after about 143 s.
        float off = Mathf.PingPong(t * this.hSpeed, 100f) * 0.15f;
        float off2 = Mathf.PingPong(t * this.vSpeed, 100f) * 0.15f;
        //Shift the texture with the time* speed variables
        var offset = new Vector2(off, off2);
        this.GetComponent<Renderer>().material.mainTextureOffset = offset; 

        float newAlpha;
        Color color = this.gameObject.GetComponent<Renderer>().material.color;
        float targetAlpha = alpha;
        // Only alpha is replaced. The material's RGB stays as it was.
        color.a = (newAlpha = targetAlpha);
        Color newColor;
        this.gameObject.GetComponent<Renderer>().material.color = (newColor = color);       //Change the alpha by setting the RGBA color     
        // Both axes use the same value, so tiles stay square.
        Vector2 tiling = new Vector2(waveScale, waveScale);
        this.gameObject.GetComponent<Renderer>().material.mainTextureScale = tiling;
    }
}
