/*
 * While enabled, loops a radial fill animation on an image back and forth, and kills the tween
 * when disabled.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LoadingAnimation : MonoBehaviour
{
    public Image image;
    private Tween tween;

    private void OnEnable()
    {
        image.fillAmount = 0;
        // SetRelative tweens the fill by +1 from its zeroed start; -1 loops with Yoyo make it fill
        // and drain forever.
        tween = image.DOFillAmount(1,1).SetRelative().SetLoops(-1, LoopType.Yoyo).OnStepComplete(SwitchOrder);
    }

    void SwitchOrder()
    {
    }

    private void OnDisable()
    {
        // Killed on disable so the endless tween does not keep running while hidden.
        tween.Kill();
    }
}
