/*
 * Grid element with a block sprite, a direction arrow and a child pick-up point. Init maps each
 * Dir to a side anchor and hands the pick-up point a callback. When the Rider touches it, the
 * element reports people or tea and its world position to GameManager and hides the arrow.
 */
using System.Collections.Generic;
using UnityEngine;

public class Element : MonoBehaviour {
    public Transform upParent, downParent, leftParent, rightParent;

    public SpriteRenderer spriteRenderer, arrow;

    /// <summary>
    /// Empty until Init, so SetArrowActive(true) before Init throws KeyNotFoundException. Only the
    /// four mapped Dir values are valid.
    /// </summary>
    Dictionary<Dir, Transform> dirToTrans = new Dictionary<Dir, Transform>();

    [HideInInspector]
    public ElementPickUpPt pickUpPt;

    public void Init()
    {
        dirToTrans = new Dictionary<Dir, Transform>
        {
            {Dir.Left,leftParent },
            {Dir.Right,rightParent },
            {Dir.Up,upParent },
            {Dir.Down,downParent }
        };
        arrow.gameObject.SetActive(false);

        pickUpPt = GetComponentInChildren<ElementPickUpPt>();
        pickUpPt.Init(PickUpElement);
    }

    public void SetArrowActive(bool isActive, Dir direction = Dir.Left)
    {
        if (!isActive)
        {
            arrow.gameObject.SetActive(false);
            return;
        }
        arrow.gameObject.SetActive(true);
        arrow.transform.localPosition = dirToTrans[direction].transform.localPosition;
        arrow.transform.localRotation = Quaternion.identity;
    }

    public void SetBlockSprite(Sprite s)
    {
        spriteRenderer.sprite = s;
    }
    public void SetArrowSprite(Sprite arrowSprite)
    {
        arrow.sprite = arrowSprite;
    }
    void PickUpElement()
    {
        GameManager.Instance.PickUpElement(pickUpPt.isPeople, transform.position);
        SetArrowActive(false);
    }
}
