/*
 * Cross-fades UI panels by animating CanvasGroup alpha in coroutines. DoFade starts Fade, which
 * runs FadeOut on the outgoing group and then FadeIn on the incoming one, one after the other.
 * When both finish, it invokes the stored callback and clears inTransition. Other menus check that
 * flag to ignore input while a fade is running. Callers reach the component through the static
 * instance, which only exists after Init has run.
 */
using System;
using System.Collections;
using UnityEngine;

public class FadeManager : MonoBehaviour
{
    /// <summary>
    /// Set only by Init, so any DoFade call through this field needs Init to have run first.
    /// </summary>
    public static FadeManager instance;
    public bool inTransition = false;
    /// <summary>
    /// Held in a field rather than passed to Fade, so a later DoFade replaces the callback a
    /// running fade will invoke.
    /// </summary>
    public Action callBack;

    public class FadeParameters
    {
        public CanvasGroup from;
        public CanvasGroup to;
        public FadeParameters(CanvasGroup _from, CanvasGroup _to)
        {
            from = _from;
            to = _to;
        }
    }

    public void Init()
    {
        instance = this;
    }

    /// <summary>
    /// Either group may be null: null to gives a plain fade-out and null from gives a plain
    /// fade-in.
    /// </summary>
    public void DoFade(CanvasGroup from, CanvasGroup to = null, Action cb = null)
    {
        inTransition = true;
        StartCoroutine("Fade", new FadeParameters(from, to));
        // Assigning after StartCoroutine still works because Fade reads callBack only after its
        // first fade has yielded.
        callBack = cb;
    }

    IEnumerator Fade(FadeParameters parameters)
    {
        var from = parameters.from;
        var to = parameters.to;

        if (from != null)
        {
            yield return StartCoroutine(FadeOut(from));
            if (to != null)
            {
                yield return StartCoroutine(FadeIn(to));
            }
            if(callBack != null)
            {
                callBack();
            }
            
            inTransition = false;
        }
        else if (to != null)
        {
            yield return StartCoroutine(FadeIn(to));
            if (callBack != null)
            {
                callBack();
            }

            inTransition = false;
        }

        //ontransition finished
        yield return null;
    }

    IEnumerator FadeOut(CanvasGroup target)
    {
        target.gameObject.SetActive(true);
        target.alpha = 1.0f;
        const float fadeTime = 0.3f;
        // The step is fixed from the frame time at the start: at 60 fps it is about 0.0167 / 0.3 ≈
        // 0.056, so the fade takes about 18 frames.
        var speed = (Time.unscaledDeltaTime / fadeTime);
        while (target.alpha >= 0.01f)
        {
            target.alpha -= speed;
            yield return new WaitForEndOfFrame();
        }
        target.gameObject.SetActive(false);
        // Alpha is put back to 1 after deactivating, so the panel is opaque the next time
        // something activates it directly.
        target.alpha = 1.0f;
        yield return new WaitForEndOfFrame();
    }

    IEnumerator FadeIn(CanvasGroup target)
    {
        // Alpha is zeroed before activation so the panel never shows one fully opaque frame.
        target.alpha = 0f;
        target.gameObject.SetActive(true);
        const float fadeTime = 0.3f;
        var speed = (Time.unscaledDeltaTime / fadeTime);
        while (target.alpha <= 0.99f)
        {
            target.alpha += speed;
            yield return new WaitForEndOfFrame();
        }
        // The loop can overshoot past 0.99, so alpha is set to exactly 1 at the end.
        target.alpha = 1f;
        yield return new WaitForEndOfFrame();
    }
}
