/*
 * Helpers for the game's scripts. SetActive_Check calls SetActive only on a real change. GetRandom
 * indexes with Random.Range, which gives 0 for an empty list, so indexing then throws. WithV3
 * replaces only the axes given. Fade sets the starting alpha and then tweens it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Extension
{
    public static void SetActive_Check(this GameObject go, bool isActive)
    {
        if (go.activeSelf != isActive)
            go.SetActive(isActive);
    }

    public static T GetRandom<T>(this List<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    public static Vector3 WithV3(this Vector3 v, float? x = null, float? y = null, float? z = null)
    {
        return new Vector3(x ?? v.x, y ?? v.y, z ?? v.z);
    }

    public static void Fade(this Image img, float from, float to, float duration)
    {
        Color c = img.color;
        c.a = from;
        img.color = c;
        img.DOFade(to, duration);
    }
}
