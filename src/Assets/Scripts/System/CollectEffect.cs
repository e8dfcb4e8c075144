/*
 * Pooled effect whose Recycle hands this object back through whatever collectSelf callback its
 * pool assigned.
 */
using DG.Tweening;
using UnityEngine;

public class CollectEffect : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public System.Action<CollectEffect> collectSelf;
    public void Recycle()
    {
        collectSelf?.Invoke(this);
    }
}
