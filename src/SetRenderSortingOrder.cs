/*
 * Applies the chosen sorting order and sorting layer to this object's Renderer at start, in edit
 * mode too.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SetRenderSortingOrder : MonoBehaviour
{
    public int SortingOrder;
    public string SortingLayerName = "Default";
	void Start ()
	{
		GetComponent<Renderer>().sortingOrder = SortingOrder;
        GetComponent<Renderer>().sortingLayerName = SortingLayerName;
    }

}
