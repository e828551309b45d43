/// <summary>
/// AI is 0 and Event 1, so reordering changes saved values.
/// </summary>
[System.Serializable]
public enum E_SpawnType {

    /// <summary>
    /// Spawn in AI
    /// </summary>
    AI,

    /// <summary>
    /// Event
    /// </summary>
    Event,
};
