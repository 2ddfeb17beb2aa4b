/*
 * Lays out exactly nine child RectTransforms as a 3×3 grid of anchor boxes, where bound is the
 * margin on every side and space the gap between cells, both as fractions of the parent size.
 * Cells fill left to right and then top to bottom by child index. Set33 without arguments does the
 * whole grid and returns at once unless there are nine children; the overload places one given
 * child at a given index.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GridAnchored : MonoBehaviour
{
    public float space;
    public float bound;
    public bool EditorOnlyArrangeOnStart = true;


    /// <summary>
    /// Counts children whose own active flag is set, whatever the state of their parents.
    /// </summary>
    int activeChildCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.activeSelf)
                {
                    count++;
                }
            }
            return count;
        }
    }

    void Start()
    {
       
    }

    public void GridArrange()
    {
        Set33();
    }

    public void Set33()
    {
        if (transform.childCount != 9)
        {
            return;
        }

        float f = bound;
        //downest boundary
        float d = 1 - bound;

        float count = 3;
        //every block length
        float mind = (1 - bound * 2 - space * 2) / count;

        for (int i = 0; i < 9; i++)
        {
            RectTransform child = transform.GetChild(i) as RectTransform;
            int col = i % 3;
            int row = i / 3;

            float x = f + mind * col + space * col;

            // y is the top edge of the row: row 0 starts at 1 − bound, and each lower row drops by
            // one cell plus one gap.
            float y = d - mind * row - space * row;

            child.anchorMin = new Vector2(x, y - mind);
            child.anchorMax = new Vector2(x + mind, y);
            // Zero offsets make the child fill its anchor box exactly, whatever its size was
            // before.
            child.offsetMin = Vector2.zero;
            child.offsetMax = Vector2.zero;
        }
    }

    public void Set33(int i, RectTransform child)
    {
        //left boundary
        float f = bound;
        //downest boundary
        float d = 1 - bound;

        //every block length
        float count = 3;
        float mind = (1 - bound * 2 - space * 2) / count;

        {
            int col = i % 3;
            int row = i / 3;

            float x = f + mind * col + space * col;

            float y = d - mind * row - space * row;

            child.anchorMin = new Vector2(x, y - mind);
            child.anchorMax = new Vector2(x + mind, y);
            child.offsetMin = Vector2.zero;
            child.offsetMax = Vector2.zero;
        }

    }

}
