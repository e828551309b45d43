/*
 * Three validation levels: none (0), quick (1) and robust (2).
 */
namespace DigitalOpus.MB.Core
{
    public enum MB2_ValidationLevel
    {
        none,
        quick,
        robust
    }
}
