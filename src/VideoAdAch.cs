/// <summary>
/// Reports the value AchievementManager holds under AchievementKeys.VideoAd as current state.
/// </summary>
public class VideoAdAch : Achievement
{
    public override int GetRealCurrentState()
    {
        return AchievementManager.instance.GetData(AchievementKeys.VideoAd);
    }
}
