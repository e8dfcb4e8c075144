/*
 * Result popup: ShowWindow sets the title sprite, stars, comment text and sound for a win or a
 * loss, then runs a short title effect. Clicking the window hides it and runs the stored callback
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FinishWindow : MonoBehaviour {
    public Sprite[] commentTitleSprites;
    public Image commentTitleImg;
    public Image guestTitleImg;
    public Transform[] stars;
    public Text commentTxt;

    System.Action hideAct;
    public Animator textEffect;
    Coroutine effectCoroutine;
    public void Init()
    {
        GetComponent<Button>().onClick.AddListener(HideWindow);

        gameObject.SetActive_Check(false);
        textEffect.gameObject.SetActive(false);
    }

    public void ShowWindow(bool isWin,string commentContent, System.Action hideAct = null)
    {
        // Activated first because Unity cannot start a coroutine on an inactive object, and
        // EffectCo is started below.
        gameObject.SetActive(true);
        textEffect.gameObject.SetActive(false);
        guestTitleImg.enabled = isWin;
        // commentTitleSprites needs index 0 for a win and 1 for a loss. stars needs at least three
        // entries.
        commentTitleImg.sprite = commentTitleSprites[isWin ? 0 : 1];
        
        commentTxt.text = commentContent;

        this.hideAct = hideAct;

        if (isWin)
        {
            Sound.Instance.PlaySfx(Const.S_Win);
            for (int i = 0; i < 3; i++)
            {
                stars[i].gameObject.SetActive_Check(true);
            }
        }
        else
        {
            Sound.Instance.PlaySfx(Const.S_Lose);
            stars[0].gameObject.SetActive_Check(true);
            stars[1].gameObject.SetActive_Check(false);
            stars[2].gameObject.SetActive_Check(false);
        }
        effectCoroutine = StartCoroutine(EffectCo(isWin));
    }

    IEnumerator EffectCo(bool isWin)
    {
        textEffect.gameObject.SetActive(true);
        textEffect.transform.position = commentTitleImg.transform.position;
        // The title starts fully transparent, so only the effect shows during the first 0.3
        // seconds before the fade begins.
        commentTitleImg.color = new Color(1,1,1,0);
        if (!isWin)
        {
            textEffect.SetTrigger("Bad");
        }
        yield return new WaitForSeconds(0.3f);
        commentTitleImg.Fade(0,1,0.5f);
        yield return new WaitForSeconds(0.3f);
        textEffect.gameObject.SetActive(false);
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
        if (hideAct == null)
            return;
        hideAct();
        // Cleared after running so a repeated click cannot call it twice.
        hideAct = null;
        if(effectCoroutine != null)
            StopCoroutine(effectCoroutine);
    }
}
