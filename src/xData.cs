/*
 * Keeps one persistent instance that saves data when the app pauses or quits, or when the object
 * is destroyed. Save2 groups saves for each data object behind a one-second timer stored in works.
 * SaveAll saves through xDataPrefs, then closes every pending timer and empties works.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class xData : MonoBehaviour
{
    public static xData Instance { get; private set; }

    public Dictionary<xDataFactory, PCT> works;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            works = new Dictionary<xDataFactory, PCT>();

            DEBUG.LogWithTag("xData", string.Format(
                "[{0}] Instantiate.", gameObject.name));

            DEBUG.LogWithTag("xData", string.Format("[{0}]", xDataPrefs.UniqueIdentifier));

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DEBUG.LogWarningWithTag("xData", "Already instantiated.");

            // Only the component is removed, so a duplicate's GameObject stays in the scene.
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        SaveAll(false);
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            SaveAll();
        }
    }

    void OnApplicationQuit()
    {
        SaveAll(false);
    }

    void SaveAll(bool smart = true)
    {
        xDataPrefs.SaveAll(smart);

        if (works == null)
        {
            return;
        }

        foreach (KeyValuePair<xDataFactory, PCT> um in works)
        {
            um.Value.Close();
        }
        works.Clear();
    }

    public void Save2(xDataFactory data)
    {
        PCT pct;
        // Repeated calls for the same data reuse its pending timer and call Restart on it instead
        // of adding a second timer.
        if (!works.TryGetValue(data, out pct))
        {
            works.Add(data, pct = PersistentCoroutine.Timer(1f, () =>
            {
                data.Save();
                works.Remove(data);
            }));
        }
        pct.Restart();
    }
}
