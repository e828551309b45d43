/// <summary>
/// Treasure box kinds. Two spellings stand in the code: Silver/Gold for the lottery boxes and
/// Sliver/Golden in TreasureBoxModel, where Sliver shows the silver box and Golden is the box of a
/// free reward; they are distinct values.
/// </summary>
public enum TreasureBoxType
{
	Undefined = 0,
	Silver,
	Gold,
	Sliver,
	Golden,
}
