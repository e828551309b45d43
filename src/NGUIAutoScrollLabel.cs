/*
 * A clipping panel that scrolls its label sideways, back and forth, whenever the label is wider
 * than the clip region. initialize runs on every update and rebuilds the attached or added
 * UIScrollView only when the label text changes. It also reports whether the label needs to
 * scroll. OnUpdate switches between waiting Interval seconds and scrolling until the content needs
 * constraining.
 */
using UnityEngine;

public class NGUIAutoScrollLabel : UIPanel
{
    public UILabel Label;

    public float Interval = 1f;

    private string text;

    private UIScrollView uiScrollView;

    private bool running = false;

    private float time = 0f;

    private int direction = -1;

    [ContextMenu("Initialize")]
    private void Initialize()
    {
        Label = GetComponentInChildren<UILabel>();
        clipping = UIDrawCall.Clipping.SoftClip;
    }

    protected override void OnStart()
    {
        base.OnStart();

        if (!Application.isPlaying)
            return;

        if (!Label)
        {
            Debug.LogError("Unspecified Label!", gameObject);
            return;
        }

        initialize();
    }

    private bool initialize()
    {
        if (!Label)
        {
            return false;
        }

        // For example, a label 300 wide in a region 200 wide (z) scrolls with a left pivot, while
        // a narrower label stays centred and never scrolls.
        bool toScroll = Label.width > finalClipRegion.z;

        if (Label.text != text)
        {
            uiScrollView = gameObject.GetComponent<UIScrollView>();
            if (!uiScrollView)
                uiScrollView = gameObject.AddComponent<UIScrollView>();
            uiScrollView.contentPivot = toScroll ? UIWidget.Pivot.Left : UIWidget.Pivot.Center;
            uiScrollView.movement = UIScrollView.Movement.Horizontal;
            uiScrollView.dragEffect = UIScrollView.DragEffect.None;
            uiScrollView.restrictWithinPanel = true;

            uiScrollView.ResetPosition();

            text = Label.text;
        }

        return toScroll;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        if (!initialize())
            return;

        if (running)
        {
            uiScrollView.Scroll(Time.deltaTime * direction);

			var bounds = uiScrollView.bounds;
			var offset = CalculateConstrainOffset(bounds.min, bounds.max);

            // Scrolling stops as soon as the bounds need a non-zero constrain offset, which
            // happens when the label edge reaches the panel edge.
            running = offset.sqrMagnitude <= 0.0f;
        }
        else
        {
            // A time of zero means the pause has not started yet, so the current time is recorded
            // first.
            if (time <= 0f)
            {
                time = Time.time;
            }
            else if (Time.time - time >= Interval)
            {
                // direction starts at -1, so the first run scrolls with +1, and each later run
                // reverses.
                direction = direction != 1 ? 1 : -1;
                running = true;
                time = 0;
            }
        }
    }
}
