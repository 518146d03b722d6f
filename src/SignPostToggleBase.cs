/*
 * Inspector options and cached state shared by signpost toggles: which sign type to follow, how
 * showing and hiding behave, and which manager tween template to copy.
 */
using UnityEngine;
using System;

public class SignPostToggleBase: MonoBehaviour
{

    [Header("Type")]
    public SignPostManager.SignPostType type;

    [Header("Options")]
    public bool hideSprite;
    public bool tweenScale;
    public bool ignoreManagerCheck;

    [Header("Tween From Manager")]
    public bool getTweenFromManager;
    public SignPostTweenType tweenType;

    protected Vector3 originalSize;
    protected UISprite signSprite;
}
