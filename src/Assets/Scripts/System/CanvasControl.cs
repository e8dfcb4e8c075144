/*
 * Sets up the HUD: Init finds the level label and buttons by child path, wires their clicks to
 * AdManager and GameManager, and initializes the child DialogSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CanvasControl : MonoBehaviour
{
    private Text levelText;

    private Button settingBtn;
    [HideInInspector]
    public Button hintBtn;
    //设置
    public void Init()
    {
        levelText = transform.Find("Top/LevelTxt").GetComponent<Text>();
        levelText.text = "";
        hintBtn = transform.Find("Bottom/Hint").GetComponent<Button>();
        // ShowHint is passed as AdManager's completion callback, so a hint needs a fully watched
        // ad.
        hintBtn.onClick.AddListener(() => AdManager.Instance.ShowAd(GameManager.Instance.ShowHint));
        settingBtn = transform.Find("Top/SettingButton").GetComponent<Button>();
        settingBtn.onClick.AddListener(() =>
        {
            GameManager.Instance.settingWindow.OpenWindow();
            
        });

        transform.Find("DialogSystem").GetComponent<DialogSystem>().Init();
    }

    public void ShowLevel()
    {
        // Needs Init first, since levelText is assigned only there. Level 3 gives 第3次配送.
        levelText.text = string.Format("第{0}次配送",GameManager.Instance.level.ToString());
    }
}
