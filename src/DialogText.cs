using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using PathologicalGames;


/// <summary>
/// HUD text that shows at most one dialog label at a time over a collider's top edge, and fades it
/// when static.
/// </summary>
public class DialogText : bl_HUDText 
{
    public enum TextType
	{
        None,
		FloatingText,
		FloatingSpriteText,
		StaticText
	};

    public Camera FpsCamera;
    private TextType Type { get; set; }
    private bl_Text _highLightUi;
    private int _count = 0;

    #region Public Funciton

    /// <summary>
    /// Make a new hud text
    /// </summary>
    /// <param name="text">text</param>
    /// <param name="trans">destination</param>
    /// <param name="color">color of text</param>
    /// <param name="size">size of text</param>
    /// <param name="type">type of text</param>
    public void NewText(string text, Transform trans, Color color, int size, TextType type)
    {
        //Check if the camera is active
        if (!FpsCamera.isActiveAndEnabled) { return; }
        //get the top position of object
        Vector3 target =
            //center of object
            trans.GetComponent<Collider>().bounds.center
                //top position
                + Vector3.up * trans.GetComponent<Collider>().bounds.size.y * 0.5f;

        Vector3 heading = target - FpsCamera.transform.position;

        //Check if is on the scene view of the camera
        if (heading.magnitude > HideDistance ||
            Vector3.Angle(FpsCamera.transform.forward, target - FpsCamera.transform.position) > MaxViewAngle)
        {
            return;
        }
        // Only one dialog text may exist, so new requests are dropped while one is live.
        if (texts.Count > 0) return;
        Type = type;
        // The size argument is ignored here; the label is always created at size 10.
        _highLightUi = NewDialogText(text, trans, color, 10, 20, 1, 1, bl_Guidance.Up);
        _count++;
        // Wraps the counter so it cannot overflow.
        if (_count > 10001) _count = 0;

    }
    public bl_Text NewDialogText(string text, Transform trans, Color color, int size, float speed, float yAcceleration, float yAccelerationScaleFactor, bl_Guidance movement)
    {
        //Create the text prefab
        GameObject obj = PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(TextPrefab).gameObject;

        bl_Text Text = obj.GetComponent<bl_Text>();     
     
        // Passing false keeps the prefab's local layout instead of its world position.
        obj.transform.SetParent(CanvasParent, false);
        Canvas canvas = obj.transform.GetChild(0).GetComponent<Canvas>();
        canvas.overridePixelPerfect = true;
        canvas.pixelPerfect = true;
        canvas.overrideSorting = true;
        // The child canvas overrides sorting so the label draws above the parent canvas.
        canvas.sortingOrder = 10;
        Text.m_Speed = speed;
        Text.m_Color = color;
        Text.m_Transform = trans;
        Text.m_text = text;
        Text.m_Size = size;
        Text.movement = movement;
        Text.Yquickness = yAcceleration;
        Text.YquicknessScaleFactor = yAccelerationScaleFactor;
      
        Text.Xcountervail = 0;
        Text.Ycountervail = 0;
        Text.Rect.anchorMax = Vector2.one * 0.5f;
        Text.Rect.anchorMin = Vector2.one * 0.5f;
        Text.Rect.anchoredPosition = Vector2.zero;
        Text.Rect.localScale = Vector3.one;
        // Starts hidden; the static-text loop in Update activates it.
        Text.gameObject.SetActive(false);
        //add text to autoDestruction list
        texts.Add(Text);
        return Text;//complete
    }

    /// <summary>
    /// Hide the hud text
    /// </summary>
    /// <param name="trans"></param>
    public void HideText(Transform trans)
    {
        var text = from t in texts
                   where trans.Equals(t.m_Transform)
                   select t;
        foreach (bl_Text b in text)
        {
            b.gameObject.SetActive(false);
            b.LayoutRoot.alpha = 0;
            // Only the first text attached to trans is hidden.
            break;
        }
    }

    #endregion Public functions

    #region Private Methods
    protected override void Update()
    {
        if (Type == TextType.FloatingText || Type == TextType.FloatingSpriteText)
        {
            base.Update();
        }
        else if (Type == TextType.StaticText)
        {
            // check if have a camera attach to hud manager
            if (FpsCamera == null || !FpsCamera.isActiveAndEnabled)
            {
                foreach (bl_Text t in texts)
                {
                    t.gameObject.SetActive(false);
                }
                return;
            }
            //Main loop
            for (int i = 0; i < texts.Count; i++)
            {
                // Each live text is reactivated every frame, so hiding with SetActive alone lasts
                // one frame; HideText also zeroes alpha.
                texts[i].gameObject.SetActive(true);
                if (texts[i].m_Transform == null)
                {
                    if (DestroyTextOnDeath)
                    {
                        texts[i].Despawn();
                        texts[i] = null;
                    }
                    texts.Remove(texts[i]);
                    // Returning after removal skips the remaining texts until the next frame.
                    return;
                }
                float _alpha = texts[i].LayoutRoot.alpha;
                // FadeSpeed is in hundredths per second; 100 fades full alpha out in one second.
                _alpha -= Time.deltaTime * (float)FadeSpeed / 100;
                if (texts[i].LayoutRoot != null) texts[i].LayoutRoot.alpha = _alpha;
                if (texts[i].LayoutRoot.alpha <= 0)
                {
                    texts[i].Despawn();
                    texts[i] = null;
                    texts.Remove(texts[i]);
                }
                else
                {
                    //Get the top position of object
                    int size = GetScreenPosition(texts[i].m_Transform);
                    //update Yquickness
                    bl_Text r = texts[i];
                    r.Yquickness += Time.deltaTime * texts[i].YquicknessScaleFactor;
                    //Get target position
                    Vector3 target =
                        //center of object
                        texts[i].m_Transform.GetComponent<Collider>().bounds.center
                            //top position
                            + Vector3.up * texts[i].m_Transform.GetComponent<Collider>().bounds.size.y * 0.5f;
                
                    Vector3 heading = target - FpsCamera.transform.position;

                    //Check if is on the scene view of the camera
                    if (heading.magnitude <= HideDistance &&
                        Vector3.Angle(FpsCamera.transform.forward, target - FpsCamera.transform.position) <= MaxViewAngle) 
                    {
                        //Vector with target pos in viewport coords
                        Vector2 position = FpsCamera.WorldToViewportPoint(target);
                        //set text
                        texts[i].m_Text.text = texts[i].m_text;
                        texts[i].m_Text.color = texts[i].m_Color;
                        //set the text position on screen
                        Vector2 Size = texts[i].Size;
                        // Offset from the viewport anchor: centred horizontally and raised by the
                        // label height plus Ycountervail.
                        Vector2 finalPos = new Vector2((position.x - Size.x * 0.5f) + texts[i].Xcountervail, -(position.y - Size.y - texts[i].Ycountervail));

                        //Apply position and set some settings to UIprefab of text
                        texts[i].Rect.anchorMin = position;
                        texts[i].Rect.anchorMax = position;
                        // Subtracting the child's local position keeps the visible text on the
                        // computed point.
                        texts[i].Rect.anchoredPosition = finalPos - (Vector2)texts[i].m_Text.transform.localPosition;
                    }                    
                }
            }
        }
    }
    /// <summary>
    /// Get the screen position value of target transform
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    protected int GetScreenPosition(Transform t)
    {
        Camera cam = FpsCamera;
        Vector3 center = t.GetComponent<Collider>().bounds.center;
        Vector3 up = Vector3.up;

        // Screen height in pixels of the collider bounds, measured from bottom to top.
        int centerScreenPos = (int)(cam.WorldToScreenPoint(center + up * t.GetComponent<Collider>().bounds.size.y * 0.5f).y -
                                    FpsCamera.WorldToScreenPoint(t.GetComponent<Collider>().bounds.center - Vector3.up * t.GetComponent<Collider>().bounds.size.y * 0.5f).y);
        return centerScreenPos;
    }
    #endregion
}
