/*
 * Wraps a serializable bool UnityEvent whose Toggle method raises it with the given value.
 */
using UnityEngine;

public class ToggleParticleEmitter : MonoBehaviour {

    public ToggleEvent toggleParticle;

    [System.Serializable]
    public class ToggleEvent : UnityEngine.Events.UnityEvent<bool> {
        public void Toggle( bool toggle) {
            Invoke(toggle); 
        }
    }
}
