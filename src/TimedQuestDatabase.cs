/*
 * Holds the timed quest definitions in a list and finds one by its save ID with a linear scan,
 * returning the first match or null when there is none.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimedQuestDatabase : MonoBehaviour
{
    public GameObject gameItemDatabasePrefab;
    public List<TimedQuestBase> Quests = new List<TimedQuestBase>();

    public TimedQuestBase GetItem(int id)
    {
        for (int i = 0, imax = Quests.Count; i < imax; ++i)
        {
            TimedQuestBase q = Quests[i];
            if ( q.id == id)
            {
                return q;
            }
        }
        return null;
    }
}
