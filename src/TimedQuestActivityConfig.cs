/*
 * Builds the list of timed quest activities from CSV config rows, one activity per row. SetConfig
 * clears the list before parsing, so loading again replaces the activities instead of adding to
 * them. Columns are read in a fixed order: ID, character, action, data 1, data 2, description key
 * and locations. Data 1 is parsed according to the action just read: for belch, fart and poke rows
 * the enum names become their int values, and other rows are read as plain integers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using WelteTix;


public class TimedQuestActivityConfig : ConfigMonoBehaviour
{
    public List<TimedQuestActivity> timedQuestActivities = new List<TimedQuestActivity>();
       

    protected override void Awake()
    {
        base.Awake();
    }


    protected override void SetConfig( ConfigFile.CSVData data )
    {
        this.timedQuestActivities.Clear();

        for (int row = 0; row < data.numRows; row++)
        {
            TimedQuestActivity tempActivity = new TimedQuestActivity();
            data.GetIntValue(0, row, out tempActivity.ID);
            data.GetEnumValue<CharacterType>( 1, row, out tempActivity.TypeOfCharacter );
            // The action must be read before column 3, because ParseData1 chooses how to parse it
            // from the action.
            data.GetEnumValue<TimedQuestActivityAction>( 2, row, out tempActivity.ActionNeeded );

            // data1
            tempActivity.RequiredData1 = new List<int>();
            ParseData1( data, 3, row, ref tempActivity.RequiredData1, tempActivity.ActionNeeded );


            data.GetIntValue( 4, row, out tempActivity.RequiredData2 );
            data.GetStringValue( 5, row, out tempActivity.DescriptionLocalizationKey );
            // Fills the list that each new activity creates in its field initializer.
            data.GetEnumListValue<Backgrounds>( 6, row, ref tempActivity.Locations );


            // add to db
            this.timedQuestActivities.Add(tempActivity);
        }
        
        DebugLog.Info( "Daily challenges loaded", DebugType.Game );
    }


    private void ParseData1( ConfigFile.CSVData data, int col, int row, ref List<int> resOut, TimedQuestActivityAction action )
    {
        bool error = false;
        switch ( action )
        {
            case TimedQuestActivityAction.Belch:
                List<BelchTypes> tempEL = new List<BelchTypes>();
                data.GetEnumListValue<BelchTypes>(col, row, ref tempEL);
                // Enum values are stored as ints so that every action uses the same List<int>; for
                // example, a Poke row naming Head stores the int value of BodyParts.Head.
                resOut = tempEL.Cast<int>().ToList();
                break;
            case TimedQuestActivityAction.Fart:
                List<FartTypes> tempEL2 = new List<FartTypes>();
                data.GetEnumListValue<FartTypes>(col, row, ref tempEL2);
                resOut = tempEL2.Cast<int>().ToList();
                break;
            case TimedQuestActivityAction.Poke:
                List<BodyParts> tempEL3 = new List<BodyParts>();
                data.GetEnumListValue<BodyParts>( col, row, ref tempEL3 );
                resOut = tempEL3.Cast<int>().ToList();
                break;
            default:
                    // Other actions, including minigame, eat and feed, list plain integers, which
                    // IsPlayable reads as item IDs.
                    data.GetIntListValue(col, row, ref resOut);
                break;
        }
        if (error)
        {
            Debug.Log( "Failed to parse TimedQuestActivity correctly, make sure the enum values in field data 1 are correct, (r/c) " + row + "/" + col );
        }
    }
}
