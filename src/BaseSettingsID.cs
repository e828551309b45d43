/// <summary>
/// Identifier of a settings asset. Two ids are equal when their values are equal, whatever their
/// class, so a LevelId and a SettingsID with the same text match.
/// </summary>
public class BaseSettingsID
{
	public BaseSettingsID(object inValue)
	{
		DataValue = inValue;
	}

	public object DataValue { get; private set; }

	public override bool Equals(object obj)
	{
		var other = obj as BaseSettingsID;
		return other != null && Equals(DataValue, other.DataValue);
	}

	public override int GetHashCode()
	{
		return DataValue == null ? 0 : DataValue.GetHashCode();
	}

	public override string ToString()
	{
		return DataValue == null ? string.Empty : DataValue.ToString();
	}
}

/// <summary>
/// Plain string identifier of a settings asset.
/// </summary>
public class SettingsID : BaseSettingsID
{
	public SettingsID(string inValue) : base(inValue) { }
}
