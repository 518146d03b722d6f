using UnityEngine;


/// <summary>
/// Tints every child UITexture with one colour.
/// </summary>
public class RadialSpin : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        // Children are gathered once in Awake, so rays added later are not tinted.
        rays = gameObject.GetComponentsInChildren<UITexture>();
    }

    // Use this for initialization
    void Start()
    {
        foreach( UITexture t in rays )
        {
            t.color = colour;
        }
    }
	
	// Update is called once per frame
	void Update()
    {
	
	}

    public Color32 colour;
    private UITexture[] rays;
}
