using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void RouteTakesOnlyAdjacentNewCrossingsInsideTheAreaAndStepsBack()
    {
        Play.Begin(1);
        Host.Click("DialogSystem");
        // 3,2 is not adjacent, 1,2 is taken, 2,3 and 2,2 step back, 2,1 is outside the level's area
        Play.Drag("1,2 3,2 2,2 2,3 1,3 1,2 2,3 2,2 2,1 3,2");
        Assert.Contains("Line: (1, 2) (2, 2) (3, 2)", Host.Show());
        // The dropped points do not count, so the three accepted crossings still win the level.
        Assert.Contains("Star2", Play.Until("FinishWindow/CommentTxt"));
    }

    [Theory]
    [InlineData(1, "1,2 2,2", "你迷失在了人山人海的街道上")]
    [InlineData(2, "1,2 1,3 1,4 2,4 3,4", "需要带一杯奶茶送给顾客。")]
    [InlineData(3, "1,1 1,2 2,2 3,2 3,3 2,3 2,4", "一次只能携带一杯奶茶，第二杯也并不半价。")]
    public void LosingShowsOneStarWithItsCommentAndRestarts(int level, string route, string comment)
    {
        Play.Begin(level);
        Host.Click("DialogSystem");
        Assert.Contains("♪ Lose", Play.Said(() =>
        {
            Play.Drag(route);
            Play.Until("CommentTxt: \"" + comment + "\"");
        }));
        string shown = Host.Show();
        Assert.Contains("Star0", shown);
        Assert.DoesNotContain("Star1", shown);
        Host.Click("FinishWindow");
        Host.Wait(1);
        // A restart puts the rider back on the level's first tutorial point. The hint index is one
        // less than the level.
        Assert.Contains("Rider/Sprite " + (Vector3)Const.tutorialPath[level][0], Host.Show());
        Assert.Contains("DialogBox/Text: \"" + Const.levelHint[level - 1], Host.Show());
    }

    [Fact]
    public void ASecondTeaOnLevelFourShowsTheDialogAndRestartsWithTheRoute()
    {
        Play.Begin(4);
        // This route picks up a second tea before handing over the first.
        Play.Drag("1,1 1,2 1,3 2,3");
        Play.Until("DialogBox/Text: \"一次只能拿一杯奶茶哟！\"");
        // A second tea gives this dialog, not a loss.
        Assert.DoesNotContain("FinishWindow", Host.Show());
        Host.Click("DialogSystem");
        Host.Wait(1);
        Assert.Contains("HintLine: " + string.Join(" ", Const.tutorialPath[4].Select(p => (Vector3)p)), Host.Show());
        Assert.Contains("Rider/Sprite (1, 1)", Host.Show());
    }

    [Fact]
    public void GeneratedRouteAndShopsKeepTheirRules()
    {
        foreach (int level in new[] { 5, 6, 12, 20 })
            for (int seed = 1; seed <= 4; seed++)
            {
                Play.Begin(level, seed: seed);
                ActualSize area = GameManager.Instance.actualSize;
                LevelGenerator generator = Object.FindObjectOfType<LevelGenerator>();
                var path = generator.path;
                // The path always starts at the area's lower-left corner.
                Assert.Same(generator.pts[area.minX, area.minY], path[0]);
                Assert.Equal(generator.maze.pathLength, path.Count);
                Assert.Equal(path.Count, path.Distinct().Count());
                Assert.All(path, p => Assert.InRange(p.myX, area.minX, area.maxX));
                Assert.All(path, p => Assert.InRange(p.myY, area.minY, area.maxY));
                var streets = path.Zip(path.Skip(1), (a, b) =>
                {
                    // Neighbouring points are exactly one grid step apart. A street is their
                    // midpoint, for example (1, 2) and (2, 2) give (1.5, 2, 0).
                    Assert.Equal(1, Mathf.Abs(a.myX - b.myX) + Mathf.Abs(a.myY - b.myY));
                    return (a.transform.position + b.transform.position) / 2;
                }).ToList();

                var elements = Play.Elements();
                Assert.Equal(2 * generator.maze.naichaPair, elements.Count);
                // a pair is given up only after each run of failed placements, not on every further one
                Assert.True(2 * generator.maze.naichaPair >= GameManager.Instance.GetNaichaPairNum());
                Assert.Equal(elements.Count, elements.Select(e => e.transform.position).Distinct().Count());
                for (int i = 0; i < elements.Count; i++)
                {
                    Vector3 street = elements[i].pickUpPt.transform.position;
                    // Elements alternate, with a tea shop first and then its customer, so odd
                    // indices are customers.
                    Assert.Equal(i % 2 == 1, elements[i].pickUpPt.isPeople);
                    Assert.Contains(street, streets);
                    // Each element sits 0.5 from its street, checked to three decimals.
                    Assert.Equal(0.5f, Vector3.Distance(street, elements[i].transform.position), 3);
                    // Each pickup lies further along the route than the one before.
                    if (i > 0)
                        Assert.True(streets.IndexOf(street) > streets.IndexOf(elements[i - 1].pickUpPt.transform.position));
                }
            }
    }

    [Fact]
    public void RoadAndTeaCountsRiseWithTheLevelAndLevelSixOpensTheBoard()
    {
        Play.Begin(6);
        ActualSize area = GameManager.Instance.actualSize;
        Assert.Equal((0, 4, 0, 6), (area.minX, area.maxX, area.minY, area.maxY));
        // For example, level 10 asks for 15 road segments and 4 tea pairs.
        int[] levels = { 1, 5, 10, 100 }, roads = { 4, 7, 15, 23 }, pairs = { 1, 2, 4, 10 };
        for (int i = 0; i < levels.Length; i++)
        {
            GameManager.Instance.level = levels[i];
            Assert.Equal(roads[i], GameManager.Instance.GetRoadSegNum());
            Assert.Equal(pairs[i], GameManager.Instance.GetNaichaPairNum());
        }
    }

    [Fact]
    public void SavedValuesOutOfRangeAreRefusedAndMissingOnesDefault()
    {
        File.Delete(Play.Prefs);
        PlayerPrefs.FilePath = Play.Prefs;
        Assert.Equal(0.5f, PlayerPrefsManager.GetEffectVolume());
        Assert.Equal(1, PlayerPrefsManager.GetCurrentLevel());
        Assert.True(PlayerPrefsManager.hasEffectKey() && PlayerPrefsManager.hasLevelKey());
        // Values outside their range are refused. The music key stays unset, and effect volume and
        // level keep their defaults.
        PlayerPrefsManager.SetMusicVolume(1.5f);
        PlayerPrefsManager.SetEffectVolume(-0.1f);
        PlayerPrefsManager.SetLevel(0);
        Assert.False(PlayerPrefsManager.hasMusicKey());
        Assert.Equal(0.5f, PlayerPrefsManager.GetEffectVolume());
        Assert.Equal(1, PlayerPrefsManager.GetCurrentLevel());
    }

    [Fact]
    public void AMissingSoundIsAnInvalidPathAndPlaysNothing()
    {
        Play.Begin(1);
        // Logging is switched on so that the invalid-path message is printed.
        Debug.unityLogger.logEnabled = true;
        string said = Play.Said(() =>
        {
            Assert.Null(ResourceManager.LoadFromResource<AudioClip>(ResourceType.Audio, "Missing"));
            Sound.Instance.PlaySfx("Missing");
        });
        Assert.Contains("Sound/Missing是无效路径", said);
        Assert.DoesNotContain("♪", said);
    }
}
