/*
 * On start, applies the configured sorting layer and order to this object's Renderer and, if
 * setChildren is set, to child Renderers.
 */
using UnityEngine;



public class SetLayer : MonoBehaviour
{

    public string LayerName;
    public int order=0;
    public bool setOwen = true;
    public bool setChildren = true;

    // Use this for initialization
    void Start()
    {
        if(setOwen)
        {
            Renderer ren = GetComponent<Renderer>();
            if(ren != null)
            {
                ren.sortingLayerName = LayerName;
                ren.sortingOrder = order;
            }
        }
        if (setChildren)
        {
            // Unity's GetComponentsInChildren also returns the object's own Renderer, so this
            // branch sets it even when setOwen is false.
            Renderer[] rens = GetComponentsInChildren<Renderer>();

            for (int i = 0; i < rens.Length; i++)
            {
                rens[i].sortingLayerName = LayerName;
                rens[i].sortingOrder = order;
            }
        }
        
        
    }

    // Update is called once per frame
    void Update()
    {
       
            
    }
}
