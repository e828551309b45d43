/*
 * Defines the WavesID key type and a settings asset holding a WaveModel array. Its ID is rebuilt
 * from the asset's Unity object name on each enable.
 */
using UnityEngine;

public class WavesID : BaseSettingsID
{
	public WavesID(string inValue) : base(inValue)
	{
	}
}

public class WavesSettings : SettingsT<WavesID> 
{
	public const string			CATEGORY_TYPE		= "Waves";

	[SerializeField]
	WaveModel[] 				_waves;
	public WaveModel[] Waves 	{ get { return _waves; } set { _waves = value; } }

	public override string CategoryType
	{
		get { return CATEGORY_TYPE; }
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		ID = new WavesID(name);
	}
}
