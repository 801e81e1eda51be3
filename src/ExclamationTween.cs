using DG.Tweening;
using UnityEngine;

public class ExclamationTween : MonoBehaviour
{
    public Tween myTween;

    /// <summary>
    /// Loops a relative scale-up of 0.3 over 0.7 s forever, yoyo; rewound to its start scale and
    /// killed on disable so re-enabling won't stack tweens or scale.
    /// </summary>
    private void OnEnable()
    {
        myTween = transform.DOScale(0.3f, 0.7f).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
       myTween.Rewind();
       myTween.Kill();
    }

}
