/// <summary>
/// Banner placement, numbered from 1; the default value 0 names no member.
/// </summary>
public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
};
