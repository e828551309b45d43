/// <summary>
/// Plugin platforms numbered 0 to 3; these are plain values, not Platform's bit flags.
/// </summary>
public enum PluginPlatform {
    Google = 0,
    Amazon = 1,
    IOS = 2,
    China = 3,
}
