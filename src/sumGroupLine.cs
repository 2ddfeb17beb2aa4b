using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// One killer cage: its sum and the outline around its cells, one unit a cell. In group, x is the
/// row counted from the bottom and y the column; the cell (x, y) spans columns y..y+1 and rows
/// x..x+1 of this object's local space.
/// </summary>
public class sumGroupLine : MonoBehaviour
{
    public TextMeshProUGUI sumTxt;
    public List<Vector2> group = new List<Vector2>();
    public LineRenderer line;

    void Start()
    {
        // Each cell side with no cell of the cage beyond it is an outline edge, taken
        // anticlockwise (corner k to corner k+1) so that the edges chain into one loop.
        var cells = new HashSet<(int x, int y)>();
        foreach (var g in group) cells.Add(((int)g.y, (int)g.x));
        (int x, int y)[] corner = { (0, 0), (1, 0), (1, 1), (0, 1) };
        (int x, int y)[] side = { (0, -1), (1, 0), (0, 1), (-1, 0) };
        var next = new Dictionary<(int x, int y), (int x, int y)>();
        foreach (var c in cells)
        {
            for (int k = 0; k < 4; k++)
            {
                var to = corner[(k + 1) % 4];
                if (!cells.Contains((c.x + side[k].x, c.y + side[k].y))) next[(c.x + corner[k].x, c.y + corner[k].y)] = (c.x + to.x, c.y + to.y);
            }
        }
        if (next.Count == 0) return;

        // Walks the loop from its lowest-left point and keeps only the corners.
        var start = (x: int.MaxValue, y: int.MaxValue);
        foreach (var p in next.Keys)
        {
            if (p.y < start.y || (p.y == start.y && p.x < start.x)) start = p;
        }
        var all = new List<(int x, int y)>();
        var at = start;
        do
        {
            all.Add(at);
            at = next[at];
        } while (at != start && all.Count <= next.Count);
        var points = new List<Vector3>();
        for (int i = 0; i < all.Count; i++)
        {
            var a = all[(i + all.Count - 1) % all.Count];
            var b = all[(i + 1) % all.Count];
            if (all[i].x - a.x != b.x - all[i].x || all[i].y - a.y != b.y - all[i].y) points.Add(new Vector3(all[i].x, all[i].y, 0));
        }

        line.useWorldSpace = false;
        line.loop = true;
        line.positionCount = points.Count;
        for (int i = 0; i < points.Count; i++)
        {
            line.SetPosition(i, points[i]);
        }

        // The sum sits in the top-left corner of the cage's top-left cell.
        var topLeft = (x: int.MaxValue, y: int.MinValue);
        foreach (var c in cells)
        {
            if (c.y > topLeft.y || (c.y == topLeft.y && c.x < topLeft.x)) topLeft = c;
        }
        sumTxt.transform.localPosition = new Vector3(topLeft.x + 0.25f, topLeft.y + 0.75f, 0);
    }
}
