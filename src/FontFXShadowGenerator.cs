using UnityEngine;

/// <summary>
/// Font Effects Shadow Generator: This script is used to generate shadows for the effect manager
/// </summary>
public class FontFXShadowGenerator : MonoBehaviour
{

    //reference to the original label 
    public GameObject ogLabel;

    //the offset of the shadow
    public Vector2 offset;

    //the color of the shadow
    public Color shadowColor;

    //the shadow object 
    public GameObject shadow;

    //reference to the Effect Manager attached to the shadow
    public EffectManager efm;

    //common mehtod called when the game object is enabled
    public void OnEnable()
    {
        //gets the effect manager attached to the original Game object
        efm = GetComponent<EffectManager>();
    }

    //generates the shadow based on the original label
    public void GenerateShadow()
    {
        //if the shadow already exists
        if (shadow != null)
        {
            //detaches and destroys the shadow and removes duplication
            shadow.transform.parent = null;
            Destroy(shadow);
        }

        //Retrieve a duplicate shadow of the original font label
        shadow = Instantiate(ogLabel, ogLabel.transform.position, ogLabel.transform.rotation) as GameObject;

        //sets the anchor of the shadow to null
        shadow.GetComponent<UIWidget>().SetAnchor(null);

        //setting shadow, parent as the original label
        shadow.transform.parent = ogLabel.transform;
        
        //sets the scale of the shadow as one in all three coordinators
        shadow.transform.localScale = Vector3.one;

        //get the local position of the shadow
        Vector3 shadowPosition = shadow.transform.localPosition;

        //moves the shadow back along z
        shadowPosition.z += 100;

        //sets the x offset
        shadowPosition.x += offset.x;

        //sets the y offset
        shadowPosition.y += offset.y;

        //sets the position of the shadow
        shadow.transform.localPosition = shadowPosition;

        //get the effect manager attached to the shadow
        efm = shadow.GetComponent<EffectManager>();

        //for every animation in the shadow manager
        for (int i = 0; i < efm.NumAnimations; ++i)
        {
            //get the animation attached to the effect manager (shadow)
            LetterAnimation animation = efm.GetAnimation(i);

            //for every action in animation of the effect manager (shadow)
            for (int j = 0; j < animation.NumActions; j++)
            {
                //gets the actions at the specific index
                LetterAction action = animation.GetAction(j);

                //setting all the properties as per the settings of the shadow animation

                //shadow use gradient start is set as false
                action.m_use_gradient_start = false;

                //shadow use gradient end is set as false
                action.m_use_gradient_end = false;

                //start and end colours are set to the shadow color
                action.m_start_colour = new ActionColorProgression(shadowColor);
                // Both ends of every colour progression are set to shadowColor, so the shadow
                // keeps one flat colour throughout the original label's animation.
                action.m_end_colour = new ActionColorProgression(shadowColor);
            }
        }

        //sets the text to be shown as that og the original lable in the effect manager 
        efm.SetText(ogLabel.GetComponent<EffectManager>().Text, false);
    }

    // Method to update the shadow text.
    public void UpdateShadowText(string text)
    {
        // Sets the shadow text to the given text.
        efm.SetText(text, false);
    }

    /// <summary>
    /// Plays from time 0, so calling this right after the original label starts keeps the two in
    /// step.
    /// </summary>
    public void PlayShadowAnimation()
    {
        // Plays the shadow animation.
        efm.PlayAnimation(0f);
    }
}
