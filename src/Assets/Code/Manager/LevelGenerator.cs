/*
 * Builds and resets levels on a checkpoint grid. It creates the checkpoints and a street-tile grid
 * twice as fine, and picks tile sprites from GameManager's playable bounds. It places tea and
 * person elements, each with an arrow toward its pick-up spot. Levels up to 4 come from preset
 * tables in Const. Later levels ask the Maze for a random path and element placements, retrying
 * with a shorter path or fewer pairs after repeated failures. Init must precede
 * CreateBlocksAndPts, which must precede CreateLevel or ResetLevel. Elements are pooled and reused
 * by toggling them inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LevelGenerator : MonoBehaviour
{

    #region Prefab

    public GameObject ptPrefab;
    public GameObject blockPrefab;
    public Sprite[] peopleArrowSprites;
    public Sprite[] teaArrowSprites;

    public Sprite[] peopleBlockSprites;
    public Sprite[] teaBlockSprites;

    public Sprite[] streetBlockSprites;
    public GameObject streetBlockPrefab;

    #endregion

    [HideInInspector]
    public CheckPoint[,] pts = new CheckPoint[5, 7];

    [HideInInspector]
    public Maze maze;

    /// <summary>
    /// Solution path of the current level; GameManager draws it as the hint and tutorial line.
    /// </summary>
    [HideInInspector]
    public List<CheckPoint> path = new List<CheckPoint>();

    List<Element> elementList = new List<Element>();

    /// <summary>
    /// Tiles on a (2w-1) by (2h-1) grid: even indices sit on checkpoints, odd ones fall between
    /// them.
    /// </summary>
    StreetBlock[,] allstreetBlocks;

    Transform ptsParent;
    Transform blockParent;
    Transform elementsParent;

    /// <summary>
    /// Placements from maze.PutElement on generated levels; ResetLevel replays them, so a retry
    /// keeps the same layout.
    /// </summary>
    List<ElementPos> poses = new List<ElementPos>();

    int pathCalculateCount;
    int elementCount;

    /// <summary>
    /// More failures than these limits lower pathLength or naichaPair by one.
    /// </summary>
    int pathCalculateLimit = 15;
    int elementCalculateLimit = 5;



    bool initOver;

    Transform startPt;

    /// <summary>
    /// Tiles outside the playable area plus block tiles between streets, keyed by half their tile
    /// index so keys are in checkpoint units; elements placed on one hide its decoration.
    /// </summary>
    Dictionary<Vector2, StreetBlock> allGreenBlocks = new Dictionary<Vector2, StreetBlock>();

    public void Init()
    {
        maze = GetComponent<Maze>();
        blockParent = transform.Find("Block");
        elementsParent = transform.Find("Elements");
        ptsParent = transform.Find("Pts");
        startPt = transform.Find("StartPt");
        // A maze 5 wide gives 9 tile columns: 5 on checkpoints and 4 between them.
        int height = maze.height * 2 - 1;
        int width = maze.width * 2 - 1;
        allstreetBlocks = new StreetBlock[width, height];

        // UpdatePts does nothing until this is set.
        initOver = true;
    }

    public void CreateBlocksAndPts()
    {
        elementList = new List<Element>();
        // Only the dimensions of this array are used; UpdatePts places the checkpoints through
        // maze.UpdatePts.
        Vector2[,] tmp = maze.CreatePts();
        for (int i = 0; i < tmp.GetLength(0); i++)
        {
            for (int j = 0; j < tmp.GetLength(1); j++)
            {
                GameObject pt = Instantiate(ptPrefab, ptsParent);
                pts[i, j] = pt.GetComponent<CheckPoint>();
                pts[i, j].myX = i;
                pts[i, j].myY = j;
                pts[i, j].isMarked = false;
            }
        }
        UpdatePts();
    }

    void ResetAll()
    {
        // Hiding every element lets GetElement reuse them for the next layout.
        path.Clear();
        poses.Clear();
        GameManager.Instance.pathDraw.CloseLine();
        foreach (var i in pts)
        {
            i.isMarked = false;
        }

        foreach (var i in elementList)
        {
            i.gameObject.SetActive(false);
        }
        ResetElement();
    }

    void ResetGreenBlocks()
    {
        foreach (var item in allGreenBlocks.Values)
        {
            item.SetDeco(true);
        }
    }

    /// <summary>
    /// Creates a fresh tile set on each call and centres it on the parent at half the checkpoint
    /// spacing. With 9 columns, i = 0 sits at -2 * distance.x and i = 4 at 0.
    /// </summary>
    void UpdatePts()
    {
        if (!initOver)
            return;
        maze.UpdatePts(pts);
        int height = maze.height * 2 - 1;
        int width = maze.width * 2 - 1;


        allGreenBlocks.Clear();
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                float x = -((width - 1) / 2.0f - i) * maze.distance.x / 2;
                float y = -((height - 1) / 2.0f - j) * maze.distance.y / 2;

                StreetBlock c = Instantiate(streetBlockPrefab, blockParent).GetComponent<StreetBlock>();
                allstreetBlocks[i, j] = c;
                c.transform.localPosition = new Vector3(x, y, 0);

                SetStreetBlockSprite(i, j, width, height, c);

            }
        }

        //创建第一行墙壁
        for (int i = 0; i < width; i++)
        {
            float x = -((width - 1) / 2.0f - i) * maze.distance.x / 2;
            // The wall row sits half a step below tile row 0. These tiles are not stored in
            // allstreetBlocks, so later recolouring leaves them alone.
            float y = (-height - 1) / 2.0f * maze.distance.y / 2;

            SpriteRenderer spt = Instantiate(streetBlockPrefab, blockParent).GetComponent<SpriteRenderer>();
            spt.transform.localPosition = new Vector3(x, y, 0);
            if (i == 0)
            {
                spt.sprite = streetBlockSprites[12];
            }
            else if (i == width - 1)
            {
                spt.sprite = streetBlockSprites[14];
            }
            else
            {
                spt.sprite = streetBlockSprites[13];
            }
        }
    }

    /// <summary>
    /// Clearing first keeps Dictionary.Add from meeting a duplicate key when the tiles are
    /// recoloured for new bounds.
    /// </summary>
    public void UpdateStreetBlockSprites()
    {
        allGreenBlocks.Clear();
        int height = maze.height * 2 - 1;
        int width = maze.width * 2 - 1;
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                SetStreetBlockSprite(i, j, width, height, allstreetBlocks[i, j]);
            }
        }
    }

    public void SetStreetBlockSprite(int i, int j, int maxWidth, int maxHeight, StreetBlock streetBlock)
    {
        ActualSize actualSize = GameManager.Instance.actualSize;
        // Bounds scaled by 2 into tile indices: with minX 1 and maxX 3, columns 0-1 and 7 or more
        // are outside, and columns 2-6 are inside.
        if (i <= actualSize.minX * 2 - 1 || i >= actualSize.maxX * 2 + 1 || j <= actualSize.minY * 2 - 1 || j >= actualSize.maxY * 2 + 1)
        {
            if (i == 0 && j == 0)
            {
                streetBlock.InitSprite(streetBlockSprites[17]);
            }
            else if (j == 0 && i == maxWidth - 1)
            {
                streetBlock.InitSprite(streetBlockSprites[18]);
            }
            else
            {
                streetBlock.InitSprite(streetBlockSprites[11]);
            }
            // Tile (3, 5) is keyed (1.5, 2.5).
            allGreenBlocks.Add(new Vector2(i / 2f, j / 2f), streetBlock);
            return;
        }
        // Checkpoint tiles: corners are tested before edges, so a corner never gets an edge
        // sprite.
        if (j % 2 == 0 && i % 2 == 0)
        {
            if (i == Mathf.Max(0, actualSize.minX * 2) && j == actualSize.maxY * 2)
            {
                streetBlock.InitSprite(streetBlockSprites[0]);
            }
            else if (i == Mathf.Max(0, actualSize.minX * 2) && j == Mathf.Max(0, actualSize.minY * 2))
            {
                // The lower-left corner has one sprite when it touches the grid border and another
                // inside it.
                if (i == 0 || j == 0)
                {
                    streetBlock.InitSprite(streetBlockSprites[1]);
                }
                else
                {
                    streetBlock.InitSprite(streetBlockSprites[15]);
                }
            }
            else if (i == actualSize.maxX * 2 && j == actualSize.maxY * 2)
            {
                streetBlock.InitSprite(streetBlockSprites[2]);
            }
            else if (i == actualSize.maxX * 2 && j == Mathf.Max(0, actualSize.minY * 2))
            {
                if (i == maxWidth - 1 || j == 0)
                {
                    streetBlock.InitSprite(streetBlockSprites[3]);
                }
                else
                {
                    streetBlock.InitSprite(streetBlockSprites[16]);
                }
            }
            else if (j == Mathf.Max(0, actualSize.minY * 2))
            {
                streetBlock.InitSprite(streetBlockSprites[7]);
            }
            else if (j == actualSize.maxY * 2)
            {
                streetBlock.InitSprite(streetBlockSprites[8]);
            }
            else if (i == Mathf.Max(0, actualSize.minX * 2))
            {
                streetBlock.InitSprite(streetBlockSprites[10]);
            }
            else if (i == actualSize.maxX * 2)
            {
                streetBlock.InitSprite(streetBlockSprites[9]);
            }
            else
            {
                streetBlock.InitSprite(streetBlockSprites[6]);
            }
        }
        else if (i % 2 == 1 && j % 2 == 1)
        {
            streetBlock.InitSprite(streetBlockSprites[11]);
            allGreenBlocks.Add(new Vector2(i / 2f, j / 2f), streetBlock);
        }
        else
        {
            // Road segments: even i links two checkpoints along y, odd i along x.
            if (i % 2 == 0)
            {
                streetBlock.InitSprite(streetBlockSprites[5]);
            }
            else
            {
                streetBlock.InitSprite(streetBlockSprites[4]);
            }
        }
    }

    public void ResetLevel()
    {

        GameManager manager = GameManager.Instance;
        manager.pathDraw.CloseLine();
        foreach (var i in elementList)
        {
            i.gameObject.SetActive(false);
        }

        ResetGreenBlocks();
        ResetElement();


        // Generated levels rebuild from the saved poses, and preset levels rerun their tables;
        // then the rider returns to the start and re-enters.
        if (manager.level > 4)
        {
            GenerateElement();
        }
        else
        {
            PutPresetPathAndElement();
        }

        manager.rider.Reset(pts[manager.actualSize.minX, manager.actualSize.minY].transform.position);
        startPt.transform.position = manager.rider.transform.position;
        GameManager.Instance.RiderComeIn();
    }

    public void CreateLevel()
    {
        GameManager manager = GameManager.Instance;
        manager.canvasControl.ShowLevel();
        // Brings back decorations hidden by the previous level's elements.
        ResetGreenBlocks();
        #region Tutorial

        if (manager.level <= 4)
        {
            PutPresetPathAndElement();
        }
        #endregion
        else
        {
            maze.pathLength = manager.GetRoadSegNum();
            maze.naichaPair = manager.GetNaichaPairNum();

            // Retry counters restart for each new level.
            pathCalculateCount = 0;
            elementCount = 0;
            GeneratePath();
        }


        startPt.transform.position = GameManager.Instance.rider.transform.position;
        GameManager.Instance.RiderComeIn();
    }

    void PutPresetPathAndElement()
    {
        ResetAll();

        GameManager manager = GameManager.Instance;

        // Const tables are indexed by level and hold checkpoint units. Elements alternate tea,
        // person, tea, person, and naichaPair is half their count, so 4 spots give 2 pairs.
        List<Vector2> ptsPos = Const.tutorialPath[manager.level];
        path.Clear();
        foreach (var item in ptsPos)
        {
            path.Add(pts[(int)item.x, (int)item.y]);
        }

        #region 添加元素拿物体的点
        List<Vector2> elementPos = Const.tutorialElement[manager.level];
        List<Vector2> streetPos = Const.tutorialElementStreetpos[manager.level];

        maze.naichaPair = elementPos.Count / 2;
        maze.pathLength = path.Count;

        int index = 0;
        bool isPeople = false;
        foreach (var item in elementPos)
        {
            Element tmpElement = GetElement();
            Dir dir = Dir.Down;
            // The arrow follows the larger offset from the element to its street spot, and the
            // same Dir picks the sprite through dirToIndex.
            if (Mathf.Abs(item.x - streetPos[index].x) > Mathf.Abs(item.y - streetPos[index].y))
            {
                if (item.x > streetPos[index].x)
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
                if (item.y > streetPos[index].y)
                {
                    dir = Dir.Up;
                }
                else
                {
                    dir = Dir.Down;
                }
            }

            var d = GameManager.Instance.dirToIndex;



            tmpElement.SetBlockSprite(isPeople ? peopleBlockSprites[d[dir]] : teaBlockSprites[d[dir]]);
            tmpElement.SetArrowSprite(isPeople ? peopleArrowSprites[d[dir]] : teaArrowSprites[d[dir]]);

            tmpElement.SetArrowActive(true, dir);

            if (allGreenBlocks.ContainsKey(item))
            {
                allGreenBlocks[item].SetDeco(false);
            }

            tmpElement.pickUpPt.SetIsPeople(isPeople);
            // Checkpoint units become world positions from pts[0,0]: spot (1.5, 2.5) is offset by
            // (1.5 * distance.x, 2.5 * distance.y).
            tmpElement.transform.position = pts[0, 0].transform.position + new Vector3(item.x * maze.distance.x, item.y * maze.distance.y, 0);
            tmpElement.pickUpPt.transform.position = pts[0, 0].transform.position + new Vector3(streetPos[index].x * maze.distance.x, streetPos[index].y * maze.distance.y, 0);
            isPeople = !isPeople;
            index++;
        }
        #endregion


        manager.rider.Reset(pts[manager.actualSize.minX, manager.actualSize.minY].transform.position);
    }

    /// <summary>
    /// Retries by recursion, one stack frame per attempt. The 16th failed path since the last reset
    /// shortens pathLength by one. A failed placement starts over with a new path, and past the
    /// element limit it drops one pair.
    /// </summary>
    void GeneratePath()
    {
        ActualSize actualSize = GameManager.Instance.actualSize;
        ResetAll();

        if (!maze.GetPath(pts, path))
        {
            pathCalculateCount++;
            if (pathCalculateCount > pathCalculateLimit)
            {
                pathCalculateCount = 0;
                maze.pathLength -= 1;
            }
            path.Clear();
            GeneratePath();
            return;
        }

        if (!maze.PutElement(poses, path))
        {
            elementCount++;
            if (elementCount > elementCalculateLimit)
            {
                elementCount = 0;
                maze.naichaPair--;
            }

            GeneratePath();
            return;
        }


        GenerateElement();
        GameManager.Instance.rider.Reset(pts[actualSize.minX, actualSize.minY].transform.position);
    }

    /// <summary>
    /// Placements already hold world positions here, and posVectorIndex is the green block key.
    /// </summary>
    void GenerateElement()
    {
        #region 元素生成

        foreach (var elementPos in poses)
        {
            Element tmpElement = GetElement();
            Dir dir = Dir.Down;
            if (Mathf.Abs(elementPos.blockPos.x - elementPos.streetPos.x) > Mathf.Abs(elementPos.blockPos.y - elementPos.streetPos.y))
            {
                if (elementPos.blockPos.x > elementPos.streetPos.x)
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
                if (elementPos.blockPos.y > elementPos.streetPos.y)
                {
                    dir = Dir.Up;
                }
                else
                {
                    dir = Dir.Down;
                }
            }

            var d = GameManager.Instance.dirToIndex;



            tmpElement.SetBlockSprite(elementPos.isPeople ? peopleBlockSprites[d[dir]] : teaBlockSprites[d[dir]]);
            tmpElement.SetArrowSprite(elementPos.isPeople ? peopleArrowSprites[d[dir]] : teaArrowSprites[d[dir]]);

            tmpElement.SetArrowActive(true, dir);

            if (allGreenBlocks.ContainsKey(elementPos.posVectorIndex))
            {
                allGreenBlocks[elementPos.posVectorIndex].SetDeco(false);
            }

            tmpElement.pickUpPt.SetIsPeople(elementPos.isPeople);
            tmpElement.transform.position = elementPos.blockPos;
            tmpElement.pickUpPt.transform.position = elementPos.streetPos;

        }
        #endregion
    }

    void ResetElement()
    {
        foreach (var i in elementList)
        {
            i.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reactivates the first inactive element; only when none is free is a new one instantiated,
    /// initialised and added to the pool.
    /// </summary>
    Element GetElement()
    {
        foreach (var i in elementList)
        {
            if (!i.gameObject.activeSelf)
            {
                i.gameObject.SetActive(true);
                return i;
            }
        }
        Element tmpElement = Instantiate(blockPrefab, elementsParent).GetComponent<Element>();
        tmpElement.Init();
        elementList.Add(tmpElement);
        return tmpElement;
    }
}
