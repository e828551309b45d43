/// <summary>
/// Operator identifiers with fixed explicit numbers; NONE (0) is the default.
/// </summary>
public enum Operator {
    NONE = 0,
    CMCC = 10086,
    CUCC = 10010,
    CTCC = 10000,
}
