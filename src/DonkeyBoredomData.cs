/// <summary>
/// Per-level boredom tuning: XP reward, energy decrease, custom decrease.
/// </summary>
public class DonkeyBoredomData
{
    public int DonkeyBoredomXPReward;
    public int DonekyBoredomEnergyDecrease;
    public int DonkeyBordedomCustomDecrease;
}
