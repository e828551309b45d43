/*
 * Keeps name-and-level tags on screen above world objects, using pooled tag_Text instances stored
 * by integer id. NewText and NewTagText spawn a hidden tag and return its id, and HideText
 * despawns one. The Type set by the last NewText call decides how Update treats all tags. Floating
 * types defer to the base class, while static tags are placed over each target's collider, faded
 * out and despawned. OnDisable despawns every tag.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class TagText : bl_HUDText
{
    // Text's type.
    public enum TextType
    {
        /// <summary>
        /// text not been used.
        /// </summary>
        None = 0,
        /// <summary>
        /// Floating Text when receive damage.
        /// </summary>
        FloatingText = 1,
        FloatingSpriteText = 2,
        /// <summary>
        /// Static text like name tag.
        /// </summary>
        StaticText = 3
    }

    private TextType Type { get; set; }

    tag_Text highLightUI;


    // Count of HUD text. 
    int count;

    // Mainly camera transform.
    public Camera fpsCamera;

    int index;
    System.Collections.Generic.Dictionary<int, tag_Text> tagTexts =
        new System.Collections.Generic.Dictionary<int, tag_Text>();


    /// <summary>
    /// Create new hud text.
    /// </summary>
    public int NewText (string name, string level, Transform trans, Color nameColor, Color levelColor, int size, TextType type)
    {
        // Returns -1 with no tag created while the camera is inactive. Ids from NewTagText start
        // at 1, so -1 never clashes with one.
        if (!fpsCamera.isActiveAndEnabled) return -1;
        Type = type;
        int id = NewTagText(name, level, trans, nameColor, levelColor, 10, 20, 1, 1, bl_Guidance.Up);
        ++count;
        if (count > 10001)
            count = 0;
        return id;
    }


    /// <summary>
    /// Create new tag text.
    /// </summary>
    public int NewTagText (
            string nameText, string levelText, Transform trans, Color nameColor, Color levelColor, int size, float speed,
            float yAcceleration, float yAccelerationScaleFactor, bl_Guidance movement)
    {
        // Pre-increment makes the first id 1, and each call yields a new key, so Add does not
        // collide.
        ++index;
        GameObject go = PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(TextPrefab).gameObject;
        tag_Text hud_text = go.GetComponent<tag_Text>();

        go.transform.SetParent(CanvasParent, false);

        hud_text.m_Speed = speed;
        hud_text.NameColor = nameColor;
        hud_text.LevelColor = levelColor;

        hud_text.m_Transform = trans;
        hud_text.m_text = nameText;
        hud_text.levelText = levelText;
        hud_text.m_Size = size;
        hud_text.movement = movement;
        hud_text.Yquickness = yAcceleration;
        hud_text.YquicknessScaleFactor = yAccelerationScaleFactor;
        hud_text.Xcountervail = 0;
        hud_text.Ycountervail = 0;
        // The tag is spawned inactive and anchored at bottom centre; Update shows it and sets its
        // real anchors.
        hud_text.gameObject.SetActive(false);
        hud_text.Rect.anchorMax = new Vector2(0.5f, 0);
        hud_text.Rect.anchorMin = new Vector2(0.5f, 0);
        hud_text.Rect.anchoredPosition = Vector2.zero;
        hud_text.Rect.localScale = Vector3.one;

        int id = index;
        tagTexts.Add(id, hud_text);

        return id;
    }

    public void HideText(int id)
    {
        // Unknown ids are ignored. A found tag gets zero alpha before it is returned to the pool.
        if (tagTexts.ContainsKey(id))
        {
            tag_Text tagText;
            tagTexts.TryGetValue(id, out tagText);
            if(tagText != null)
            {
                tagText.NameColor.a = 0f;
                tagText.Despawn();
                tagTexts[id] = null;
                tagTexts.Remove(id);
            }
        }
    }

    protected override void Update()
    {
        if (Type == TextType.FloatingText || Type == TextType.FloatingSpriteText)
        {
            base.Update() ;
        }
        else if(Type == TextType.StaticText)
        {
            // Without an active camera the tags are only hidden and stay in the map, so they
            // reappear when the camera returns.
            if (fpsCamera == null || !fpsCamera.isActiveAndEnabled)
            {
                foreach (var id in tagTexts.Keys)
                {
                    tagTexts[id].gameObject.SetActive(false);
                }
                return ;
            }

            // Keys are copied because entries are removed during the loop.
            foreach (var id in new System.Collections.Generic.List<int>(tagTexts.Keys))
            {
                tagTexts[id].gameObject.SetActive(true);
                // A destroyed target removes its tag, which is despawned only when
                // DestroyTextOnDeath is set. The break ends this frame's pass.
                if (tagTexts[id].m_Transform == null)
                {
                    if (DestroyTextOnDeath)
                    {
                        tagTexts[id].Despawn();
                        tagTexts[id] = null;
                    }
                    tagTexts.Remove(id);
                    break;
                }
                tag_Text hud_text = tagTexts[id];
                // Alpha drops by deltaTime*FadeSpeed/100 each frame. So FadeSpeed 50 removes 0.5
                // per second, and a fully opaque tag lasts 2 seconds.
                hud_text.NameColor -= new Color(0, 0, 0, (Time.deltaTime * FadeSpeed) / 100);
                hud_text.LevelColor -= new Color(0, 0, 0, (Time.deltaTime * FadeSpeed) / 100);
                if(tagTexts[id].LayoutRoot != null)
                {
                    tagTexts[id].LayoutRoot.alpha = tagTexts[id].NameColor.a;
                }
                if (tagTexts[id].NameColor.a <= 0)
                {
                    tagTexts[id].Despawn();
                    tagTexts[id] = null;
                    tagTexts.Remove(id);
                }
                else
                {
                    int yOffset = ScreenPosition(tagTexts[id].m_Transform);
                    tag_Text hud_text2 = tagTexts[id];
                    hud_text2.Yquickness += Time.deltaTime * tagTexts[id].YquicknessScaleFactor;
                    // Targets need a Collider; the tag aims at the top centre of its bounds.
                    var bounds = tagTexts[id].m_Transform.GetComponent<Collider>().bounds;
                    var center = bounds.center + Vector3.up * tagTexts[id].m_Transform.GetComponent<Collider>().bounds.size.y * 0.5f;
                    var dir = center - fpsCamera.transform.position;
                    // The tag is updated only within HideDistance and within MaxViewAngle of the
                    // camera's forward direction; otherwise it keeps its last position.
                    if ((dir.magnitude <= HideDistance)
                        && Vector3.Angle(fpsCamera.transform.forward, (center - fpsCamera.transform.position)) <= MaxViewAngle)
                    {
                        // The anchors go to the viewport point of the target's top, and the
                        // anchored offset centres the tag horizontally using its size.
                        var pp = (Vector2)fpsCamera.WorldToViewportPoint(center);
                        tagTexts[id].m_Text.text = tagTexts[id].m_text;
                        var size = tagTexts[id].Size;

                        tagTexts[id].LevelText.text = tagTexts[id].levelText;
                        var p = new Vector2(pp.x - size.x * 0.5f + tagTexts[id].Xcountervail, -(pp.y - size.y - tagTexts[id].Ycountervail));
                        tagTexts[id].Rect.anchorMax = pp;
                        tagTexts[id].Rect.anchorMin = pp;
                        tagTexts[id].Rect.anchoredPosition = p;
                        tagTexts[id].m_Text.color = Color.yellow;
                        tagTexts[id].LevelText.color = Color.white;
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Returns the on-screen pixel height of the collider's bounds: the screen y of their top
    /// centre minus that of their bottom centre.
    /// </summary>
    protected int ScreenPosition(Transform t)
    {
        var fpsCamera = this.fpsCamera;
        var p = t.GetComponent<Collider>().bounds.center;
        var p2 = Vector3.up;
        var y = fpsCamera.WorldToScreenPoint(p + p2 * t.GetComponent<Collider>().bounds.size.y * .5f).y - fpsCamera.WorldToScreenPoint(t.GetComponent<Collider>().bounds.center - Vector3.up * t.GetComponent<Collider>().bounds.size.y * .5f).y;
        return (int)y;

    }

    protected override void OnDisable()
    {
        // Every tag is despawned and the map emptied, iterating a key copy since entries are
        // removed.
        foreach (var id in new System.Collections.Generic.List<int>(tagTexts.Keys))
        {
            tagTexts[id].Despawn();
            tagTexts[id] = null;
            tagTexts.Remove(id);
        }
    }
}
