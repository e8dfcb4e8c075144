/*
 * Runs the play loop of a grid path puzzle. At startup it wires up the canvas, windows, rider,
 * line drawer and level generator in a fixed order. After that, a state value picks the branch of
 * Update that runs: in Draw it records a path of adjacent checkpoints drawn by mouse or touch, and
 * in Anim it moves the rider along that path one point at a time. Pick-ups during the run end it
 * with a loss at once or count deliveries toward a win checked when the run ends. The finish
 * window then calls NextLevel or ResetLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Advertisements;
using Vectrosity;
using System;

public class GameManager : MonoBehaviour
{
    public bool isSetLevel;
    public bool isTutorial;
    public float moveTime = 0.5f;

    /// <summary>
    /// Checkpoints drawn by the player, in order; during Anim the head is removed as the rider
    /// reaches each point.
    /// </summary>
    List<CheckPoint> drawedPath = new List<CheckPoint>();

    [HideInInspector]
    public PathDraw pathDraw;

    [HideInInspector]
    public SettingWindow settingWindow;

    [HideInInspector]
    public Rider rider;

    public bool isDraw;

    LevelGenerator levelGenerator;

    [HideInInspector]
    public CanvasControl canvasControl;

    FinishWindow finishWindow;

    CollectEffectCtrl collectEffectCtrl;

    GameStat gameStat;

    /// <summary>
    /// Set in Start; LevelGenerator reaches the manager through it, so it is null before Start
    /// runs.
    /// </summary>
    public static GameManager Instance;

    public int level;
    Coroutine tutorialCoroutine;
    Transform tutorialHand;

    /// <summary>
    /// Turns a direction into the index used for the rider sprite and for the element sprite arrays
    /// in LevelGenerator.
    /// </summary>
    public Dictionary<Dir, int> dirToIndex = new Dictionary<Dir, int>();

    /// <summary>
    /// Inclusive checkpoint bounds of the playable area; the drawn path and the rider both start at
    /// pts[minX, minY].
    /// </summary>
    public ActualSize actualSize;

    /// <summary>
    /// Deliveries made in the current run, compared with maze.naichaPair when the run ends.
    /// </summary>
    public int finishPair;

    bool isWin;

    Coroutine showHintCoroutine;


    private void Start()
    {
        // Order matters: Init must set maze before its size is read, CreateBlocksAndPts must build
        // the street tiles before SetActualSize recolours them, and CreateLevel runs last.
        Instance = this;
        canvasControl = FindObjectOfType<CanvasControl>();
        canvasControl.Init();

        Debug.unityLogger.logEnabled = false;
        level = PlayerPrefsManager.GetCurrentLevel();

        dirToIndex = new Dictionary<Dir, int>()
        {
            {Dir.Up,0 },
            {Dir.Down,1 },
            {Dir.Left ,2},
            {Dir.Right ,3 }
        };


        gameStat = GameStat.Draw;
        finishWindow = canvasControl.transform.Find("FinishWindow").GetComponent<FinishWindow>();
        finishWindow.Init();
        settingWindow = canvasControl.transform.GetComponentInChildren<SettingWindow>(true);
        settingWindow.Init();
        collectEffectCtrl = FindObjectOfType<CollectEffectCtrl>();

        rider = FindObjectOfType<Rider>();
        rider.Init();

        pathDraw = FindObjectOfType<PathDraw>();
        pathDraw.Init();

        isDraw = false;

        tutorialHand = GameObject.Find("TutorialHand").transform;

        levelGenerator = FindObjectOfType<LevelGenerator>();
        levelGenerator.Init();

        // Clamping here keeps the serialized bounds inside the maze for levels that SetActualSize
        // does not match.
        actualSize.Clamp(levelGenerator.maze.width, levelGenerator.maze.height);
        levelGenerator.CreateBlocksAndPts();
        SetActualSize();

        Sound.Instance.PlayBgMusic("Game");

        levelGenerator.CreateLevel();
    }


    private void Update()
    {
        // Only Draw reads the mouse, so StartAnim and Menu ignore input.
        if (gameStat == GameStat.Draw)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Every press restarts the path at the start checkpoint.
                drawedPath.Clear();
                drawedPath.Add(levelGenerator.pts[Instance.actualSize.minX, Instance.actualSize.minY]);
                isDraw = true;

                Instance.HideTutorial();
            }

            if (Input.GetMouseButtonUp(0))
            {
                if (isDraw)
                {
                    isDraw = false;
                    // A single point means nothing was drawn, so no run starts.
                    if (drawedPath.Count > 1)
                    {
                        RunAnim();
                    }
                }
            }
        }

        // The rider already stands on drawedPath[0], so the first Anim frame counts as an arrival:
        // that point is dropped and a tween toward the second one begins.
        if (gameStat == GameStat.Anim)
        {
            Transform riderTrans = rider.transform;
            Vector3 nextPos = drawedPath[0].transform.position;
            //路程到快要达到关卡点位置时，开始插值移动到下一个关卡点
            if (Vector3.Distance(riderTrans.position, nextPos) < 0.02f)
            {
                drawedPath.RemoveAt(0);

                if (drawedPath.Count == 0)
                {
                    drawedPath.Clear();
                    EndRun();
                    return;
                }

                nextPos = drawedPath[0].transform.position;
                Dir dir = Dir.Down;
                // The larger axis gap picks the facing; a step of (1, 0.1) with the rider on the
                // left gives Right, and ties go to the vertical branch.
                if (Mathf.Abs(nextPos.x - riderTrans.position.x) > Mathf.Abs(nextPos.y - riderTrans.position.y))
                {
                    if (riderTrans.position.x > nextPos.x)
                    {
                        dir = Dir.Left;
                    }
                    else
                    {
                        dir = Dir.Right;
                    }
                }
                else
                {
                    if (riderTrans.position.y > nextPos.y)
                    {
                        dir = Dir.Up;
                    }
                    else
                    {
                        dir = Dir.Down;
                    }
                }


                // Linear tween of moveTime; the next arrival fires within 0.02 units of the
                // target.
                riderTrans.DOMove(nextPos, moveTime).SetEase(Ease.Linear);
                rider.SetSprite(dirToIndex[dir]);
            }

            pathDraw.UpdateLine(riderTrans.position, drawedPath);
        }
    }


    /// <summary>
    /// Stops the hint and the rider's tweens first, then the generator rebuilds the same level and
    /// replays the entrance.
    /// </summary>
    public void ResetLevel()
    {
        if (showHintCoroutine != null)
        {
            StopCoroutine(showHintCoroutine);
        }

        pathDraw.CloseHintLine();

        rider.transform.DOKill();

        levelGenerator.ResetLevel();
    }


    public void NextLevel()
    {
        level++;
        // Bounds are set before CreateLevel lays out the new level, and the new level number is
        // stored through PlayerPrefsManager.
        SetActualSize();

        if (showHintCoroutine != null)
        {
            StopCoroutine(showHintCoroutine);
        }
        pathDraw.CloseHintLine();
        PlayerPrefsManager.SetLevel(level);

        levelGenerator.CreateLevel();
    }


    /// <summary>
    /// Levels 1-6 get fixed bounds and the street tiles are recoloured to match. Any other level
    /// matches no case and keeps the previous bounds. At level 6, Clamp trims 0..5 by 0..6 to the
    /// maze, so maxX 5 becomes 4 on a maze 5 wide.
    /// </summary>
    void SetActualSize()
    {
        switch (level)
        {
            case 1:
            case 2:
                actualSize.minX = 1; actualSize.maxX = 3; actualSize.minY = 2; actualSize.maxY = 4;
                actualSize.Clamp(levelGenerator.maze.width, levelGenerator.maze.height);
                levelGenerator.UpdateStreetBlockSprites();
                break;
            case 3:
            case 4:
            case 5:
                actualSize.minX = 1; actualSize.maxX = 3; actualSize.minY = 1; actualSize.maxY = 5;
                actualSize.Clamp(levelGenerator.maze.width, levelGenerator.maze.height);
                levelGenerator.UpdateStreetBlockSprites();
                break;
            case 6:
                actualSize.minX = 0; actualSize.maxX = 5; actualSize.minY = 0; actualSize.maxY = 6;
                actualSize.Clamp(levelGenerator.maze.width, levelGenerator.maze.height);
                levelGenerator.UpdateStreetBlockSprites();
                break;
        }
    }


    bool CheckWin()
    {
        // A win needs every pair the level was built with to be delivered.
        if (finishPair == levelGenerator.maze.naichaPair)
        {
            isWin = true;
            rider.transform.DOKill();

            string s = Const.guestNames.GetRandom() + ":\n" + Const.WinComment.GetRandom();

            ShowFinishWindow(true, s, NextLevel);
            return true;
        }
        return false;
    }

    void ShowFinishWindow(bool isWin, string content, Action hideAct = null)
    {
        rider.StopSmokeVFX();
        // Menu stops Update from drawing or moving while the window is shown.
        ChangeGameStat(GameStat.Menu);
        finishWindow.ShowWindow(isWin, content, hideAct);
    }

    /// <summary>
    /// Restarting the coroutine keeps a single timer, so a second tap restarts the five seconds.
    /// </summary>
    public void ShowHint()
    {
        if (showHintCoroutine != null)
        {
            StopCoroutine(showHintCoroutine);
        }
        showHintCoroutine = StartCoroutine(ShowHintCo());
    }

    IEnumerator ShowHintCo()
    {
        pathDraw.DrawHintLine(levelGenerator.path);
        yield return new WaitForSeconds(5);
        pathDraw.CloseHintLine();
    }

    /// <summary>
    /// Clears the carry, win and delivery state before Update starts consuming drawedPath.
    /// </summary>
    void RunAnim()
    {
        hasNaicha = false;
        isWin = false;
        ChangeGameStat(GameStat.Anim);
        Sound.Instance.PlaySfx(Const.S_Run);
        rider.PlaySmokeVFX();
        finishPair = 0;
    }

    /// <summary>
    /// Runs when the rider passes the last point; an undelivered pair at that moment is a loss.
    /// </summary>
    void EndRun()
    {
        if (isWin)
            return;
        if (CheckWin())
            return;
        ShowFinishWindow(false, Const.LostComment_RunEnd, ResetLevel);
    }

    void ShowPath()
    {
        pathDraw.Draw(drawedPath);
    }

    public void ChangeGameStat(GameStat gameStat)
    {
        this.gameStat = gameStat;
    }

    /// <summary>
    /// A step back onto the second-to-last point removes the last one. A point already in the path
    /// is refused. Any other point is added only if it touches the last point on the grid.
    /// </summary>
    public void MouseEnterPt(CheckPoint pt)
    {
        int count = drawedPath.Count;
        //回退
        if (count > 1 && drawedPath[count - 2] == pt)
        {
            drawedPath.RemoveAt(count - 1);
            ShowPath();
            return;
        }
        //不准已经连接的点
        if (drawedPath.Contains(pt))
        {
            return;
        }

        CheckPoint tmp = drawedPath[count - 1];

        // Grid distance must be exactly 1: from (2,3), (2,4) is accepted but (3,4) is not.
        if (Mathf.Abs(tmp.myX - pt.myX) + Mathf.Abs(tmp.myY - pt.myY) != 1)
        {
            return;
        }
        drawedPath.Add(pt);

        // The second argument rises 0.1 per point already drawn: 0 when adding the second point,
        // 0.2 when adding the fourth.
        Sound.Instance.PlaySfx(Const.S_Connect, -0.1f + count * 0.1f);
        ShowPath();
    }

    bool hasNaicha;

    /// <summary>
    /// Tea may be taken only empty-handed. A person counts a delivery only while tea is carried.
    /// Either wrong order ends the run as a loss, except a second tea on level 4, which shows a
    /// dialog that resets the level.
    /// </summary>
    public void PickUpElement(bool isPeople, Vector3 blockPos)
    {
        if (hasNaicha)
        {
            if (isPeople)
            {
                hasNaicha = false;
                finishPair++;
                Sound.Instance.PlaySfx(Const.S_PickUp);
                collectEffectCtrl.Collect(isPeople, blockPos);
                return;
            }
            else
            {
                rider.DOKill();
                if (level == 4)
                {
                    DialogSystem.Instance.ShowText("一次只能拿一杯奶茶哟！", ResetLevel);
                    return;
                }
                ShowFinishWindow(false, Const.LostComment_Tea, ResetLevel);
            }
        }
        else
        {
            if (!isPeople)
            {
                Sound.Instance.PlaySfx(Const.S_PickUp);
                hasNaicha = true;
                collectEffectCtrl.Collect(isPeople, blockPos);
                return;
            }
            else
            {
                rider.DOKill();
                ShowFinishWindow(false, Const.LostComment_People, ResetLevel);
            }
        }
    }

    public void SetTutorial()
    {
        // Levels 1-3 read their hint text at levelHint[level - 1] and hide the hint button. Level
        // 4 returns early. Later levels show the button.
        if (!isTutorial || level == 4)
            return;
        if (level <= 3)
        {
            DialogSystem.Instance.ShowText(Const.levelHint[level - 1]);
            canvasControl.hintBtn.gameObject.SetActive(false);
        }
        else
        {
            canvasControl.hintBtn.gameObject.SetActive(true);
        }
    }

    public void ShowTutorialPath()
    {
        if (!isTutorial || level > 4)
            return;
        pathDraw.DrawHintLine(levelGenerator.path);
        tutorialHand.gameObject.SetActive(true);
        if (tutorialCoroutine != null)
        {
            StopCoroutine(tutorialCoroutine);
        }
        // Clearing the old loop and the hand's tweens keeps a single loop driving the hand.
        tutorialHand.DOKill();
        tutorialCoroutine = StartCoroutine(TutorialCo());
    }

    void HideTutorial()
    {
        if (!isTutorial)
            return;
        tutorialHand.gameObject.SetActive(false);
    }

    /// <summary>
    /// Loops until stopped. The hand jumps to the first path point, glides 0.5 s to each following
    /// point, then waits 0.5 s and starts over.
    /// </summary>
    IEnumerator TutorialCo()
    {
        while (true)
        {
            tutorialHand.position = levelGenerator.path[0].transform.position;
            for (int i = 1; i < levelGenerator.path.Count; i++)
            {
                if (i >= levelGenerator.path.Count)
                    break;
                tutorialHand.DOMove(levelGenerator.path[i].transform.position, 0.5f).SetEase(Ease.Linear);
                yield return new WaitForSeconds(0.5f);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public int GetNaichaPairNum()
    {
        // difficulty = max(1, level - 3) * 2. Level 4 gives 2 and round(11 * (1 - 20/21.6)) = 1.
        // Level 10 gives 14 and round(11 * 0.405) = 4.
        int difficulty = Mathf.Max(1, level - 3) * 2;
        int num = Mathf.RoundToInt(11 * (1 - 20 / (20 + difficulty - 0.4f)));
        return Mathf.Clamp(num, 1, 11);
    }

    public int GetRoadSegNum()
    {
        // Same curve with a ceiling of 24: level 4 gives round(24 * (1 - 8/9.6)) = 4, and level 10
        // gives round(24 * 0.630) = 15.
        int difficulty = Mathf.Max(1, level - 3) * 2;
        int num = Mathf.RoundToInt(24 * (1 - 8 / (8 + difficulty - 0.4f)));
        return Mathf.Clamp(num, 1, 24);
    }


    public void RiderComeIn()
    {
        tutorialHand.gameObject.SetActive(false);
        // StartAnim blocks drawing while the rider slides 5 units in from the left over one
        // second; the tween's completion reopens Draw and shows the tutorial text.
        ChangeGameStat(GameStat.StartAnim);
        float posX = rider.transform.position.x;
        rider.transform.position = rider.transform.position.WithV3(x: posX - 5);
        rider.transform.DOMoveX(posX, 1).SetEase(Ease.OutCubic).OnComplete(() =>
       {
           ChangeGameStat(GameStat.Draw);
           SetTutorial();
       });

        Sound.Instance.PlaySfx(Const.S_Run);
    }
}


/// <summary>
/// Clamp raises negative minimums to 0 and lowers maximums to the last maze index; it does not
/// check that min stays at or below max.
/// </summary>
[Serializable]
public class ActualSize
{
    public int minX = 1;
    public int maxX = 3;
    public int minY = 1;
    public int maxY = 5;

    public void Clamp(int mazeWidth, int mazeHeight)
    {
        if (minX < 0)
        {
            minX = 0;
        }
        if (minY < 0)
        {
            minY = 0;
        }
        if (maxX >= mazeWidth)
        {
            maxX = mazeWidth - 1;
        }

        if (maxY >= mazeHeight)
        {
            maxY = mazeHeight - 1;
        }
    }
}
