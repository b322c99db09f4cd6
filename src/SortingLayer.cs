/*
 * Copies sortingOrder onto this object's MeshRenderer once, at Start. A MeshRenderer is required.
 */
using UnityEngine;

public class SortingLayer : MonoBehaviour
{

    public int sortingOrder;
	// Use this for initialization
	void Start ()
	{
		MeshRenderer mesh = this.GetComponent<MeshRenderer> ();
		mesh.sortingOrder = sortingOrder;
	}
}
