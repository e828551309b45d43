public enum E_EventType {

    /// <summary>
    /// None comes first, so it is 0 and the default.
    /// </summary>
    None,

    //send a message
    Messenger,

    //spawn in a ai type with a different initial spawn location
    Spawn,
}
