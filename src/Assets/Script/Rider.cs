using UnityEngine;

public class Rider : MonoBehaviour
{
  public Sprite[] sprites;
  public Transform[] posTrans;
  SpriteRenderer spriteRenderer;

  ParticleSystem smokeVFx;
  
  public void Init()
  {

    spriteRenderer = GetComponentInChildren<SpriteRenderer>(true);
    smokeVFx = GetComponentInChildren<ParticleSystem>(true);
    StopSmokeVFX();
    Hide();
  }

  public void PlaySmokeVFX(){
    smokeVFx.Play();
  }

  public void StopSmokeVFX(){
    smokeVFx.Stop();
  }
  
  public void Hide()
  {
    gameObject.SetActive(false);
  }

  public void Reset(Vector2 pos)
  {
    spriteRenderer.sprite = sprites[3];
    smokeVFx.transform.localPosition = posTrans[3].localPosition;
    transform.position = pos;
    transform.localScale = Vector3.one;
    gameObject.SetActive(true);
    StopSmokeVFX();
  }

  public void SetSprite(int dirIndex)
  {
    spriteRenderer.sprite = sprites[dirIndex];
    smokeVFx.transform.localPosition = posTrans[dirIndex].localPosition;
  
  
  }

}
