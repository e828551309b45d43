using System.Collections.Generic;

/// <summary>
/// The AI side of a battle ally: its warehouse model gives the settings.
/// </summary>
public class AllyComponent : AIComponent
{
    private AllyModel _allyModel;

    public AllyModel AllyModel
    {
        get
        {
            return _allyModel;
        }
        set
        {
            _allyModel = value;
            AISetting = value.Setting;
        }
    }

    /// <summary>
    /// Enemy control point names a reinforcement walks; empty for the allies at the player's side.
    /// </summary>
    public List<string> AttackPoints { get; set; }
}
