using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job in shared/JOBS.md, in its order.
public class JobTests
{
    static readonly string NL = Environment.NewLine;

    [Fact]
    public void StartButtonLoadsTheGame()
    {
        Assert.Contains("♪ Menu", Play.Said(() => Play.Begin(0, "Opening")));
        Assert.Contains("♪ 拾取", Play.Said(() => Host.Click("BgImg/StartGameButton")));
        Assert.Equal("Game", Engine.scene);
    }

    [Fact]
    public void GameStartsAtTheSavedLevelWithTheRiderDrivingIn()
    {
        // The level is written before Start, so the game reads it from the file when it starts.
        File.WriteAllText(Play.Prefs, "level=3");
        Host.Start(Play.Prefs, "Game");
        Assert.Contains("Rider/Sprite (-4, 1)", Host.Show());
        // After one second the rider has driven in from (-4, 1) to (1, 1).
        Host.Wait(1);
        string shown = Host.Show();
        Assert.Contains("Top/LevelTxt: \"第3次配送\"", shown);
        Assert.Contains("Rider/Sprite (1, 1)", shown);
        Assert.Contains("music: Game volume 0.5", shown);
        Transform board = GameObject.Find("LevelGenerator").transform;
        // The counts are fixed products, so any change to the board's build changes them.
        Assert.Equal(5 * 7, board.Find("Pts").Cast<Transform>().Count());
        Assert.Equal(9 * 13 + 9, board.Find("Block").Cast<Transform>().Count());
    }

    [Fact]
    public void TutorialDialogShowsTheHintAndTheHandWalksTheRoute()
    {
        Play.Begin(1);
        Assert.Contains("DialogBox/Text: \"" + Const.levelHint[0] + "\"", Host.Show());
        Host.Click("DialogSystem");
        Assert.Contains("HintLine: (1, 2) (2, 2) (3, 2)", Host.Show());
        Transform hand = GameObject.Find("TutorialHand").transform;
        float x = hand.position.x;
        Host.Wait(0.3f);
        // The hand moves right along y = 2, the row the hint route follows.
        Assert.True(hand.position.x > x && hand.position.y == 2);

        // Level 4 opens with no dialog at all.
        Play.Begin(4);
        Assert.DoesNotContain("DialogBox", Host.Show());
    }

    [Fact]
    public void DraggingDrawsTheRouteWithRisingSounds()
    {
        Play.Begin(1);
        Host.Click("DialogSystem");
        string said = Play.Said(() => Play.Drag("1,2 2,2 3,2"));
        Assert.Contains("Line: (1, 2) (2, 2) (3, 2)", Host.Show());
        // Three points give two Connect sounds, and the pitch rises 0.1 with each one.
        Assert.Contains("♪ Connect volume 0.5 pitch 1" + NL + "♪ Connect volume 0.5 pitch 1.1", said);
    }

    [Fact]
    public void TheRiderPicksUpATeaAndHandsItOver()
    {
        Play.Begin(2);
        Host.Click("DialogSystem");
        Play.Drag("1,2 2,2 2,3 2,4 3,4");
        // After 0.75 s the rider is part way along the street from (2, 2) to (2, 3). The drawn
        // line now starts at the rider, so the regexes allow any fraction of y.
        Host.Wait(0.75f);
        string shown = Host.Show();
        Assert.Contains("effectPrefab(Clone) (1.5, 2.5): teaSprite", shown);
        Assert.Matches("Rider/Sprite \\(2, 2.\\d+\\): sprites\\[1\\]", shown);
        Assert.Matches("Rider/Smoke \\(2, 2.\\d+\\): particles playing", shown);
        Assert.Matches("Line: \\(2, 2.\\d+\\) \\(2, 3\\) \\(2, 4\\) \\(3, 4\\)", shown);
        Assert.Contains("effectPrefab(Clone) (2.5, 3.5): peopleSprite", Play.Until("peopleSprite"));
    }

    [Fact]
    public void WinningShowsThreeStarsAndTheNextLevelIsSaved()
    {
        Play.Begin(1);
        Host.Click("DialogSystem");
        string said = Play.Said(() =>
        {
            Play.Drag("1,2 2,2 3,2");
            Play.Until("FinishWindow/CommentTxt");
        });
        Assert.Contains("♪ Win", said);
        string shown = Host.Show();
        Assert.Contains("CommentTitle: commentTitleSprites[0] alpha 0 enabled", shown);
        Assert.Contains("Star2: stars[2]", shown);
        // The comment reads as the guest name, then ":\n", then the remark.
        string[] comment = UnityEngine.Object.FindObjectOfType<FinishWindow>().commentTxt.text.Split(":\n");
        Assert.Contains(comment[0], Const.guestNames);
        Assert.Contains(comment[1], Const.WinComment);
        // The title starts at alpha 0 and is fully shown within a second.
        Host.Wait(1);
        Assert.Contains("CommentTitle: commentTitleSprites[0] alpha 1", Host.Show());

        Host.Click("FinishWindow");
        Assert.Contains("Top/LevelTxt: \"第2次配送\"", Host.Show());
        Assert.Contains("level=2", File.ReadAllText(Play.Prefs));
    }

    [Fact]
    public void AGeneratedLevelCanBePlayedThrough()
    {
        Play.Begin(5);
        LevelGenerator generator = UnityEngine.Object.FindObjectOfType<LevelGenerator>();
        // There is one checkpoint on the path for each road segment. Each pair adds one tea shop
        // and one customer.
        Assert.Equal(GameManager.Instance.GetRoadSegNum(), generator.path.Count);
        Assert.Equal(2 * GameManager.Instance.GetNaichaPairNum(), Play.Elements().Count);
        Host.Drag(generator.path.Select(p => p.transform.position).ToArray());
        Assert.Contains("Star2: stars[2]", Play.Until("FinishWindow/CommentTxt"));
    }

    [Fact]
    public void HintPlaysTheAdMutedThenShowsTheRouteForFiveSeconds()
    {
        Play.Begin(5);
        Assert.Contains("[ad] rewardedVideo plays", Play.Said(() => Host.Click("Bottom/Hint")));
        // NL ends the match, so "volume 0.5" cannot pass for a muted 0.
        Assert.Contains("music: Game volume 0" + NL, Host.Show());
        Host.Wait(1);
        string route = Play.Route(UnityEngine.Object.FindObjectOfType<LevelGenerator>().path);
        Assert.Contains("HintLine: " + route, Host.Show());
        Assert.Contains("music: Game volume 0.5", Host.Show());
        Host.Wait(5);
        Assert.DoesNotContain("HintLine", Host.Show());
    }

    [Fact]
    public void SettingsMuteAndUnmuteMusicAndEffects()
    {
        Play.Begin(1);
        Host.Click("Top/SettingButton");
        Host.Click("PopWindow/SoundBtn");
        Assert.Contains("InnerImg: EffectBtnSprites[1]", Host.Show());
        Assert.Contains("music: Game volume 0" + NL, Host.Show());
        // The trailing space keeps "volume 0.5" from matching.
        Assert.Contains("♪ Win volume 0 ", Play.Said(() => Sound.Instance.PlaySfx("Win")));
        Host.Click("PopWindow/SoundBtn");
        Assert.Contains("InnerImg: EffectBtnSprites[0]", Host.Show());
        Assert.Contains("music: Game volume 0.5", Host.Show());
        Host.Click("PopWindow/ContinueGame");
        Assert.DoesNotContain("PopWindow", Host.Show());
    }

    [Fact]
    public void ProgressSurvivesARestartAndVolumesDefaultToAHalf()
    {
        Play.Begin(0);
        Assert.Contains("第1次配送", Host.Show());
        Assert.Contains("music_volume=0.5", File.ReadAllText(Play.Prefs));
        PlayerPrefsManager.SetLevel(7);
        Host.Start(Play.Prefs, "Game");
        Assert.Contains("第7次配送", Host.Show());
    }

    [Fact]
    public void EffectsPlayThreeAtOnceAndMusicFadesWhenItChanges()
    {
        Play.Begin(1);
        string said = Play.Said(() => { for (int i = 0; i < 4; i++) Sound.Instance.PlaySfx("Win"); });
        // Of four requests only three play.
        Assert.Equal(3, said.Split("♪ Win volume 0.5 pitch 1").Length - 1);
        Sound.Instance.PlayBgMusic("Menu");
        Host.Wait(1);
        // One second into the change, the old music is still fading, below 0.5.
        Assert.Matches("music: Game volume 0.[0-4]", Host.Show());
        Host.Wait(3);
        Assert.Contains("music: Menu volume 0.5", Host.Show());
        Host.Click("Top/SettingButton");
        Host.Click("PopWindow/SoundBtn");
        // Music started while muted stays at volume 0.
        Sound.Instance.PlayBgMusic("Game");
        Host.Wait(4);
        Assert.Contains("music: Game volume 0" + NL, Host.Show());
    }

    [Fact]
    public void CameraIsSet()
    {
        Play.Begin(1);
        Camera camera = UnityEngine.Object.FindObjectOfType<Camera>();
        Assert.Equal(5f, camera.orthographicSize);
        Assert.Equal(0.5f, camera.aspect);
    }
}
