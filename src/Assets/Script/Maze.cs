/*
 * Builds a random walk over a grid of CheckPoints and places paired elements beside it. GetPath
 * starts at the minX, minY corner of GameManager's actualSize bounds. It uses PickSurrounding to
 * step to a random unmarked four-way neighbour, filling the caller's list until it holds
 * pathLength points or reaches a dead end. PutElement then calls GenerateElements repeatedly. Each
 * call picks naichaPair*2 distinct path segments, alternates isPeople across them in path order,
 * and puts each block on one side of its segment, never on an index an earlier block took.
 * CreatePts returns plain index coordinates and UpdatePts lays the CheckPoint objects out centred
 * on the parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class Maze : MonoBehaviour
{
  public int width=5;
  public int height=7;
  public int checknaichaTimes=10;
  public int pathLength=20;
  public int naichaPair=4;
  /// <summary>
  /// World spacing between neighbouring grid points on x and y, used both for layout and for the
  /// half-step block offsets.
  /// </summary>
  public Vector2 distance;

  public Vector2[,] CreatePts()
  {
    // Each entry holds its own indices, so pts[2,3] is (2,3).
    Vector2[,] pts = new Vector2[width, height];
    for (int i = 0; i < width; i++)
    {
      for (int j = 0; j < height; j++)
      {
        pts[i, j].x = i;
        pts[i, j].y = j;
      }
    }
    return pts;
  }

  public void UpdatePts(CheckPoint[,] pts)
  {
    for (int i = 0; i < width; i++)
    {
      for (int j = 0; j < height; j++)
      {
        // Centres the grid on the parent: with width 5, i=0 gives -2*distance.x and i=4 gives
        // +2*distance.x; with height 7, j spans -3 to +3 times distance.y.
        float posX=(- (width - 1) / 2f+i) *distance.x;
        float posY=(j - (height - 1) / 2f) * distance.y;
        pts[i, j].transform.localPosition = new Vector3( posX, posY, 0);

      }
    }

  }

  /// <summary>
  /// path is only appended to and isMarked is only ever set, never cleared, here, so a fresh walk
  /// needs an empty list and unmarked points.
  /// </summary>
  public bool GetPath(CheckPoint[,] pts,List<CheckPoint> path)
  {

    ActualSize actualSize = GameManager.Instance.actualSize;
    // GenerateElements draws naichaPair*2 distinct segments from pathLength-1, and this check asks
    // for fewer than that. With pathLength 20 and naichaPair 10, 20 >= 19 lowers naichaPair to 9
    // and returns false; with 9 the check, 18 >= 19, passes.
    if(naichaPair * 2 >= pathLength - 1){
      naichaPair--;
      return false;
    }
    CheckPoint current = pts[actualSize.minX, actualSize.minY];
    pts[actualSize.minX, actualSize.minY].isMarked = true;
    int length = 1;
    bool needRestart = false;
    path.Add(current);
    // Ends after pathLength points or as soon as PickSurrounding finds no unmarked neighbour.
    while (length < pathLength && !needRestart)
    {
      CheckPoint next = PickSurrounding(current, pts, actualSize);

      if (next == null)
        needRestart = true;
      else
      {
        path.Add(next);
        current = next;
        length++;
      }
    }
    // needRestart is only set while length is below pathLength, so this branch is taken exactly
    // when the walk hit a dead end.
    if (needRestart && length < pathLength)
    {
      return false;
    }
    else
    {
      return true;
    }
  }

  /// <summary>
  /// poses is cleared before each retry, so on success it holds only the last attempt's elements.
  /// </summary>
  public bool PutElement(List<ElementPos> poses, List<CheckPoint> path)
  {
    int checkTimesLeft = checknaichaTimes;
    bool matching = GenerateElements(poses, path);
    while (!matching)
    {
      checkTimesLeft -= 1;
      poses.Clear();
      matching = GenerateElements(poses, path);
      // With checknaichaTimes 10, the first attempt plus up to ten retries run; the counter
      // reaching zero returns false.
      if(checkTimesLeft <= 0)
      {
        return false;
      }
        
    }
    return true;
  }

  private bool GenerateElements(List<ElementPos> poses,List<CheckPoint> path)
  {
    ActualSize actualSize = GameManager.Instance.actualSize;
    List<Vector2> naichaPointList = new List<Vector2>();//用于判断是否有重叠点
    List<int> indexList = new List<int>();
    // Segment i joins path[i] and path[i+1], so the indices stop at path.Count-2.
    for (int i = 0; i < path.Count - 1; i++)
    {//索引集合
      indexList.Add(i);
    }
    List<int> curIndexList = new List<int>();
    for (int i = 0; i < naichaPair * 2; i++)
    {
      int randomIndex = Random.Range(0, indexList.Count);
      if (i == naichaPair * 2 - 1)
        randomIndex = indexList.Count - 1;//让最后一个不随机,从而使奶茶尽量不出现连着的有效点
      curIndexList.Add(indexList[randomIndex]);
      // Removal keeps indexList ascending, so the forced final pick is the largest index still
      // unused.
      indexList.RemoveAt(randomIndex);
    }
    // Sorting puts the picks in path order so the isPeople alternation below follows the walk.
    curIndexList.Sort();
    bool isPeople = true;
    for (int i = 0; i < curIndexList.Count; i++)
    {
      ElementPos p = new ElementPos();
      // The first element gets isPeople false, the next true, and so on; naichaPair 4 gives four
      // of each.
      p.isPeople = !isPeople;
      isPeople = !isPeople;
      int index = curIndexList[i];

      //奶茶和人都得放在index和index+1之间
      p.streetPos = (path[index].transform.position + path[index + 1].transform.position) / 2;
      // Grid midpoint of the segment, e.g. (2,3) to (3,3) gives (2.5,3).
      p.posVectorIndex = new Vector2((path[index].myX + path[index + 1].myX) / 2f, (path[index].myY + path[index + 1].myY) / 2f);
      //判断街道方向
      bool streetDir;
      // True for a horizontal segment (same Y), whose candidate blocks lie above and below it;
      // otherwise they lie left and right.
      streetDir = path[index + 1].myY == path[index].myY;
      //随机选两个点，object放在其中一个点上，另一个判断是否是重叠点
      List<Vector2_Vary> randNaiChaPoints = new List<Vector2_Vary>(2);//用于判断是否有重叠点

      for (int j = -1; j <= 1; j++)
      {
        
        // j=-1 and j=1 are the two sides; a side is dropped when the segment sits on that edge of
        // actualSize clamped to the grid, so no block is placed past it.
        switch (j)
        {
          case 0:
            continue;

          case -1://判断是否存在边缘位置有坐标冲突
            if ((streetDir && path[index].myY == Mathf.Max(0, actualSize.minY)) ||
                    (!streetDir && path[index].myX == Mathf.Max(0, actualSize.minX)))
                continue;
            break;
          case 1:
            if ((streetDir && path[index].myY == Mathf.Min(height - 1, actualSize.maxY)) ||
                    (!streetDir && path[index].myX == Mathf.Min(width - 1, actualSize.maxX)))
              continue;
            break;


        }

        Vector2 posVec = p.streetPos + (streetDir ? new Vector3(0, distance.y, 0) * 0.5f : new Vector3(distance.x, 0, 0) * 0.5f) * j;
        // Offsets half a step across the street: for (2,3) to (3,3) the candidates are index
        // (2.5,2.5) and (2.5,3.5), at streetPos minus and plus distance.y/2.
        Vector2 indexVec = p.posVectorIndex + (streetDir ? Vector2.up : Vector2.right) * j * 0.5f;
        Vector2_Vary vary = new Vector2_Vary(posVec, indexVec);
        randNaiChaPoints.Add(vary);


      }

      // Tries a random side first, falls back to the other when its index is already taken, and
      // fails the whole attempt when neither is free.
      int ranIndex = Random.Range(0, randNaiChaPoints.Count);
      Vector2_Vary select = randNaiChaPoints[ranIndex];
      randNaiChaPoints.RemoveAt(ranIndex);
      if (naichaPointList.Contains(select.indexVec))
      {
        if (randNaiChaPoints.Count == 0)
          return false;
        select = randNaiChaPoints[0];
        randNaiChaPoints.RemoveAt(0);
        if (naichaPointList.Contains(select.indexVec))
          return false;
      }
      // The Vector2 is widened to a Vector3 with z 0.
      p.blockPos = select.posVec;

      // Replaces the segment midpoint with the chosen block's index, so posVectorIndex ends up as
      // the block position.
      p.posVectorIndex = select.indexVec;
      naichaPointList.Add(select.indexVec);

      poses.Add(p);

    }
    return true;
  }


  /// <summary>
  /// The 3x3 loop skips diagonals (distance 2) and the centre is already marked, so the candidates
  /// are up to four orthogonal unmarked neighbours inside actualSize clamped to the grid.
  /// </summary>
  private CheckPoint PickSurrounding(CheckPoint currentPt, CheckPoint[,] pts,ActualSize actualSize)//在某个地方寻找下一个点
  {
    List<CheckPoint> surroundingList = new List<CheckPoint>();
    for (int i = (-1 + currentPt.myX); i <= (1 + currentPt.myX); i++)
    {
      for (int j = (-1 + currentPt.myY); j <= (1 + currentPt.myY); j++)
      {
        if (Mathf.Abs(i - currentPt.myX) + Mathf.Abs(j - currentPt.myY) == 2)
          continue;
        if (i >= Mathf.Max(0,actualSize.minX) && j >= Mathf.Max(0,actualSize.minY) && i < Mathf.Min(width,actualSize.maxX+1) && j < Mathf.Min(height, actualSize.maxY+1)
          && pts[i, j].isMarked == false)
          surroundingList.Add(pts[i, j]);
      }
    }
    if (surroundingList.Count > 0)
    {
      CheckPoint randomResult = surroundingList[UnityEngine.Random.Range(0, surroundingList.Count)];
      // Marking the chosen point keeps later steps of the walk from returning to it.
      randomResult.isMarked = true;
      return randomResult;
    }
    else
      return null;
  }

}
/// <summary>
/// One placed element: streetPos is the segment midpoint in world space, blockPos the chosen side
/// in world space, posVectorIndex that side in grid coordinates.
/// </summary>
public class ElementPos
{
  public bool isPeople;
  public Vector2 posVectorIndex;
  public Vector3 blockPos;
  public Vector3 streetPos;
}

/// <summary>
/// Keeps a candidate's world position and grid-index position together through side selection.
/// </summary>
public struct Vector2_Vary
{
  public Vector2 posVec, indexVec;
  public Vector2_Vary(Vector2 posVec, Vector2 indexVec)
  {
    this.posVec = posVec;
    this.indexVec = indexVec;
  }
}
