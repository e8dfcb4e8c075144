/*
 * Modal text box: ShowText switches the game to Menu and shows the content. A click hides it,
 * returns to Draw, runs the stored callback and shows the tutorial path.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogSystem : MonoBehaviour {
    private Text centerText;
    public static DialogSystem Instance;

    public void Init()
    {
        Instance = this;
        centerText = transform.Find("DialogBox/Text").GetComponent<Text>();

        GetComponent<Button>().onClick.AddListener(() => { Hide(true); });
        // Starts hidden without running HideAct or the tutorial path. GameManager.Instance must
        // already exist, since Hide changes the game state.
        Hide(false);
    }
    public System.Action HideAct;

    private void Hide(bool isTutorial = false)
    {
        gameObject.SetActive(false);
        GameManager.Instance.ChangeGameStat(GameStat.Draw);

        if (!isTutorial)
            return;

        HideAct?.Invoke();
        GameManager.Instance.ShowTutorialPath();
    }

    public void ShowText(string content, System.Action hideAct = null)
    {
        GameManager.Instance.ChangeGameStat(GameStat.Menu);
        gameObject.SetActive(true);
        centerText.text = content;
        HideAct = hideAct;
    }
}
