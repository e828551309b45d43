namespace Assets._Assets_.Scripts.Misc {
    /// <summary>
    /// The game's misc scripts namespace; the files here only import it.
    /// </summary>
    internal static class NamespaceMarker { }
}
