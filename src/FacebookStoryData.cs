/*
 * Serializable settings for one story: localization string IDs, image and action paths, gold and
 * gem rewards, and the story type.
 */
using UnityEngine;

[System.Serializable]
public class FacebookStoryData {
    public string linkNameStrID;
    public string linkCaptionStrID;
    public string linkDescriptionStrID;
    public string pictureLink;
    public string mediaSource;
    public string actionName;
    public string actionLink;
    public int goldReward;
    public int gemReward;
    public StoryType storyType;

    public string reference
    {
        get
        {
            return storyType.ToString();
        }
    }
}
