/*
 * Passes a wash call straight on to the assigned PussBubble target.
 */
using UnityEngine;

public class BubbleTriggerForwarder : MonoBehaviour
{
    public PussBubble target;

    public void Wash()
    {
        target.Wash();
    }
}
