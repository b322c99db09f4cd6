/// <summary>
/// Chooses between two countdown display modes, with explicit values 0 and 1.
/// </summary>
public enum COUNT_DOWN_MODE
{
    MODE_HOUR_MINUTE_SECOND = 0,
    MODE_SECOND_ONLY = 1,
}
