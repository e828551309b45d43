namespace belranex.GamePlay {
    /// <summary>
    /// The game's gameplay namespace; the files here only import it.
    /// </summary>
    internal static class NamespaceMarker { }
}
