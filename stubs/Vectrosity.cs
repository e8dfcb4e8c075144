// Stand-in for Vectrosity: draws nothing, but keeps each live line and its points for the host to print.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vectrosity
{
    public enum Joins { Fill, Weld, None }
    public enum LineType { Continuous, Discrete, Points }
    public enum EndCap { Front, Back, Both, Mirror, None }

    public class VectorLine
    {
        public static readonly List<VectorLine> lines = new List<VectorLine>();
        public string name;
        public List<Vector3> points3;
        public Color color;
        public int layer;
        public float lineWidth = 1;
        public Joins joins;
        public LineType lineType;
        public string endCap;

        public static VectorLine SetLine3D(Color color, params Vector3[] points)
        {
            // Every line made here stays listed until Destroy removes it.
            var line = new VectorLine { color = color, points3 = points.ToList() };
            lines.Add(line);
            return line;
        }

        // nothing is drawn, so a cap and Draw have nothing to do
        public static void SetEndCap(string name, EndCap capType, params Texture2D[] textures) { }

        public void Draw() { }

        public static void Destroy(ref VectorLine line)
        {
            lines.Remove(line);
            line = null;
        }
    }
}
