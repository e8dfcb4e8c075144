/*
 * Menu startup: the start button loads the Game scene and plays a pick-up sound, Menu music
 * starts, and the app keeps running in the background at a 60 fps target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Opening : MonoBehaviour
{

  private void Start() {
    transform.Find("BgImg/StartGameButton").GetComponent<Button>()
      .onClick.AddListener(StartGame);

    Sound.Instance.PlayBgMusic("Menu");

    Application.runInBackground = true;
    Application.targetFrameRate = 60;
  }
  private void StartGame()
  {
    SceneManager.LoadScene("Game");
    Sound.Instance.PlaySfx(Const.S_PickUp);
  }



}
