/*
 * Drives the visual effects of the grooming game from its events: wet drips, a water puddle and
 * ripples, drifting environment bubbles and sponge bubbles. OnEnable subscribes to the game's
 * events and to animation-event messages, and Setup replaces each prefab field with a fresh
 * instance, so from then on every handler works on those instances. Getting wet starts a wetness
 * count of seven; while the wind animation event is active, each bellow use followed by an object
 * move removes one unit, and at zero the wet effects are switched off. Finish destroys every
 * instance and drops the message listener.
 */
using System;
using UnityEngine;

public class PussGroomingEffects : MonoBehaviour
{
    //Game reference
    private CharacterGameUI_PussGrooming pussGrooming;

    //Wind bool to stop slide event and use another one
    private bool _isWindy = false;

    //Ground collider to all wet levels
    private GameObject _cubeGroundCollider;
	
    [Header("Wet Particles")]
    private readonly string _wetPositionName = "WetPussPosition";
    public GameObject wetParticle;
    public GameObject wetWindBlowParticle;

    [Header("Water")]
    public GameObject waterPuddle;
    public GameObject waterRipple;

    [Header("Bubbles Particle")]
    public GameObject environmentBubblesParticle;
    public GameObject useSpongeBubblesParticle;

    [SerializeField]
    private int _wetness = 0;
    private readonly int _startWetness = 7;

    //Boolean to tell that pusss is being washed with bellow
    private bool _isUsingBelow = false;

    /// <summary>
    /// Static, so the value is shared by every instance and outlives this component; AnimEvent and
    /// DecraseWetness read it.
    /// </summary>
    public static bool IsWet = false;

    void OnEnable()
    {
        pussGrooming = gameObject.GetComponent<CharacterGameUI_PussGrooming>();
        pussGrooming.OnCreateBubblesEvent.AddListener(EmitSpongeBubble);
        pussGrooming.OnWetEvent.AddListener(OnWetEvent);
        pussGrooming.OnObjectReleasedEvent.AddListener(OnObjectReleased);
        pussGrooming.FinishGameEvent.AddListener(Finish);
        pussGrooming.ObjectUpdateLocalPositionEvent.AddListener(OnUpdateObjectPosition);
        pussGrooming.UseBelowEvent.AddListener(OnUseBelow);

        //Native event nand to animations events to turn on/off wet variables
        Listener Animatoraction = new Listener(MessageID.AnimatonEventCallback, gameObject, "AnimEvent");
        MessageManager.RegisterListener(Animatoraction);
    }

    void Start()
    {
        Setup();
    }

    /// <summary>
    /// Must run before any handler touches these fields, since until then they still hold the
    /// prefab assets rather than the instances.
    /// </summary>
    void Setup()
    {
        //Setup all particles
        wetParticle = Instantiate(wetParticle) as GameObject;
        // Both wet particle systems sit at zero local offset under the scene object named
        // WetPussPosition, so Find must succeed here.
        wetParticle.transform.parent = GameObject.Find(_wetPositionName).transform;
        wetParticle.transform.localScale = Vector3.one;
        wetParticle.transform.localRotation = Quaternion.Euler(new Vector3(90f, 0, 0));
        wetParticle.transform.localPosition = Vector3.zero;
        wetParticle.SetActive(false);

        wetWindBlowParticle = Instantiate(wetWindBlowParticle) as GameObject;
        wetWindBlowParticle.transform.parent = GameObject.Find(_wetPositionName).transform;
        wetWindBlowParticle.transform.localScale = Vector3.one;
        wetWindBlowParticle.transform.localPosition = Vector3.zero;
        wetWindBlowParticle.SetActive(false);

        // The ground collider is taken from this object's children, placed just below the origin
        // and detached so it no longer moves with this object.
        _cubeGroundCollider = transform.FindChild("CubeGroundCollider").gameObject;
        _cubeGroundCollider.transform.position = new Vector3(0, -0.015f, 0);
        _cubeGroundCollider.transform.parent = null;

        environmentBubblesParticle = Instantiate(environmentBubblesParticle) as GameObject;
        useSpongeBubblesParticle = Instantiate(useSpongeBubblesParticle) as GameObject;
        useSpongeBubblesParticle.SetActive(false);

        waterPuddle = Instantiate(waterPuddle) as GameObject;
        waterPuddle.transform.position = new Vector3(0, 0.015f, -0.141f);
        // The puddle starts at zero scale and is grown by ToggleWaterPuddle once wet.
        waterPuddle.transform.localScale = Vector3.zero;

        waterRipple = Instantiate(waterRipple) as GameObject;
        waterRipple.GetComponent<ParticleSystem>().Stop();
    }

    /// <summary>
    /// Any animation event plays the ripple while wet; only the event named wind switches to the
    /// blown particles and starts the bubble drift.
    /// </summary>
    private void AnimEvent(Message msg)
    {
        if (msg.MessageValue == "wind")
        {
            ToggleWetParticles(false, true);
            ToggleBubblesSpeed(true);
            _isWindy = true;
        }

        if (IsWet)
        {
            ToggleWaterRipple(true);
        }
    }

    private void OnWetEvent()
    {
        IsWet = true;
        ToggleWetParticles(true, false);
        ToggleWaterPuddle(true);
        // Wetness restarts at seven on every soak, even if some was already dried off.
        _wetness = _startWetness;
    }

    private void ToggleWaterPuddle(bool toggle)
    {
        // On grows the puddle to 0.4 scale and off shrinks it to zero, each over three seconds.
        var newScale = toggle ? Vector3.one * 0.4f : Vector3.zero;
        iTween.ScaleTo(waterPuddle, newScale, 3f);
    }

    private void OnUpdateObjectPosition(Vector3 pos)
    {
        if (_isWindy)
        {
            // The drift direction follows the side the object is on: x below zero gives a start
            // speed of +0.8, otherwise -0.8.
            if (pos.x < 0)
            {
                ToggleBubblesSpeed(true, true);
            }
            else
            {
                ToggleBubblesSpeed(true);
            }
            DecraseWetness();
        }
    }

    private void ToggleWetParticles(bool normal, bool windy)
    {
        wetParticle.SetActive(normal);
        // The wind-blown particles are only switched while wet, so when dry they keep whatever
        // state they had.
        if (!IsWet) return;
        wetWindBlowParticle.SetActive(windy);
    }

    private void ToggleBubblesSpeed(bool toggle, bool inverseSpeed = false)
    {
        var speed = inverseSpeed ? 0.8f : -0.8f;
        environmentBubblesParticle.GetComponent<ParticleSystem>().startSpeed = toggle ? speed : 0f;
    }

    private void ToggleWaterRipple(bool toggle)
    {
        if (toggle)
            waterRipple.GetComponent<ParticleSystem>().Play();
        else
            waterRipple.GetComponent<ParticleSystem>().Stop();
    }

    private void OnObjectReleased()
    {
        if (IsWet)
        {
            ToggleWetParticles(true, false);
        }
        ToggleBubblesSpeed(false);
        ToggleWaterRipple(false);
        _isWindy = false;
        _isUsingBelow = false;
    }

    private void EmitSpongeBubble(Vector3 position)
    {
        useSpongeBubblesParticle.SetActive(true);
        useSpongeBubblesParticle.transform.position = position;
        useSpongeBubblesParticle.GetComponent<ParticleSystem>().Emit(2);
    }

    private void DecraseWetness()
    {
        if (!IsWet) return;
        
        // Only a move preceded by a bellow use counts, and the flag is consumed, so from seven it
        // takes seven bellow uses, each followed by an object move, to dry.
        if(_isUsingBelow)
        {
            _wetness--;
            _isUsingBelow = false;
        }

        // The check is for zero or below, and the counter only falls while wet, so it stops there
        // once IsWet is cleared.
        if(_wetness <= 0)
        {
            ToggleWetParticles(false, false);
            ToggleWaterPuddle(false);
            ToggleWaterRipple(false);
            GameModule.Instance.CurrentCharacter.GetComponent<ModelEventHandler>().animator.SetFloat("RandomBreath", 2f);
            IsWet = false;
        }
    }
    private void Finish()
    {
        Destroy(wetParticle);
        Destroy(wetWindBlowParticle);
        Destroy(_cubeGroundCollider);
        Destroy(environmentBubblesParticle);
        Destroy(useSpongeBubblesParticle);
        Destroy(waterPuddle);
        Destroy(waterRipple);
        MessageManager.UnregisterListeners(gameObject);
    }

    private void OnUseBelow()
    {
        _isUsingBelow = true;
    }

    
}
