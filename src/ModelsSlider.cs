/*
 * Builds a strip of item sprites for one showcase type by cloning a hidden template, keeps the
 * clones cached across calls, and enlarges whichever sprite the scroll view centers. Show reuses
 * or creates sprites, repositions the grid and centers the requested index. OnCenter then reports
 * the centered index through ShowModels by parsing the two-digit prefix written into each sprite's
 * name. Red-dot badges are set whenever sprites are filled. RefreshReddot only raises a flag, and
 * Update acts on it later.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ModelsSlider : MonoBehaviour
{
    public UISprite Sprite;
    public UIGrid Grid;
    public UIScrollView Slider;

    public Action<int> ShowModels;
    public float ScaleOnCenter = 1.0f;

    private bool _onCenterEvent = false;
    private Transform _gridTrans;
    private ItemTypes _itemType;
    /// <summary>
    /// Sprites keyed by their position in the showcase list. Entries are never removed, so later
    /// Show calls reuse them and hide the ones not needed.
    /// </summary>
    private readonly Dictionary<int, UISprite> _cachedBguiSprites = new Dictionary<int, UISprite>();
    private bool _needRefreshDot = false;

    public Transform CachedUiGridTransform { get { return _gridTrans ?? (_gridTrans = Grid.transform); } }

    private void Awake()
    {
        Sprite.gameObject.SetActive(false);
    }

    public void Show(int current, ItemTypes type)
    {
        _needRefreshDot = false;
        // OnCenter is hooked only when no handler is set, so an existing handler is kept.
        if (Slider.centerOnChild && Slider.centerOnChild.onCenter == null)
        {
            Slider.centerOnChild.onCenter = OnCenter;
        }
        _itemType = type;
        var models = ItemsDataBase.Instance.GetAllItemsByShowcase(type);
        // ShowModels is muted during this programmatic centering, so the initial CenterOn does not
        // report a selection.
        _onCenterEvent = false;
        CreateModelSprite(_cachedBguiSprites.Count, models);
        Grid.Reposition();
        // current must be an index that already has a cached sprite.
        Slider.centerOnChild.CenterOn(_cachedBguiSprites[current].transform);
        _onCenterEvent = true;
    }

    private void CreateModelSprite(int start, BaseItemModel[] models)
    {
        for (var i = start; i < models.Length; i++)
        {
            var uiSprite = Instantiate(Sprite);
            var uiSpriteTransform = uiSprite.cachedTransform;
            uiSpriteTransform.SetParent(CachedUiGridTransform);
            uiSpriteTransform.localPosition = Vector3.zero;
            uiSpriteTransform.localScale = Vector3.one;
            uiSpriteTransform.gameObject.SetActive(true);
            _cachedBguiSprites.Add(i, uiSprite);
        }

        // Cached sprites beyond the current list are hidden. For example, with 8 cached and 5
        // models, indices 5 to 7 are deactivated.
        for (int j = 0; j < start; j++)
        {
            _cachedBguiSprites[j].cachedGameObject.SetActive(j < models.Length);
        }
        var dic = ReddotManager.Instance.CheckWarehouseDotByType(_itemType);
        for (var i = 0; i < models.Length; i++)
        {
            var uiSprite = _cachedBguiSprites[i];
            // The D2 prefix, such as "03-", is what OnCenter reads back as the index.
            uiSprite.name = String.Format("{0:D2}-{1}|{2}", i, models[i].PName, models[i].EName);
            uiSprite.spriteName = models[i].PName;

            var item = uiSprite.GetComponent<SliderItem>();
            if (item == null) continue;

            if (dic.ContainsKey(models[i].ID) && dic[models[i].ID] > 0)
            {
                item.Reddot.SetActive(true);
                item.ReddotLabel.text = dic[models[i].ID].ToString();
            }
            else
            {
                item.Reddot.SetActive(false);
            }
        }
    }

    private void OnCenter(GameObject centeredObject)
    {
        foreach (var pair in _cachedBguiSprites)
        {
            pair.Value.transform.DOScale(Vector3.one, 0.25f);
            Vector3 temp_position = pair.Value.transform.localPosition;
            pair.Value.transform.DOLocalMove(temp_position, 0.3f);
        }
        centeredObject.transform.DOScale(Vector3.one * ScaleOnCenter, 0.25f);
        if (_onCenterEvent && ShowModels != null) ShowModels(int.Parse(centeredObject.name.Substring(0, 2)));
    }

    private void Update()
    {
        // Runs at most once every 30 frames, and only while a refresh is pending and the red-dot
        // manager is ready. It then clears the flag.
        if (Time.frameCount % 30 == 0 && _needRefreshDot && ReddotManager.Instance.IsReady)
        {
            var models = ItemsDataBase.Instance.GetAllItemsByShowcase(_itemType);
            var dic = ReddotManager.Instance.CheckWarehouseDotByType(_itemType);
            for (var i = 0; i < models.Length; i++)
            {
                var uiSprite = _cachedBguiSprites[i];
                var item = uiSprite.GetComponent<SliderItem>();
                if (item != null)
                {
                    if (dic.ContainsKey(models[i].ID) && dic[models[i].ID] > 0)
                    {
                        item.Reddot.SetActive(true);
                        item.ReddotLabel.text = dic[models[i].ID].ToString();
                    }
                    else
                    {
                        item.Reddot.SetActive(false);
                    }
                }
            }
            _needRefreshDot = false;
        }
    }

    public void RefreshReddot()
    {
        _needRefreshDot = true;
    }
}
