using Match3;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Stores block color, type, and movement status.  Also manages block visuals such as spawning, falling, and visual type changes.
/// </summary>
public class Block : MonoBehaviour {

    /// <summary>
    /// Block type.  Changing this will change the block's color and particle effect.
    /// </summary>
    [NonSerialized]
    public BlockType blockType;

    /// <summary>
    /// Color of the block.  Changing this will affect the block's sprite art.
    /// </summary>
    [NonSerialized]
    public int color;

    /// <summary>
    /// True whenever the block is in a manual or animated transform, false whenever the block is "at rest"
    /// </summary>
    [NonSerialized]
    public bool isMoving;
    float delay;

    Board board;

    /// <summary>
    /// Overlap gem.  Stored so that it can be disabled when it's no longer in use.
    /// </summary>
    public OverlapGemEffect overlapGemEffect;

    /// <summary>
    /// Particle effects.  Disable/Enable particle systems by checking/unchecking.
    /// </summary>
    public BlockParticleEffects effects;

    /// <summary>
    /// Border used for special blocks (long, overlap, max)
    /// </summary>
    public UISprite specialSprite;

    /// <summary>
    /// Border scaler
    /// </summary>
    public Scaler specialScaler;

    /// <summary>
    /// Filling for normal blocks
    /// </summary>
    public UISprite normalSprite;

    /// <summary>
    /// Filling scaler
    /// </summary>
    public Scaler normalScaler;

    /// <summary>
    /// The acceleration of the fall.  Adjust to muck with the fall animation.  Default: 20 m/s^2.
    /// </summary>
    public float fallAcceleration = 20.0f;

    /// <summary>
    /// Duration of slide animated transform
    /// </summary>
    public float slideDuration = 0.25f;

    /// <summary>
    /// Extra delay per unit of distance from the center of the match.
    /// </summary>
    public float specialDelay = 0.1f;

    // Use this for initialization
    void Awake () {
        board = global::Match3.Board.Instance;
    }

    /// <summary>
    /// Change the block's color to a random color based on the number of colors available on the board.
    /// </summary>
    public void AssignRandomColor() {
        SetColor(UnityEngine.Random.Range(0, board.GridStyle.GetNumColours()));
    }

    /// <summary>
    /// Computes the delay for animating based on the distance from the swap/activated center block
    /// </summary>
    /// <param name="distance">The distance from the center of the match.</param>
    /// <returns>How long the block should wait before it starts to shrink</returns>
    public float ComputeDelay(int distance) {
        // Distance from the match center adds to the base delay. For example, a base of 0.2, a
        // distance of 3 and a specialDelay of 0.1 give 0.5 seconds.
        return delay + (distance * specialDelay);
    }

    /// <summary>
    /// Execute a falling transform.  Accelerates at an adjustable rate until the block is centered at its space.
    /// Block is assumed to have just been spawned - parent transform should position it off-screen in the direction of the fall.
    /// </summary>
    /// <returns>Enumerator whose coroutine will make the block fall.</returns>
    public IEnumerator Fall() {
        isMoving = true;
        Transform myTransform = transform;
        // Points from the spawn offset back toward the local origin, which is the space's center.
        // At an offset of zero this is the zero vector, so the loop ends after one frame.
        Vector2 fallVector = -((Vector2) myTransform.localPosition).normalized;
        float v = 0;

        do {
            yield return null;
            v += fallAcceleration * Time.deltaTime;
            // v has already been raised this frame, and this adds the frame's displacement along
            // the fall direction.
            myTransform.localPosition += (v * Time.deltaTime + 0.5f * fallAcceleration * Time.deltaTime * Time.deltaTime) * (Vector3) fallVector;
        } while (Vector2.Dot(fallVector, myTransform.localPosition) < 0);
        // Snaps onto the origin while keeping depth, which removes any overshoot from the last
        // step.
        myTransform.localPosition = myTransform.localPosition.z * Vector3.forward;
        isMoving = false;
    }

    /// <summary>
    /// Sets the block to a new color based on its index into the list of gem art.
    /// </summary>
    /// <param name="newColor">The index of the new color.</param>
    public void SetColor(int newColor) {
        // Max blocks ignore color changes, so their color and filling sprite stay as they are.
        if (blockType == BlockType.Max) {
            return;
        }
        color = newColor;
        Utility.SetSpriteData(normalSprite.gameObject, board.GridStyle.GetBlockSpriteData(color, BlockType.Normal));
    }

    /// <summary>
    /// Sets the delay the block waits before it begins to shrink.  Used to cascade animations across the board.
    /// </summary>
    /// <param name="newDelay">How many seconds to wait before shrinking.</param>
    public void SetDelay(float newDelay) {
        delay = newDelay;
        // The filling's shrink waits this long too, so matched blocks start shrinking in a
        // cascade.
        normalScaler.startDelay = delay;
    }

    /// <summary>
    /// Special block Start.
    /// 
    /// Changes the block to a new special type.  Does a fancy scaling animation to transition between the normal and special states.
    /// Also plays associated particle effects.
    /// 
    /// If you extend the block with another special type, be sure to add logic to this function such that it plays particle effects and appears different visually.
    /// </summary>
    /// <param name="newBlockType">The new block type.</param>
    public void SetSpecialType(BlockType newBlockType) {
        // A Normal request is only logged, and the code still applies it when the current type
        // differs.
        if (newBlockType == BlockType.Normal) {
            Debug.LogWarning("Unexpected block type: Normal");
        }
        // Asking for the current type does nothing, so the border, scaling and particles are not
        // replayed.
        if (blockType == newBlockType) {
            return;
        }
        blockType = newBlockType;

        // Activate the special border
        NGUITools.SetActive(specialSprite.gameObject, true);

        // Scale up the special border
        StartCoroutine(specialScaler.ScaleUp());

        // Move the special border up so that it is above the normal filling.
        specialSprite.transform.localPosition = 1 * Vector3.forward;

        Utility.SetSpriteData(specialSprite.gameObject, board.GridStyle.GetBlockSpriteData(color, newBlockType));

        // Play particle effects
        overlapGemEffect.Play(blockType == BlockType.Overlap);

        transform.localScale = Vector3.one; 
        transform.localPosition = transform.localPosition.z * Vector3.forward;
        // blockType is already set at this point, so a block that just became Max skips the
        // refresh.
        SetColor(color);

        // Scale the normal filling down.
        StartCoroutine(normalScaler.ScaleDown(false));
    }

    /// <summary>
    /// Cycle special types for editor use only
    /// </summary>
    public void Debug_RightClickBlock() {
        // Steps through enum values 0 to 3 in declaration order and wraps back to 0.
        BlockType newType = (BlockType) (((int) blockType + 1) % 4);
        SetSpecialType(newType);
    }

    /// <summary>
    /// Call to instantiate block particle effects.
    /// </summary>
    public void InstantiateParticles() {
        effects.InstantiateParticles();
    }

    /// <summary>
    /// Call to re-play particle effects on destroy
    /// </summary>
    public void PlayParticleEffect() {
        effects.PlayEffect(blockType);
    }

    // Set the block's type, color, and scale when object pooler reactivates the block.
    void OnEnable() {
        // Pooled blocks come back as Normal with unit scales and a hidden border. Color is not
        // reset, so the spawner must set it.
        blockType = BlockType.Normal;
        NGUITools.SetActive(specialSprite.gameObject, false);
        transform.localScale = Vector3.one;
        specialScaler.transform.localScale = Vector3.one;
        normalScaler.transform.localScale = Vector3.one;
    }

    #region IEnumerators

    /// <summary>
    /// Commands the block to shrink.  Plays overlap gem effect if block is an active overlap special gem.
    /// </summary>
    /// <returns>Enumerator to start the coroutine that shrinks normal or special.</returns>
    public IEnumerator Shrink() {
        isMoving = true;
        // A Normal block shrinks its filling, while a special block shrinks its border and first
        // stops the overlap effect if it has one.
        if (blockType == BlockType.Normal) {
            yield return StartCoroutine(normalScaler.ScaleDown(true));
        } else {
            if (blockType == BlockType.Overlap) {
                overlapGemEffect.Play(false);
            }
            yield return StartCoroutine(specialScaler.ScaleDown(true));
        }
        isMoving = false;
    }

    /// <summary>
    /// Slides into the grid space after a swipe or after shuffle.
    /// </summary>
    /// <returns>IEnumerator for starting the slide animated transform coroutine.</returns>
    public IEnumerator Slide() {
        isMoving = true;
        Transform myTransform = transform;

        // Slides from the current offset to the space center. Depth is kept separately so it is
        // not lost through Vector2.
        Vector2 previousPosition = myTransform.localPosition;
        Vector3 currentDepth = myTransform.localPosition.z * Vector3.forward;
        float time = 0;
        do {
            time += Time.deltaTime;
            // Lerp clamps t at 1, so the final frame lands exactly on the center.
            myTransform.localPosition = (Vector3) Vector2.Lerp(previousPosition, Vector2.zero, time / slideDuration) + currentDepth;
            yield return null;
        } while (time < slideDuration);
        isMoving = false;
    }
    
    /// <summary>
    /// Causes block to pulse to notify the user of a hint.
    /// </summary>
    /// <returns>Enumerator that returns once a full pulse is complete.</returns>
    public IEnumerator PlayHint() {
        // Two pulses of 0.24 seconds each, so the hint lasts about 0.48 seconds.
        yield return StartCoroutine(Pulse());
        yield return StartCoroutine(Pulse());
    }

    IEnumerator Pulse() {
        float pulseDurationHalf = 0.12f;
        // Scales up to 1.2 and then back to 1.0, taking half the pulse time for each step.
        TweenScale.Begin(gameObject, pulseDurationHalf, 1.2f * Vector3.one);
        yield return new WaitForSeconds(pulseDurationHalf);
        TweenScale.Begin(gameObject, pulseDurationHalf, 1.0f * Vector3.one);
        yield return new WaitForSeconds(pulseDurationHalf);
    }

    #endregion // IEnumerators
}
