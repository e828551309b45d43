/*
 * Adds prefab path and skill helpers to generated armor data. Skill is comma separated and only
 * its first entry is read.
 */
using GameDataEditor;

public class ArmorSetting:GDEArmorData
{
		
	public string PrefabPath
	{
		get { return string.Format("Armors/_Models/{0}", PrefabName); }
	}

	public string SkillDesc
	{
		get { return Localization.Get("armor-skill-" + Skill.Split (',') [0]); }
		}

	public int SkillType {
		get {
			// Matches on the prefix of the first entry, so Critical,0.2 gives 1 and an unmatched
			// prefix gives -1.
			string[] skillStructure = Skill.Split (',');
			string skill = skillStructure [0];
			if (skill.StartsWith ("Attack")) {
				//Attack
				return 0;
			}
			if (skill.StartsWith ("Critical")) {
				//Critical
				return 1;
			}
			if (skill.StartsWith ("Decelerate")) {
				//Decelerate
				return 2;
			}
			return -1;
		}
	}
		
}
