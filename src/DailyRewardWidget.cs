/*
 * Fills one cell of a daily reward list with the day or "today" label, the reward amount, the
 * claimed check and the today marker.
 */
using UnityEngine;

public class DailyRewardWidget : MonoBehaviour
{
    public GameObject CheckIcon;
    public UILabel RewardLabel;
    public UILabel DayLabel;
    public GameObject TodayMarker;
    public GameObject radialPrefab;
    private GameObject radial;

    public void Setup(DailyRewardData dailyRewardData,
                      bool rewardGiven,
                      bool today,
                      int day)
    {
        DayLabel.text = today ? Localization.Get("UI_DAILY_CHALLENGE_TODAY") : Localization.Get("UI_DAILY_CHALLENGE_DAY") + " " + day;
        RewardLabel.text = "+ " + dailyRewardData.Amount;

        NGUITools.SetActive(CheckIcon, rewardGiven);
        NGUITools.SetActive(TodayMarker, today);

        // The radial is created under TodayMarker only on the first Setup and is repositioned on
        // later calls, so it is never duplicated.
        if(radial == null)
        {
            radial = NGUITools.AddChild(TodayMarker,radialPrefab);
        }

        radial.transform.parent = TodayMarker.transform;
        radial.transform.localPosition = Vector3.zero;
    }
}
