/*
 * Switches named groups of GameObjects on or off. Start indexes the inspector groups by Id once,
 * and each enable or disable call looks up one group and sets all its objects active or inactive;
 * calls made before Start find nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnableDisableGameObjects : MonoBehaviour
{
    [System.Serializable]
    public class IdedGameObjects
    {
        public string Id;
        public GameObject[] GameObjects;
    }

    [SerializeField]
    public IdedGameObjects[] GameObjects;
    private Dictionary<string, IdedGameObjects> dictionary = new Dictionary<string, IdedGameObjects>();

    public void Start()
    {
        for (int i = GameObjects.Length; i > 0;)
        {
            // --i runs before GameObjects[i] is read, so both index the same element; a duplicate
            // or null Id makes Add throw.
            dictionary.Add(GameObjects[--i].Id, GameObjects[i]);
        }
    }

    public void EnableGameObjects(string id)
    {
        ControlGameObjects(id, true);
    }

    public void DisableGameObjects(string id)
    {
        ControlGameObjects(id, false);
    }

    private void ControlGameObjects(string id, bool enable)
    {
        IdedGameObjects idedGameObjects;
        // Unknown ids are ignored.
        if(dictionary.TryGetValue(id, out idedGameObjects))
        {
            for (int i = idedGameObjects.GameObjects.Length; i > 0;)
            {
                idedGameObjects.GameObjects[--i].SetActive(enable);
            }
        }
    }
}
