/*
 * Collects the sprites of all child Images into one static table at Awake, so any code can fetch
 * them by sprite name through Get.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UGUIVariableSprites : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; Add throws on a repeated sprite name, and OnDestroy of any instance
    /// empties the whole table.
    /// </summary>
    private static readonly Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();

    void Awake()
    {
        Image[] images = GetComponentsInChildren<Image>();
        foreach (var image in images)
        {
            var sprite = image.sprite;
            Sprites.Add(sprite.name, sprite);
        }
    }

    void OnDestroy()
    {
        Sprites.Clear();
    }

    public static Sprite Get(string name)
    {
        Sprite sp;
        Sprites.TryGetValue(name, out sp);
        // Unknown names return null.
        return sp;
    }
}
