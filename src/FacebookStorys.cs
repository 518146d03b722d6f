/*
 * Story records sit in an array indexed by StoryType's integer value, so their order must match
 * the enum; each GetStory call wraps a record anew.
 */
using UnityEngine;

public class FacebookStorys : Singleton<FacebookStorys> {

    public FacebookStoryData[] storys = new FacebookStoryData[1];

    public static FacebookStorys Instance
    {
        get { return mInstance as FacebookStorys; }
        set { Singleton<FacebookStorys>.mInstance = value; }
    }

    public FacebookStory GetStory(StoryType type)
    {
        return new FacebookStory(storys[(int)type]);
    }
}
