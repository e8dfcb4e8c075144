/*
 * Shows a sprite object with a smoke particle effect. Init caches the child SpriteRenderer and
 * ParticleSystem, including inactive ones, then stops the smoke and hides the object, so it must
 * run before the other methods.
 */
using UnityEngine;

public class Rider : MonoBehaviour
{
  public Sprite[] sprites;
  public Transform[] posTrans;
  SpriteRenderer spriteRenderer;

  ParticleSystem smokeVFX;
  
  public void Init()
  {

    spriteRenderer = GetComponentInChildren<SpriteRenderer>(true);
    smokeVFX = GetComponentInChildren<ParticleSystem>(true);
    StopSmokeVFX();
    Hide();
  }

  public void PlaySmokeVFX(){
    smokeVFX.Play();
  }

  public void StopSmokeVFX(){
    smokeVFX.Stop();
  }
  
  public void Hide()
  {
    gameObject.SetActive(false);
  }

  public void Reset(Vector2 pos)
  {
    // Starts from index 3 and reactivates the object at unit scale with the smoke stopped.
    spriteRenderer.sprite = sprites[3];
    smokeVFX.transform.localPosition = posTrans[3].localPosition;
    transform.position = pos;
    transform.localScale = Vector3.one;
    gameObject.SetActive(true);
    StopSmokeVFX();
  }

  public void SetSprite(int dirIndex)
  {
    // sprites and posTrans share the index, so each sprite has a matching smoke position.
    spriteRenderer.sprite = sprites[dirIndex];
    smokeVFX.transform.localPosition = posTrans[dirIndex].localPosition;
  
  
  }

}
