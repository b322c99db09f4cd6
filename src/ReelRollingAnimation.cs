/// <summary>
/// The clip a reel strip plays; the stopping clip is recorded as RollingBack.
/// </summary>
public enum ReelRollingAnimation
{
    Idle,
    StartRolling,
    Rolling,
    RollingBack,
}
