/*
 * Displays one level-up reward's icon and name and pops the button in with a delayed bounce tween.
 */
using UnityEngine;

public class LevelUpItemButton : MonoBehaviour
{
    public UISprite itemIcon;    
    public UILabel itemName;       
    public UILabel itemDescription;   
	private BaseItem item;
	public TweenScale Tween;
    
    public void SetGameItem(BaseItem gameItem, GameObject _screenWidthWidget)
    {        
        item = gameItem;
		
		itemIcon.atlas = item.iconAtlas;
		itemIcon.spriteName = item.iconName;
		
		itemName.text = item.Name;
    }
	
	public void StartPopInAnimation(float delay)
	{
		Tween.method = UITweener.Method.BounceOut;
		// Delay in seconds before the bounce starts.
		Tween.delay = delay;
		Tween.PlayForward();
	}
    
    void Start()
    {
        
    }
    
}
