/*
 * Builds a vertical column of prefab copies under the reel from the inspector context menu, first
 * removing the copies the previous run made.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class HotCashCreator : MonoBehaviour
{
    public Transform reel;
    public Transform prefab;
    public int count;
    public int height;
    public int padding;
    public int offset;

    private List<GameObject> items = new List<GameObject>();


    [ContextMenu("Create")]
    public void Create()
    {
        items.ForEach(delegate(GameObject item)
        {
            // Destroy is only allowed in play mode, so edit-mode runs use DestroyImmediate.
            if (Application.isPlaying)
            {
                Object.Destroy(item);
            }
            else
            {
                Object.DestroyImmediate(item);
            }
        });

        items.Clear();

        for (int i = 0; i < this.count; i++)
        {
            Transform item = Object.Instantiate(this.prefab);
            item.gameObject.SetActive(true);
            item.SetParent(this.reel);
            item.localScale = Vector3.one;
            // Items are spaced by height plus padding, starting one step below offset: with height
            // 100, padding 10 and offset 0, i = 0, 1, 2 give y = -110, 0, 110.
            item.localPosition = new Vector3(0, this.offset + ((i - 1) * this.height) + ((i - 1) * this.padding), 0);
            items.Add(item.gameObject);
        }


    }

}
