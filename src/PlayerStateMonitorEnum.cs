/// <summary>
/// Monitor phases numbered 0 to 2: Initialize, Broadcast and Monitoring.
/// </summary>
public enum PlayerStateMonitorEnum {
    Initialize = 0,
    Broadcast = 1,
    Monitoring = 2,
}
