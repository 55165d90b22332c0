/*
 * Scrolls this object's material texture upward every frame to animate an arrow, and shares the
 * first instance that wakes through GetInstance.
 */
using UnityEngine;

public class ArrowControl : MonoBehaviour {

    public Material arrow;
    public float offsetSpeed;
    public Vector2 materialOffset;
    
    //==
    
    private static ArrowControl instance = null;
    
    //==
    
    private bool moveMaterial;

	// Use this for initialization
	void Awake ()
    {
	    // Only the first ArrowControl to wake is kept as the shared instance; later ones still
	    // animate but GetInstance never returns them.
	    if(instance == null)
        {
            instance = this;
        }

        this.moveMaterial = true;
        this.materialOffset = Vector2.zero;
        renderer.material.mainTextureOffset = this.materialOffset;
	}
	
	// Update is called once per frame
	void Update () 
    {
	    if(this.moveMaterial)
        {
            this.materialOffset.y += this.offsetSpeed;

            // Wraps to exactly zero rather than subtracting one, so with offsetSpeed 0.3 the
            // offset runs 0.3, 0.6, 0.9, then back to 0.
            if(this.materialOffset.y >= 1.0f)
            {
                this.materialOffset.y = 0.0f;
            }

            renderer.material.mainTextureOffset = this.materialOffset;
        }
	}

    //==

    public static ArrowControl GetInstance()
    {
        return instance;
    }
}
