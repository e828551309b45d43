/*
 * Shows a single pooled name, level and HP tag over a target and places it on the canvas each
 * frame relative to the main camera. ShowTagBar finds a camera tagged MainCamera if none is set,
 * returns null when a camera is set but inactive, and otherwise builds a tag through NewTagText
 * and keeps it as the current one. Update hides the tag while the camera is unusable, despawns it
 * when its target is gone and DestroyTextOnDeath is set, and otherwise anchors it above the
 * target's collider while the target is within HideDistance and MaxViewAngle. ChangeHP and
 * ChangeArmor forward values to the tag. Zero HP despawns the tag, while zero armor only hides it.
 */
using PathologicalGames;
using System.Linq;
using UnityEngine;

public class TagBarManager : bl_HUDText
{
    public Camera fpsCamera;

    public float HPBarHeight = 3.31f;

    /// <summary>
    /// ShowTagBar overwrites this, so Update, ChangeHP, ChangeArmor and HideTagBar act only on the
    /// latest tag.
    /// </summary>
    private tag_Text highLightUI;

    /// <summary>
    /// Decided in Update and applied to the tag's GameObject at the end of each frame.
    /// </summary>
    private bool _isShowTag;

    public tag_Text ShowTagBar(int enemyType, string name, string level, Transform trans, Color nameColor, Color levelColor, int size, float hpPercent)
    {
        if (fpsCamera == null)
        {
            // Camera.allCameras lists only enabled cameras, and the first one tagged MainCamera is
            // kept.
            foreach (Camera camera in Camera.allCameras.Where((Camera cam) => cam.tag.Equals("MainCamera")))
            {
                fpsCamera = camera;
                break;
            }
        }
        if ((bool)fpsCamera && !fpsCamera.isActiveAndEnabled)
        {
            return null;
        }
        // Size, speed and Y acceleration are fixed here at 10, 20, 1 and 1, whatever size argument
        // ShowTagBar received.
        highLightUI = NewTagText(enemyType, name, level, trans, nameColor, levelColor, 10, 20f, 1f, 1f, bl_Guidance.Up, hpPercent);
        return highLightUI;
    }

    public void HideTagBar()
    {
        if (highLightUI != null)
        {
            highLightUI.Despawn();
            highLightUI = null;
        }
    }

    public tag_Text NewTagText(int enemyType, string nameText, string levelText, Transform trans, Color nameColor, Color levelColor, int size, float speed, float yAcceleration, float yAccelerationScaleFactor, bl_Guidance movement, float hpPercent)
    {
        GameObject gameObject = PoolManager.Pools["POOL_WILL_DESTROY"].Spawn(TextPrefab).gameObject;
        tag_Text component = gameObject.GetComponent<tag_Text>();
        component.m_Speed = speed;
        component.NameColor = nameColor;
        component.LevelColor = levelColor;
        component.m_Transform = trans;
        component.m_text = nameText;
        component.levelText = levelText;
        component.m_Size = size;
        component.movement = movement;
        component.Yquickness = yAcceleration;
        component.YquicknessScaleFactor = yAccelerationScaleFactor;
        component.Xcountervail = 0f;
        component.Ycountervail = 0f;
        // Spawned inactive with IsInit set, so nothing is visible until Update has checked the
        // camera and the range.
        component.gameObject.SetActive(false);
        component.IsInit = true;
        component.ShowEnemyType(enemyType);
        component.ChangeHp(hpPercent);
        // With worldPositionStays false the prefab keeps its local layout under the canvas. The
        // lines below then centre it at the middle anchors until Update moves it.
        gameObject.transform.SetParent(CanvasParent, false);
        component.Rect.anchorMax = Vector2.one * 0.5f;
        component.Rect.anchorMin = Vector2.one * 0.5f;
        component.Rect.anchoredPosition = Vector2.zero;
        component.Rect.localScale = Vector3.one;
        return component;
    }

    public void ChangeHP(float hpPercent)
    {
        if (highLightUI != null)
        {
            highLightUI.ChangeHp(hpPercent);
            // Only exactly zero despawns the tag. Any other value, however small, leaves it in
            // place.
            if (hpPercent == 0f)
            {
                highLightUI.ChangeHp(0f);
                highLightUI.Despawn();
                highLightUI = null;
            }
        }
    }

    public void ChangeArmor(float armorPercent)
    {
        if (highLightUI != null)
        {
            highLightUI.ChangeArmor(armorPercent);
            if (armorPercent == 0f)
            {
                highLightUI.ChangeArmor(0f);
                // The reference is kept, so Update will activate the tag again on its next frame
                // if the target is in view.
                highLightUI.gameObject.SetActive(false);
            }
        }
    }

    private void OnEnable()
    {
        Camera[] allCameras = Camera.allCameras;
        foreach (Camera cam in allCameras)
        {
            // Stricter than the search in ShowTagBar, since the camera's name must also start with
            // "Main".
            if (cam.tag.Equals("MainCamera") && cam.name.StartsWith("Main"))
            {
                fpsCamera = cam;
                break;
            }
        }
    }

    /// <summary>
    /// Gives the collider's on-screen height in pixels as the screen Y of its top centre minus that
    /// of its bottom centre. For example, a top at 540 and a bottom at 300 gives 240. It needs a
    /// Collider on t and a set fpsCamera.
    /// </summary>
    protected int ScreenPosition(Transform t)
    {
        Vector3 center = t.GetComponent<Collider>().bounds.center;
        Vector3 up = Vector3.up;
        Vector3 size = t.GetComponent<Collider>().bounds.size;
        return (int)(fpsCamera.WorldToScreenPoint(center + up * size.y * 0.5f).y - fpsCamera.WorldToScreenPoint(t.GetComponent<Collider>().bounds.center - Vector3.up * t.GetComponent<Collider>().bounds.size.y * 0.5f).y);
    }

    protected override void Update()
    {
        if (highLightUI == null)
        {
            return;
        }
        // IsInit is set again so the tag is treated as new once the camera becomes usable.
        if (fpsCamera == null || !fpsCamera.isActiveAndEnabled)
        {
            _isShowTag = false;
            highLightUI.gameObject.SetActive(false);
            highLightUI.IsInit = true;
            return;
        }
        if (highLightUI.IsInit)
        {
            _isShowTag = true;
            highLightUI.IsInit = false;
        }
        // Unity's null check is also true for a destroyed target. Without DestroyTextOnDeath the
        // tag keeps its last active state.
        if (highLightUI.m_Transform == null)
        {
            if (DestroyTextOnDeath)
            {
                highLightUI.Despawn();
                highLightUI = null;
            }
            return;
        }
        ScreenPosition(highLightUI.m_Transform);
        // Grows by deltaTime times the scale factor, so with a factor of 1 it rises by 1 each
        // second.
        highLightUI.Yquickness += Time.deltaTime * highLightUI.YquicknessScaleFactor;
        Bounds bounds = highLightUI.m_Transform.GetComponent<Collider>().bounds;
        // Top centre of the collider's bounds: the centre raised by half the height.
        Vector3 vector = bounds.center + Vector3.up * highLightUI.m_Transform.GetComponent<Collider>().bounds.size.y * 0.5f;
        // Shown only while that point is within HideDistance of the camera and within MaxViewAngle
        // degrees of the camera's forward direction.
        if ((vector - fpsCamera.transform.position).magnitude <= HideDistance && Vector3.Angle(fpsCamera.transform.forward, vector - fpsCamera.transform.position) <= MaxViewAngle)
        {
            _isShowTag = true;
            Vector2 vector2 = fpsCamera.WorldToViewportPoint(vector);
            highLightUI.m_Text.text = highLightUI.m_text;
            Vector2 size = highLightUI.Size;
            highLightUI.LevelText.text = highLightUI.levelText;
            // Shifts left by half the tag width and up by its height, both adjusted by the
            // countervail values. For example, viewport (0.5, 0.6), size (200, 40) and zero
            // countervails give (-99.5, 39.4).
            Vector2 vector3 = new Vector2(vector2.x - size.x * 0.5f + highLightUI.Xcountervail, 0f - (vector2.y - size.y - highLightUI.Ycountervail));
            // Anchors sit at the viewport fraction, so the tag follows the same screen proportion
            // at any resolution.
            highLightUI.Rect.anchorMax = vector2;
            highLightUI.Rect.anchorMin = vector2;
            // Tags whose names start with GatheringItem show at full size and all others at 70%.
            if (highLightUI.name.StartsWith("GatheringItem"))
            {
                highLightUI.Rect.localScale = Vector3.one;
            }
            else
            {
                highLightUI.Rect.localScale = 0.7f * Vector3.one;
            }
            highLightUI.Rect.anchoredPosition = vector3;
            highLightUI.m_Text.color = highLightUI.NameColor;
            highLightUI.LevelText.color = highLightUI.LevelColor;
        }
        else
        {
            _isShowTag = false;
        }
        highLightUI.gameObject.SetActive(_isShowTag);
    }
}
