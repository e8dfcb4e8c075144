/*
 * Applies the serialized orthographic size and a forced aspect ratio to the assigned camera at
 * start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CamSet : MonoBehaviour {
    [SerializeField]
    private Camera cam;
    public float size = 5f;
    public float ratio = 0.5f;
    private void Start()
    {
        cam.orthographicSize = size;
        cam.aspect = ratio;
    }
}
