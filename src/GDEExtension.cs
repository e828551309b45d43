/*
 * Builds a map level's name from its type, chapter and number; for example, type 2, chapter 3,
 * number 5 gives super-map-3-5.
 */
using System;

using UnityEngine;

using LitJson;
using GameDataEditor;

using BulletAbility = GameDataEditor.BulletAbilityAttribute;
using BulletAttribute = GameDataEditor.BulletAttribute;

public static class GDEExtension {
    public static string MapName(this GDEMapLevelData data) {
        return string.Format("{0}-{1}-{2}", data.Type == 2 ? "super-map" : "map", data.Chapter, data.Number);
    }
}
