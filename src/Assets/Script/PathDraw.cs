/*
 * Draws a main line and a hint line with Vectrosity through the world positions of CheckPoint
 * lists. Init registers the roundEnd cap that Draw assigns and scales lineWidth. Draw and
 * DrawHintLine each destroy any earlier line of their own kind before building a new one, and
 * UpdateLine rewrites the main line's points with one extra leading position.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

public class PathDraw : MonoBehaviour
{
  public float lineWidth=1;
  VectorLine line;
  VectorLine hintLine;
  public Joins joins;
  public LineType LineType;
  public Texture2D thickLine;
  public Texture2D roundEnd;
  public void Init()
  {
    VectorLine.SetEndCap("roundEnd", EndCap.Mirror, thickLine, roundEnd);

    // Scales by twice the aspect ratio: width 1 on a 1080x1920 screen becomes 1*(1080/1920)/0.5 =
    // 1.125; results above 50 are capped.
    lineWidth *= (float)Screen.width / Screen.height / 0.5f;
    if (lineWidth > 50)
      lineWidth = 50;

  }

  public void Draw(List<CheckPoint> path)
  {
    List<Vector3> points = new List<Vector3>();
    foreach (var item in path)
    {
      points.Add(item.transform.position);
    }
    if (line != null)
    {
      CloseLine();
    }
    line = VectorLine.SetLine3D(Color.white, points.ToArray());
    line.layer = 1;
    line.name = "Line";
    line.lineWidth = lineWidth;
    line.joins = joins;
    line.lineType = LineType;
    line.Draw();
    line.endCap = "roundEnd";

  }

  public void DrawHintLine(List<CheckPoint> path)
  {
    List<Vector3> points = new List<Vector3>();
    foreach (var item in path)
    {
      points.Add(item.transform.position);
    }
    if (hintLine != null)
    {
      CloseHintLine();
    }
    // Half-transparent red at a fixed width of 10; it ignores lineWidth and the inspector
    // LineType.
    hintLine = VectorLine.SetLine3D(new Color(1, 0, 0, 0.5f), points.ToArray());
    hintLine.name = "HintLine";
    hintLine.lineWidth = 10;
    hintLine.joins = joins;
    hintLine.lineType = LineType.Continuous;
    hintLine.Draw();

  }

  public void UpdateLine(Vector3 position, List<CheckPoint> path)
  {
    // Does nothing until Draw has created the main line.
    if (line == null)
      return;
    List<Vector3> newpts = new List<Vector3>();
    newpts.Add(position);
    foreach (var item in path)
    {
      newpts.Add(item.transform.position);
    }
    line.points3 = newpts;
  }



  public void CloseLine()
  {
    VectorLine.Destroy(ref line);
  }
  public void CloseHintLine()
  {
    VectorLine.Destroy(ref hintLine);
  }
}
