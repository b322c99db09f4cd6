/// <summary>
/// Idle comes first: MachineLit never sets its state before the first Roll.
/// </summary>
public enum MachineState
{
    Idle,
    Rolling,
}
