/*
 * Popup with a sound toggle and a continue button. Init finds both by child path, hooks continue
 * to HideWindow and the sound button to SetMute, shows sprite 0 and hides the window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingWindow : MonoBehaviour
{
  Button effectBtn;
  Button continueGameBtn;

  Image effectBtnImg;

  public Sprite[] EffectBtnSprites;

  public void Init()
  {
    effectBtn = transform.Find("PopWindow/SoundBtn").GetComponent<Button>();
    continueGameBtn = transform.Find("PopWindow/ContinueGame").GetComponent<Button>();
    
    continueGameBtn.onClick.AddListener(HideWindow);
    effectBtn.onClick.AddListener(SetMute);
    
    effectBtnImg = effectBtn.transform.Find("InnerImg").GetComponent<Image>();
    effectBtnImg.sprite = EffectBtnSprites[0];
    
    HideWindow();

  }

  public void HideWindow()
  {
    
    gameObject.SetActive(false);

  }
  public void OpenWindow()
  {
    gameObject.SetActive(true);

  }
  public void SetMute()
  {
    // Flips Sound's mute through SetNormalMute and keeps the icon in step: sprite 0 while sound is
    // on, sprite 1 while muted.
    if (Sound.Instance.isMute)
    {
      Sound.Instance.SetNormalMute(false);
      effectBtnImg.sprite = EffectBtnSprites[0];
    }
    else
    {
      Sound.Instance.SetNormalMute(true);
      effectBtnImg.sprite = EffectBtnSprites[1];
    }

  }


}
