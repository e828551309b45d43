/// <summary>
/// Delegate type for handlers that take a Data object and return nothing.
/// </summary>
public delegate void DataDelegate(Data data);
