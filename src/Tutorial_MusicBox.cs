/*
 * Tutorial subclass holding one panel reference, adding no behaviour beyond the base.
 */
using UnityEngine;


    public class Tutorial_MusicBox : BaseCharacterGameTutorial
    {
        
        public GameObject panel;
        
        // Use this for initialization
        
        void Start()
        {
                        
        }
        

    }
