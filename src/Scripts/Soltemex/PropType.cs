/// <summary>
/// 找宝宝小游戏中道具的类型
/// </summary>
public enum PropType
{
    /// <summary>
    /// First member, value 0, so an unset PropType reads as DynamicCapion.
    /// </summary>
    DynamicCapion,
    StaticCapion,
    CoverCapion,
    HiddenCover,
    HiddenSwitcher,
    HiddenTristate
}
