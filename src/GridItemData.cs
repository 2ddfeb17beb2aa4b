using UnityEngine;

/// <summary>
/// A digit typed into a cell and the colour to show it in.
/// </summary>
public class GridItemData
{
    public string Value;
    public Color Color;
}
