/*
 * Orders renderers by ascending sortingOrder; usable only through the IComparer interface.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Renderer比较器
/// </summary>
public class RendererComparer : IComparer<Renderer>
{
    int IComparer<Renderer>.Compare(Renderer x, Renderer y)
    {
        return x.sortingOrder.CompareTo(y.sortingOrder);
    }
}
