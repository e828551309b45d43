/*
 * Keeps the loading screen across scene loads, hides every gun, shows one random gun as the
 * progress indicator, and shows one random page.
 */
using UnityEngine;

public partial class LoadingSceneManager
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Guns.ForEach(gun => gun.SetActive(false));
        _progress = Guns.GetRandomItem();
        _progress.SetActive(true);
        int count = Pages.Count;
        int index = Random.Range(0, count);
        for (int i = count; i > 0; )
        {
            Pages[--i].SetActive(i == index);
        }
    }
}
