/*
 * Loads tutorial step settings from a CSV config: each row becomes one TutorialConfigData holding
 * a step type, a string and an integer, kept in row order in tutorialConfigList.
 */
using UnityEngine;
using System.Collections.Generic;
using WelteTix;

public class TutorialConfigData {
    public TutorialStepType tutorialStepType;    
    public string StringData;
    public int IntData;
}

public class TutorialConfig : ConfigMonoBehaviour {

    public List<TutorialConfigData> tutorialConfigList = new List<TutorialConfigData>();

    protected override void Awake() {
        base.Awake();

    }

    /// <summary>
    /// The list is cleared first, so a reload replaces entries; columns are read as 0 step type, 1
    /// string, 2 integer.
    /// </summary>
    protected override void SetConfig(ConfigFile.CSVData data) {
        tutorialConfigList.Clear();
        for (int i = 0; i < data.numRows; i++) {
            TutorialConfigData tutorialConfigData = new TutorialConfigData();
            tutorialConfigList.Add(tutorialConfigData);
            data.GetEnumValue<TutorialStepType>(0, i, out tutorialConfigData.tutorialStepType);            
            data.GetStringValue(1, i, out tutorialConfigData.StringData);
            data.GetIntValue(2, i, out tutorialConfigData.IntData);
        }
    }
}
