/// <summary>
/// The states a reel goes through, in order; None is what a ReelState has before a subclass sets
/// its own.
/// </summary>
public enum ReelStateEnum
{
    None,
    Idle,
    StartRolling,
    Rolling,
    RollingStopping,
    RollingBack,
}
