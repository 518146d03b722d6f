/*
 * Passes each trigger entry on this object to the bubble interaction.
 */
using UnityEngine;

public class SpongeTriggerForwarder : MonoBehaviour {
    public PussBubbleInteraction pussBubbleInteraction;

    void OnTriggerEnter(Collider col)
    {
        pussBubbleInteraction.OnTrigger(col);
    }
}
