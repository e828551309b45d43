using System.Collections.Generic;
using System.Linq;
using GameDataEditor;
using UnityEngine;

/// <summary>
/// Popup over the warehouse for one item: its fragments against what the next advance needs, the
/// advanced stats (DetailCompos, filled by the model state that opens it) and the map levels that
/// drop its fragments, each with a Go button (FragmentMapItem). It opens again when the player
/// comes back to the warehouse from one of those levels, until it is closed.
/// </summary>
public class FragmentViewPage : BaseViewPage
{
    public static FragmentViewPage Instance { get; private set; }

    public UILabel LblName;
    public UILabel LblFragments;
    public UIProgressBar FragmentsProgress;
    public CompoController[] DetailCompos;
    public UIGrid MapList;

    private void Awake()
    {
        Instance = this;
    }

    public override void BeginShow()
    {
        base.BeginShow();
        WarehouseViewPage.Instance.IsShowingFragmentView = true;
    }

    public void ModelToView(BaseItemModel model)
    {
        LblName.text = model.LocalizedName;
        // Fully advanced items need no more fragments (NextLevelFragments 0) and show MAX.
        int need = model.NextLevelFragments;
        LblFragments.text = need > 0 ? model.CurrentFragments + "/" + need : "MAX";
        FragmentsProgress.value = need > 0 ? Mathf.Clamp01((float) model.CurrentFragments / need) : 1f;

        foreach (Transform child in MapList.transform.Cast<Transform>().ToList())
        {
            UIPrefabPoolManager.Despawn(child.gameObject);
        }
        foreach (var level in DropLevels(model))
        {
            GameObject go = UIPrefabPoolManager.Spawn("FragmentMapItem");
            go.GetComponent<FragmentMapItem>().SetValue(level);
            go.transform.SetParent(MapList.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
        }
        MapList.Reposition();
    }

    /// <summary>
    /// The levels whose drop table (map id "chapter_number_type") holds this item's fragments.
    /// </summary>
    private static IEnumerable<GDEMapLevelData> DropLevels(BaseItemModel model)
    {
        List<string> keys;
        if (!GDEDataManager.GetAllDataKeysBySchema("MapLevel", out keys) || keys == null)
        {
            yield break;
        }
        foreach (var key in keys)
        {
            GDEMapLevelData level;
            if (!GDEDataManager.DataDictionary.TryGetCustom(key, out level) || level == null)
            {
                continue;
            }
            var drops = ItemsDataBase.Instance.FindDropDownsById(level.Chapter + "_" + level.Number + "_" + level.Type);
            if (drops.Any(d => d.ItemType == (int) model.Type && d.ItemKey == model.ID))
            {
                yield return level;
            }
        }
    }

    public void OnBtnCloseClick()
    {
        WarehouseViewPage.Instance.IsShowingFragmentView = false;
        UIManager.Instance.ClosePopPage(this);
    }
}
