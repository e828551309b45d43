/*
 * Declares DeviceLevel, whose single member Normal has the value 0.
 */
namespace com.belranex.unity
{
    public enum DeviceLevel
    {
        Normal,
    }
}
