/// <summary>
/// Free item sources 0 to 2 and sale packs 11 to 13, unlike IAPSKU's SalePack numbers.
/// </summary>
public enum FreeItemType {
    Tapjoy = 0,
    Batch = 1,
    Video = 2,

    SalePack1 = 11,
    SalePack2 = 12,
    SalePack3 = 13,
}
