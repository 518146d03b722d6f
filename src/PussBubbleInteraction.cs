/*
 * Manages body-part bubble clusters for the grooming game. On Start it makes a holder object at
 * the origin and, when CreateFromPrefabs is set, clones each container prefab under it and gives
 * every clone the grooming reference. Sponge triggers forwarded to OnTrigger grow any bubble they
 * hit, and the grooming screen's fade-to-black event destroys the clones and the holder.
 */
using UnityEngine;
using System.Collections.Generic;

public class PussBubbleInteraction : MonoBehaviour {
	
    public CharacterGameUI_PussGrooming PussGrooming;
    public static float MaxScaleInternal = 1.1f;
    public static float OverflowScaleInternal = 1.3f;
    public static bool ShakePos;
    public static bool ShakeScale;
    public static AnimationCurve MaxScaleCurveInternal;
    public GameObject[] BubbleContainers;
  
    [Header("Bubble Prefabs")]
    public bool CreateFromPrefabs;
    public GameObject HeadBubblesContainer;
    public GameObject RightHandContainer;
    public GameObject LeftHandContainer;
    public GameObject LeftShoulderContainer;
    public GameObject RightShoulderContainer;
    public GameObject TorsoContainer; 
    public GameObject TorsoBottomContainer;
    public GameObject LeftHipContainer;
    public GameObject RightHipContainer;
    public GameObject LeftAnkleContainer;
    public GameObject RightAnkleContainer;
    private PussBubble _cachedBubble;

    private readonly List<GameObject> _containers = new List<GameObject>();
    
    public GameObject ContainerHolder;
	
	private void Awake() {    
        ShakeScale = true;
        PussGrooming.OnScreenFadeBlack.AddListener(DestroyAllBubbles);
	}
	
	private void Start() {
	    // This replaces any inspector value with a fresh root object, so destroying it also
	    // removes every clone parented to it.
	    ContainerHolder = new GameObject("BubbleContainerHolder");
        ContainerHolder.transform.position = Vector3.zero;
		if (CreateFromPrefabs)
		    InstantiateBubbleContainers();
	}

    private void InstantiateBubbleContainers()
    {
        AttachBubbleContainer(ref HeadBubblesContainer);
        AttachBubbleContainer(ref RightHandContainer);
        AttachBubbleContainer(ref LeftHandContainer);
        AttachBubbleContainer(ref LeftShoulderContainer);
        AttachBubbleContainer(ref RightShoulderContainer);
        AttachBubbleContainer(ref TorsoContainer);
        AttachBubbleContainer(ref TorsoBottomContainer);
        AttachBubbleContainer(ref LeftHipContainer);
        AttachBubbleContainer(ref RightHipContainer);
        AttachBubbleContainer(ref LeftAnkleContainer);
        AttachBubbleContainer(ref RightAnkleContainer);
    }//end function - InstantiateBubbleContainers

    //add reference to containers so that they can be destroyed on cleaning effects
    private void AttachBubbleContainer(ref GameObject bubbleContainer)
    {
        // The ref parameter swaps the prefab in the caller's field for its clone, so afterwards
        // that field points at the scene instance rather than the prefab.
        bubbleContainer = Instantiate(bubbleContainer) as GameObject;
        // Tracked so DestroyAllBubbles can remove each clone explicitly.
        _containers.Add(bubbleContainer);
        bubbleContainer.transform.parent = ContainerHolder.transform;
        // Each prefab must carry a BubbleCluster, or GetComponent returns null and this line
        // throws.
        bubbleContainer.GetComponent<BubbleCluster>().PussGrooming = PussGrooming;
    }

    public void OnTrigger (Collider col)
    {
        // The assignment sits inside the condition; Unity's object-to-bool conversion is false
        // when the collider has no PussBubble, so only bubbles grow, and the last one hit stays
        // cached.
        if (_cachedBubble = col.GetComponent<PussBubble>())
        { 
            // Each trigger entry grows the bubble by 3.
            _cachedBubble.Increase(3);
        }
    }//end function - OnTrigger

    //called from Character game UI puss
    private void DestroyAllBubbles()
    {
        for (int i = 0; i < _containers.Count; i++)
        {
            Destroy(_containers[i]);
        }
        Destroy(ContainerHolder);
    }//end function - DestroyAllBubbles

}//end class - PussBubbleInteraction
