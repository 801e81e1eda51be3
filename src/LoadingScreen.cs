using System;
using System.Collections;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen Instance;
    public GameObject Screen;
    public float Duration = 2f;

    public void Init()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the loading screen, then runs onLoaded and hides it. Counted in unscaled time, as the
    /// game is paused while it loads.
    /// </summary>
    public void LoadFake(Action onLoaded)
    {
        StartCoroutine(Load(onLoaded));
    }

    IEnumerator Load(Action onLoaded)
    {
        Screen.SetActive(true);
        for (float time = 0; time < Duration; time += Time.unscaledDeltaTime)
        {
            yield return null;
        }
        onLoaded();
        Screen.SetActive(false);
    }
}
