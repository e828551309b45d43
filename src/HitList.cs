using System.Collections.Generic;

/// <summary>
/// Pooled list of hits; Sort orders them nearest first.
/// </summary>
public class HitList : List<HitInfo>
{
    public void Reserve(int count)
    {
        if (Capacity < count)
        {
            Capacity = count;
        }
    }

    public new void Sort()
    {
        base.Sort((a, b) => a.distance.CompareTo(b.distance));
    }
}
