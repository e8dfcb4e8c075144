/*
 * Forwards pointer entry on a grid point to GameManager while drawing is enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CheckPoint : MonoBehaviour
{
    public int myX, myY;
    public bool isMarked = false;
    private void OnMouseEnter()
    {
        GameManager instance = GameManager.Instance;

        if (!instance.isDraw)
            return;
        // Bounds are inclusive: with minX 1 and maxX 3, myX 3 passes and myX 4 is ignored.
        if (myX < instance.actualSize.minX || myX > instance.actualSize.maxX
            || myY < instance.actualSize.minY || myY > instance.actualSize.maxY)
            return;

        instance.MouseEnterPt(this);
    }
}
