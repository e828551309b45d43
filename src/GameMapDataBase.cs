using System;
using System.Collections.Generic;
using UnityEngine;

public class GameMapDataBase : MonoBehaviour
{
	public Dictionary<string, List<GameMapModel>> elevatorMaps = new Dictionary<string, List<GameMapModel>>();
    public Dictionary<string, List<GameMapModel>> chapterMaps = new Dictionary<string, List<GameMapModel>>();
    public Dictionary<string, List<GameMapModel>> infinityChapterMaps = new Dictionary<string, List<GameMapModel>>();

    private Dictionary<string, ChapterUnlockIndexModel> chapeterUnlockIndex = new Dictionary<string, ChapterUnlockIndexModel>();
    public Dictionary<string, ChapterUnlockIndexModel> ChapterUnlockIndex { get { return chapeterUnlockIndex; } }

    public static GameMapDataBase Instance
    {
        get { return Singleton<GameMapDataBase>.Instance; }
    }

    public GameMapDataBase() { Init(); }

    private void Init()
    {
        // The predicate accepts every setting, so all level settings are loaded, whatever their
        // mode.
        var totalMaps = LevelSettingsManager.Construct().GetAll(setting => true, false);
        // Each setting is cast to GameMapModel, so a setting of any other type throws
        // InvalidCastException here.
        var gameMaps = Array.ConvertAll(totalMaps, target => (GameMapModel)target);

        // Walking backwards reverses source order within each chapter: settings A then B for
        // chapter "1" produce the list [B, A].
        for (int index = gameMaps.Length - 1; index >= 0; --index)
        {
            // Maps whose mode is not one of these three cases go into no dictionary.
            switch (gameMaps[index].Infinity)
            {
                case MapMode.Chapter:
                    AddModelToDictionary(chapterMaps, gameMaps[index]);
                    break;
                case MapMode.Infinity:
                    AddModelToDictionary(infinityChapterMaps, gameMaps[index]);
                    break;
                case MapMode.Elevator:
                    AddModelToDictionary(elevatorMaps, gameMaps[index]);
                    break;
            }
        }
    }

    private void AddModelToDictionary(Dictionary<string, List<GameMapModel>> dic, GameMapModel model)
    {
        List<GameMapModel> list = null;
        // The first map seen for a chapter creates that chapter's list, and later maps append to
        // it.
        if (dic.TryGetValue(model.Chapter, out list))
        {
            list.Add(model);
        }
        else
        {
            list = new List<GameMapModel>();
            list.Add(model);
            dic.Add(model.Chapter, list);
        }

        // A chapter holds several maps, so this check creates one unlock index per Chapter-mode
        // chapter and keeps Add from throwing on a repeated key.
        if (model.Infinity == MapMode.Chapter && !chapeterUnlockIndex.ContainsKey(model.Chapter))
        {
            chapeterUnlockIndex.Add(model.Chapter, new ChapterUnlockIndexModel(model.Chapter));
        }
    }

}
