/*
 * Button for one item in a horizontally scrolling list. SetGameItem sets the icon, a uses counter
 * for consumables and a first-use marker. Each frame, Update shrinks the icon and fades the
 * counter background as the button moves away from the scroll view's centre. Buttons near the
 * centre publish their item's name and alpha to the parent ItemList. Clicking uses the item unless
 * a tutorial is playing.
 */
using UnityEngine;

public class GameItemButton : MonoBehaviour
{
    public GameItem gameItem;
    public UILabel usesRemainingLabel;
    public UISprite iconSprite;
    public bool IsDragging;
    float minScale = 0.6666f;
    Vector3 scale = Vector3.one;
    [HideInInspector]
    public bool blockScaleUpdate;
    public UISprite NumItemsBackground;
    public void SetGameItem(GameItem item, int usesRemaining)
    {
        gameItem = item;

        iconSprite.atlas = gameItem.baseItem.iconAtlas;
        iconSprite.spriteName = gameItem.baseItem.iconName;
        NGUITools.SetActive(usesRemainingLabel.transform.parent.gameObject, item.IsConsumable);

        if (item.IsConsumable)
        {
            usesRemainingLabel.text = usesRemaining.ToString();
        }

        // The marker shows only for an item whose first action is a minigame action and which the
        // player has never used.
        if (item.baseItem.actions.Count > 0 && Player.IsMiniGameAction(item.baseItem.actions[0]) && Player.Instance.GetNumTimesItemUsed(item.baseItem.id16) == 0)
        {
            signPosting.SetActive(true);
            signPosting.GetComponent<UISprite>().enabled = true;
            signPosting.GetComponent<TweenScale>().enabled = true;
        }
        else
        {
            signPosting.SetActive(false);
        }
    }

    public GameObject signPosting;

    private UIScrollView scrollView;

    public UIScrollView ScrollView
    {
        get
        {
            if (scrollView == null)
            {
                scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            }
            return scrollView;
        }
    }

    void Update()
    {
        // Check our distance to the center of the game screen and shift our scale towards a minimum in all directions
        float targetScale = 1;
        float nameAlpha = 0;

        if(!IsDragging)
        {
            // The offset from centre is the scroll view's x plus this button's x. At 300, scale is
            // 1 - 0.5 = 0.5, which is raised to the 0.6666 floor, and alpha is 0. At 100, scale is
            // 0.833 and alpha is 0.5. While dragging, scale stays 1 and alpha 0.
            float screenXPos = (ScrollView.transform.localPosition.x) + (transform.localPosition.x);
           
            float linearScale = 1 - Mathf.Clamp01(Mathf.Abs(screenXPos/600));
            nameAlpha = 1 - Mathf.Clamp01(Mathf.Abs(screenXPos/200));
            targetScale = Mathf.Clamp(linearScale, minScale, 1);
        }

        NumItemsBackground.alpha = nameAlpha;
        if(!blockScaleUpdate)
        {
            scale.x = targetScale;
            scale.y = targetScale;
            iconSprite.transform.localScale = scale;
        }
        if(NumItemsBackground.alpha > 0)
        {
            if(IsDragging)
            {
                nameAlpha = 0f;
            }
            // Every button within 200 units of centre writes these shared fields, so the last one
            // updated in a frame wins.
            ItemList.currentItemName = gameItem.baseItem.Name;
            ItemList.currentItemNameAlpha = nameAlpha;
        }
    }
    private ItemList itemListChached;
    public ItemList ItemList
    {
        get
        {
            if (itemListChached == null)
            {
                itemListChached = NGUITools.FindInParents<ItemList>(this.gameObject);
            }
            return itemListChached;
        }
    }

    public void OnClick()
    {
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsPlayingTutorial)
        {
            return;
        }

        gameItem.UseItem();
    }
}
