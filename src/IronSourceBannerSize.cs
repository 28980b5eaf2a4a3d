/// <summary>
/// Banner sizes, numbered 1 to 3; the default value 0 names no member.
/// </summary>
public enum IronSourceBannerSize
{
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3
};
