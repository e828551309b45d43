/// <summary>
/// The alpha a HUD canvas group fades to: hidden or shown.
/// </summary>
public enum CanvasGroupAlpha
{
    Hide = 0,
    Show = 1,
}
