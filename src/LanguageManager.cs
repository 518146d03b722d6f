using UnityEngine;
using System.Collections.Generic;
using WelteTix;

public class LanguageManager : MonoBehaviour {

    private SystemLanguage systemLanguage;
    public SystemLanguage debugLanguage = SystemLanguage.English;
    public List<SystemLanguage> supportedLanguages = new List<SystemLanguage>();

    //
    // Language Font Settings
    //

    //Body1 and Header1 fonts, everything else does not need to be replaced by default and doesn't have a reference here at this time
    public UIFont body1Ref; //this is the font we are going to replace
    public UIFont header1Ref; //this is the other font we are going to replace
    public UIFont body1ReplacementCyrillic;
    public UIFont header1ReplacementCyrillic;
    public UIFont body1ReplacementDefault;
    public UIFont header1ReplacementDefault;

    //
    // MonoBehaviour Functions
    //

    void Awake()
    {
        SetLanguage();
        SetupFonts();
    }//end function - Awake


    //
    // Custom Class Functions
    //

    //initializes settings to desired language 
    private void SetLanguage()
    {
        systemLanguage = Application.systemLanguage;

        //force debug language
        if ( Debug.isDebugBuild == true )
        {
            systemLanguage = debugLanguage;
        }//end if

        //validate language is supported, if not revert back to English
        if (supportedLanguages.Contains(systemLanguage) == false)
        {
            DebugLog.Warning("Not a supported language", DebugType.System);
            systemLanguage = SystemLanguage.English;
        }//end if

        DebugLog.Info("Setting language to " + systemLanguage.ToString(), DebugType.System);
        // The enum name, for example "Russian", is used as the localization key.
        Localization.language = systemLanguage.ToString();
    }//end function - SetLanguage

    //set up bitmap fonts we are replacing (because dynamic fonts are crap on android)
    private void SetupFonts()
    {
        // Only Russian gets the Cyrillic fonts; every other language uses the default
        // replacements.
        if (systemLanguage == SystemLanguage.Russian)
        {
            body1Ref.replacement = body1ReplacementCyrillic;
            // The header also gets the Cyrillic body font, while header1ReplacementCyrillic is
            // never read.
            header1Ref.replacement = body1ReplacementCyrillic;
        }
        else
        {
            body1Ref.replacement = body1ReplacementDefault;
            header1Ref.replacement = header1ReplacementDefault;
        }

    }//end function - SetupFonts

}//end class - LanguageManager
