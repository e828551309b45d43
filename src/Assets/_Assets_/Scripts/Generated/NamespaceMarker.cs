namespace Assets._Assets_.Scripts.Generated {
    /// <summary>
    /// The game's generated scripts namespace; the files here only import it.
    /// </summary>
    internal static class NamespaceMarker { }
}
