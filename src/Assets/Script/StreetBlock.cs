/*
 * Street tile with a main sprite and an optional decoration; InitSprite sets the main sprite and
 * hides the decoration.
 */
using UnityEngine;

public class StreetBlock : MonoBehaviour
{
  public Sprite[] decoSprites;
  public SpriteRenderer mySprite;
  public SpriteRenderer decoSprte;
  public void SetDeco(bool hasDeco)
  {
    // With hasDeco true a random decoration appears half the time and otherwise keeps its current
    // state; hasDeco false hides it.
    if (Random.value > 0.5f&& hasDeco)
    {
      decoSprte.sprite = decoSprites[Random.Range(0, decoSprites.Length)];
      decoSprte.gameObject.SetActive(true);
    }
    else if(!hasDeco)
      decoSprte.gameObject.SetActive(false);


  }
  public void InitSprite(Sprite s)
  {
    mySprite.sprite = s;
    decoSprte.gameObject.SetActive(false);
  }
}
