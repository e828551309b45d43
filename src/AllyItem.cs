/*
 * Fills the player panel on the prepare page. It sets the level and name labels, builds a 3D model
 * of the equipped armor under Target0 and, for the ally equipped in slot 1, builds its model under
 * Target1 and fills an AllyInfoItem. Old models are destroyed before new ones are built. The
 * placeholder Ally1 is shown only when no slot-1 ally is found. The stored ally index is what
 * OnLeftItemClick passes on to the prepare page.
 */
using UnityEngine;

public class AllyItem : MonoBehaviour 
{
	public UILabel PlayerLevel;
	public UILabel PlayerName;
	public Transform Target0;
	public Transform Target1;
	public GameObject Ally1;
	public AllyInfoItem AllyInfoItem1;
	/// <summary>
	/// Stays -1 until SetValue finds a slot-1 ally, and then holds that ally's sortIndex.
	/// </summary>
	private int Ally1Index = -1;

	public void SetValue()
	{
        PlayerLevel.text = "Lv."+GameManager.PlayerLevel;
        PlayerName.text = GameManager.PlayerName;

        bool hasAlly = false;
        bool hasAlly2 = false;

        // Reset on each call, so a click after the ally is unequipped does not reopen a stale
        // ally.
        Ally1Index = -1;

        // DestroyImmediate removes the previous models at once, so the fresh instances are the
        // only children of each target.
        foreach (Transform child0 in Target0)
        { GameObject.DestroyImmediate(child0.gameObject); }
        foreach (Transform child1 in Target1)
        { GameObject.DestroyImmediate(child1.gameObject); }

        ArmorModel amc = ItemsDataBase.Instance.GetEquipedArmor();
        if(amc != null)
        {
            SetPlayer(amc.ID, Target0);
        }

        AllyModel[] ams = ItemsDataBase.Instance.GetEquipedAllies();
        for (int i = 0; i < ams.Length; i++)
        {
            // Only allies with IdxEquiped 1 are shown. If several match, each adds a model, but
            // the last one in the array sets the labels and the index.
            if(ams[i] != null && ams[i].IdxEquiped==1)
            {
                hasAlly = true;
                Ally1Index = ams[i].sortIndex;
                SetAlly(i + 1, ams[i], Target1);
                // DPS is formatted with N0, so for example 1234.5 becomes "1,235" under a culture
                // that uses comma grouping.
                AllyInfoItem1.SetValue(ams[i].Description, ams[i].LocalizedName,ams[i].CurrentParam(AllyModel.Attributes.DPS).ToString("N0"),ams[i].PName,Ally1Index);
            }
        }
        Ally1.SetActive(!hasAlly);
        AllyInfoItem1.gameObject.SetActive(hasAlly);
    }

    void SetPlayer(string armorId, Transform target)
    {
        var data = ItemsDataBase.Instance.GetArmorData(armorId) as ArmorSetting;        
        GameObject obj = Resources.Load<GameObject>(data.PrefabPath);
        // The prefab is kept inactive while it is copied, so the copy starts inactive and only
        // wakes after it is parented and placed. The prefab is reactivated at the end.
        obj.SetActive(false);
		Transform tf = obj == null ? null : GameObjectUtils.Instantiate(obj).transform;
        if (tf)
        {
            tf.SetParent(target);
            tf.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			tf.localScale = new Vector3(40,40,40);
            tf.localPosition = new Vector3(0, 0, 0);
            tf.gameObject.SetActive(true);
            Layer.Set(tf.gameObject, UIMapState.UIModelLayer);
        }
        obj.SetActive(true);
    }

    void SetAlly(int allyIndex,AllyModel ally, Transform target)
    {

		var data = ItemsDataBase.Instance.GetAIData(ally.ID) as AllySetting;
		// Ally UI models come from a separate prefab whose path is the setting's PrefabPath with
		// "_UI" appended.
		GameObject obj = Resources.Load<GameObject>(data.PrefabPath+"_UI");
        obj.SetActive(false);
		Transform tf = obj == null ? null : GameObjectUtils.Instantiate(obj).transform;
		if (tf) {
            tf.SetParent(target);
            tf.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            tf.localScale = new Vector3(40, 40, 40);
            tf.localPosition = new Vector3(0, 0, 0);
			tf.gameObject.SetActive(true );
			// Gives the equipped AllyModel to the instance's AgentAlly so the shown model reflects
			// that ally. The prefab must carry an AgentAlly component.
			tf.GetComponent<AgentAlly>().AllyComponent.AllyModel = ally;
            Layer.Set(tf.gameObject, UIMapState.UIModelLayer);
		}
		obj.SetActive(true);
	}

	public void OnLeftItemClick()
	{
		// Sends -1 when the last SetValue found no slot-1 ally.
		UIManager.Instance.PrepareViewPage.OnWeaponClick(ItemTypes.Ally, Ally1Index);
	}
}
