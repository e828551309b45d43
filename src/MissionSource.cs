/// <summary>
/// Wraps a Data value, remembers its value at construction, and adds or removes change handlers on
/// it by key; the first handler bound to a key is the one kept.
/// </summary>
public class MissionSource
{
    public int original;
    public Data data;

    public MissionSource(Data data)
    {
        this.data = data;
        original = data.Value;
    }

    public void Bind(string key, DataDelegate del)
    {
        if (!data.OnCollect.ContainsKey(key))
            data.OnCollect.Add(key, del);
    }

    public void Unbind(string key)
    {
        data.OnCollect.Remove(key);
    }
}
