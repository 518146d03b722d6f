/*
 * Drives an on-screen debug panel for previewing animations on the attached Animator through an
 * AnimatorWrapper. OnEnable wraps the Animator and starts the preview state at its first frame.
 * Each Update writes the chosen index to the DebugAnim float, then either lets the clip play and
 * restarts it past its end, or, when speed is zero, crossfades to the slider position again so the
 * slider scrubs the clip. OnGUI edits the position, speed and index that Update reads, so the
 * panel and the frame loop share those three values.
 */
using System;
using UnityEngine;

using WelteTix;
using WelteTix.Animation;

public class PussAnimationDebug : MonoBehaviour
{
    /// <summary>
    /// Created in OnEnable, so every other method relies on OnEnable having run first.
    /// </summary>
    private AnimatorWrapper animator;
    /// <summary>
    /// When true, CrossFade does nothing, so neither looping nor scrubbing restarts the preview
    /// state; OnEnable resets it to false.
    /// </summary>
    public bool Sequence;
    public bool showGui = true;
    /// <summary>
    /// Written every frame to the DebugAnim float; Prev and Next change it by one in either
    /// direction with no bound.
    /// </summary>
    private int currentAnim;
    /// <summary>
    /// Normalised time of the preview, from 0 to 1: read from the animator while playing and set by
    /// the slider while paused.
    /// </summary>
    private float animationPos;
    
    /// <summary>
    /// Full state path passed to every crossfade this component makes.
    /// </summary>
    private string DebugAnimPreview = "Base Layer.DebugAnimPreview";
    private string currentAnimName = String.Empty;

    // Use this for initialization
    void OnEnable()
    {
        this.animator = new AnimatorWrapper( this.GetComponent<Animator>() );
        this.Sequence = false;
        // Zero duration and time 0 start the preview at once from its first frame; the -1 layer is
        // passed to the wrapper unchanged.
        this.CrossFade( 0.0f, -1, 0.0f );
    }

    // start the animation
    private void CrossFade( float transitionDuration, int layer, float normalisedTime )
    {
        if ( !this.Sequence )
        {
            this.animator.CrossFade( this.DebugAnimPreview, transitionDuration, layer, normalisedTime );
        }
    }

    void OnDisable()
    {
        // The speed slider can leave the animator paused at 0, so speed is set back to 1 when this
        // component is switched off.
        this.animator.Speed = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        this.animator.SetFloat( "DebugAnim", this.currentAnim );

        // Speed above zero means playing, so the position follows the animator; at zero the slider
        // value drives the pose instead.
        if ( this.animator.Speed > 0.0f )
        {
            this.animationPos = this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
            // Once normalised time passes 1, for example 1.02, the clip has reached its end, so
            // the position is reset and the state restarted from 0, which makes the preview loop
            // and keeps the slider in range.
            if ( this.animationPos > 1.0f )
            {
                this.animationPos = 0.0f;
                this.CrossFade( 0.0f, -1, this.animationPos );
            }
        }
        else
        {
            // While paused this runs every frame, so dragging the position slider shows that pose
            // right away.
            this.CrossFade( 0.0f, -1, this.animationPos );
        }

    }

    void OnGUI()
    {
        // This toggle is drawn before the showGui check, so it stays visible when the rest of the
        // panel is hidden.
        if ( GUILayout.Button("Show/Hide" ) )
        {
            if ( this.showGui )
            {
                this.showGui = false;
            }
            else
            {
                this.showGui = true;
            }
        }

        if ( this.showGui )
        {
            string textHelper = string.Empty;

            GUILayout.BeginHorizontal();
            // Animation Position
            GUILayout.Label("Position:");
            this.animationPos = GUILayout.HorizontalSlider( this.animationPos, 0.0f, 1.0f, GUILayout.Width( 0.75f * Screen.width ), GUILayout.Height( 20 ) );
            textHelper = this.animationPos.ToString();
            // Keeps only the first three characters for the label, for example 0.4567 shows as 0.4
            // and 1 stays 1.
            if ( textHelper.Length > 2 )
            {
                textHelper = textHelper.Substring( 0, 3 );
            }

            GUILayout.Label(textHelper);
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            // Animation Speed
            GUILayout.Label("Speed:");

            // The slider limits speed to the range 0 to 1, so the panel can slow or pause playback
            // but not speed it up.
            this.animator.Speed = GUILayout.HorizontalSlider( this.animator.Speed, 0.0f, 1.0f, GUILayout.Width( 0.75f * Screen.width ), GUILayout.Height( 20 ) );

            textHelper = this.animator.Speed.ToString();
            if ( textHelper.Length > 2 )
            {
                textHelper = textHelper.Substring( 0, 3 );
            }

            GUILayout.Label(textHelper);
            GUILayout.EndHorizontal();

            GUILayout.BeginVertical();
            // This changes the shared GUI skin, so the style is set back to Normal right after the
            // one bold label.
            GUI.skin.label.fontStyle = FontStyle.Bold;
            GUILayout.Label("Anim " + this.currentAnim + ": " + this.currentAnimName);
            GUI.skin.label.fontStyle = FontStyle.Normal;

            GUILayout.EndVertical();

            GUILayout.BeginHorizontal();
            if ( GUILayout.Button("Prev", GUILayout.Height( 20 ) ) )
            {
                this.currentAnim--;
            }
            if ( GUILayout.Button("Next", GUILayout.Height( 20 ) ) )
            {
                this.currentAnim++;

            }
            GUILayout.EndHorizontal();
        }

    }


    /// <summary>
    /// Lets other code show the panel again after the Show/Hide button has hidden it.
    /// </summary>
    public void OnShowGUI()
    {
        this.showGui = true;
    }

    
    
}
