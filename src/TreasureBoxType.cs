/// <summary>
/// Treasure box kinds. Two spellings stand in the code: Silver/Gold for the lottery boxes and
/// Sliver/Golden in TreasureBoxModel, where Sliver shows the silver box and Golden is the box of a
/// free reward. Sliver is Silver, so a silver draw shows the silver box; Golden is its own value.
/// </summary>
public enum TreasureBoxType
{
	Undefined = 0,
	Silver,
	Gold,
	Sliver = Silver,
	Golden = 3,
}
