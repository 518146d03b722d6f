/*
 * A sweet item that lands on the object named Floor reports to the food fall UI and is removed two
 * seconds later; any item touching Dissapear is removed at once.
 */
using UnityEngine;

public class FoodFallItem : MonoBehaviour {
    public FoodType type;

    public CharacterGameUI_FoodFall foodfalllUI;
	public bool isCake;
	public bool canInteract = true;

    public enum FoodType
    {
        Swamp, Sweet
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.name == "Floor" && type == FoodType.Sweet && canInteract)
        {
			// Clearing canInteract stops a second report while the item waits out its two seconds.
			canInteract = false;
			foodfalllUI.PreDestruction(gameObject);
			Destroy(gameObject, 2f);
        }
        if (col.name == "Dissapear")
        {
			canInteract = false;
            Destroy(gameObject);
        }
    }
}
