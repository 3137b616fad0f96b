/// <summary>
/// Int values of the on/off options the server sends, e.g. PlayerInfo.RecordBattleLog.
/// </summary>
public static class OptionsConstants
{
    public static class YesNo
    {
        public const int YES = 1;
    }
}
