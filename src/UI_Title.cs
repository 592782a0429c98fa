/// <summary>
/// String IDs of the titles shown on the cUIPackageTitle bar of the screens.
/// </summary>
public static class UI_Title
{
    public static class TitleText
    {
        // 領取獎勵: the same text as the GetRewardBtn that opens the reward screen
        public const int REWARD = 610;
    }
}
