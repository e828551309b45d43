/*
 * Drives a stepped slider that picks one of several items. It builds one background marker per
 * item in a grid and sizes the track and collider to the item count. It reports index changes
 * through onChange and the ShowItems callback. Show must run before index changes are reported,
 * because it sets the step count and turns on event handling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemsSlider : MonoBehaviour
{
    // public vars

    public UISprite bgSprite;
    public UIWidget bgWidget;
    public UIGrid grid;
    public UISlider slider;

    public EventDelegate onChange = new EventDelegate();
    public EventDelegate onCenter = new EventDelegate();

    // private vars

    private bool onChangeEvent;
    /// <summary>
    /// Key 0 holds the template sprite. Each other key is the item index of a cloned marker, kept
    /// so later calls can reuse it.
    /// </summary>
    private Dictionary<int, UISprite> cachedBGUISprites = new Dictionary<int, UISprite>();
    /// <summary>
    /// Starts at -1 so that any real index counts as a change.
    /// </summary>
    private int lastIndex = -1;
    public Action<int> ShowItems;

    // built-in func

    private void Awake()
    {
        cachedBGUISprites.Add(0, bgSprite);
        EventDelegate.Add(slider.onChange, OnChange);
    }

    // public func
    public void Show(int current, int length)
    {
        // With zero or one item there is nothing to choose, so the slider is hidden.
        if (length <= 1)
        {
            slider.gameObject.SetActive(false);
        }
        else
        {
            slider.gameObject.SetActive(true);
            // Event handling stays off while the slider is rebuilt, so changes made during setup
            // don't count as user selections.
            onChangeEvent = false;
            CreateBGUISprites(cachedBGUISprites.Count, length);
            // The track spans the gaps between markers: a cellWidth of 100 with 5 items gives 400.
            bgWidget.width = Mathf.RoundToInt(grid.cellWidth * (length - 1));
            bgWidget.autoResizeBoxCollider = false;
            bgWidget.gameObject.GetComponent<BoxCollider>().size = new Vector3(grid.cellWidth * length, grid.cellHeight * 2, 0f);
            slider.foregroundWidget.width = bgWidget.width;
            grid.Reposition();
            slider.ForceUpdate();
            slider.numberOfSteps = length;
            // Maps the index onto 0..1. For example, current 2 of 5 items gives 0.5.
            slider.value = (float)current / (length - 1);
            // Records the starting index so that the first report happens only after a real
            // change.
            lastIndex = index;
            onChangeEvent = true;
        }
    }

    // private func
    private Transform gridTrans;
    public Transform cachedUIGridTransform
    {
        get
        {
            if (gridTrans == null)
            {
                gridTrans = grid.transform;
            }
            return gridTrans;
        }
    }

    private void CreateBGUISprites(int start, int end)
    {
        for (int i = start; i < end; i++)
        {
            UISprite bgItem = Instantiate<UISprite>(bgSprite);
            Transform bgItemTrans = bgItem.cachedTransform;
            bgItemTrans.SetParent(cachedUIGridTransform);
            bgItemTrans.localPosition = Vector3.zero;
            bgItem.name = string.Format("{0:D2}", i);
            bgItemTrans.localScale = Vector3.one;
            cachedBGUISprites.Add(i, bgItem);
        }

        // Existing markers are reused and shown only if their index falls below the new item
        // count.
        for (int i = 0; i < start; i++)
        {
            cachedBGUISprites[i].cachedGameObject.SetActive(i < end);
        }
    }

    private void OnChange()
    {
        if (onChangeEvent)
        {
            // Fires only when the rounded step differs from the last reported one, so small value
            // changes inside one step are ignored.
            if (index != lastIndex)
            {
                lastIndex = index;
                onChange.Execute();
                if (ShowItems != null) ShowItems(index);
            }
        }
    }

    // property
    public int index
    {
        get
        {
            // Turns the 0..1 value back into a step: 0.5 with 5 steps gives 2.
            return Mathf.RoundToInt(slider.value * (slider.numberOfSteps - 1));
        }
        set
        {
            // The setter also raises onCenter after moving the slider.
            slider.value = (float)value / (slider.numberOfSteps - 1);
            onCenter.Execute();
        }
    }
}
