/*
 * Wraps one FacebookStoryData record and turns it into values ready to post. Text fields are
 * looked up through Localization by their string IDs, image and media paths are joined onto the
 * game's download URL, and the remaining fields are passed through unchanged.
 */
using UnityEngine;

public class FacebookStory {

    private FacebookStoryData storeyData;

    public FacebookStory(FacebookStoryData data)
    {
        storeyData = data;
    }

    public string LinkName
    {
        get
        {
            return Localization.Get(storeyData.linkNameStrID);
        }
    }
    public string LinkCaption
    {
        get
        {
            return Localization.Get(storeyData.linkCaptionStrID);
        }
    }
    public string LinkDescription
    {
        get
        {
            return Localization.Get(storeyData.linkDescriptionStrID);
        }
    }
    public string PictureLink
    {
        get
        {
            return SystemModule.Instance.GameDownloadURL + "/" + storeyData.pictureLink;
        }
    }
    public string MediaSource
    {
        get
        {
            // An empty or null media path returns an empty string instead of the bare download URL
            // plus a slash.
            if (!string.IsNullOrEmpty(storeyData.mediaSource))
            return SystemModule.Instance.GameDownloadURL + "/" + storeyData.mediaSource;

            return string.Empty;
        }
    }

    public string ActionName
    {
        get
        {
            return storeyData.actionName;
        }
    }
    public string ActionLink
    {
        get
        {
            return storeyData.actionLink;
        }
    }

    public string Reference
    {
        get
        {
            // Gives the story type's enum name, the same text as FacebookStoryData.reference.
            return storeyData.storyType.ToString();
        }
    }

    public int GoldReward
    {
        get
        {
            return storeyData.goldReward;
        }
    }

    public int GemReward
    {
        get
        {
            return storeyData.gemReward;
        }
    }
}
