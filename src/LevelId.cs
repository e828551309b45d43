/// <summary>
/// Wraps a string as a level identifier, exposes it through Value, and converts implicitly to a
/// SettingsID built from that same string.
/// </summary>
public class LevelId : BaseSettingsID
	{
		//-------------------------------------------------------
		public LevelId(string inValue) : base(inValue) { }
		
		//-------------------------------------------------------
		public string Value { get { return (string)DataValue; } }
		
		//-------------------------------------------------------
		public static implicit operator SettingsID(LevelId @this)
		{
			return new SettingsID(@this.Value);
		}
	}
