/*
 * Copies the sorting layer and order set in the Inspector onto the text's renderer at start. This
 * lets a TextMesh draw in sprite sorting layers.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TextAdoptSortingLayer : MonoBehaviour {

    public int SortingLayerID;
    public int SortingOrder;
    
    void Start()
    {
        var MyRenderer = GetComponent<MeshRenderer>();
        var TheText = GetComponent<TextMesh>();

        TheText.GetComponent<Renderer>().sortingLayerID = SortingLayerID;
        MyRenderer.sortingLayerID = SortingLayerID;
        TheText.GetComponent<Renderer>().sortingOrder = SortingOrder;
        MyRenderer.sortingOrder = SortingOrder;
    }
}
