/// <summary>
/// Two currency kinds; soft is the default value 0, hard is 1.
/// </summary>
public enum Currency
{
    soft, hard
}
