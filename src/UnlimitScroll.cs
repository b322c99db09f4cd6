/*
 * Recycles a small pool of row objects to present a long vertical list inside a ScrollRect. Start
 * sizes the content for m_MaxItem rows, clones m_MaxShowedItem copies of the content's first child
 * and listens for scrolling. Whenever the scrolled row index changes, rows leaving one edge are
 * moved to the other edge one step at a time, keeping m_ItemList ordered from top to bottom.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlimitScroll : MonoBehaviour
{
    public int m_MaxItem = 20;
    public int m_MaxShowedItem = 7;
    public RectTransform m_Content;
    GameObject m_Item;
    List<GameObject> m_ItemList;
    public float m_ItemHeight = 34.2f;
    public float m_ItemSpace = 5f;
    public float m_TopOffset = 10f;
    float m_ItemDis;
    ScrollRect m_ScrollRect;
    /// <summary>
    /// Index of the topmost row currently shown.
    /// </summary>
    int m_DragIndex;
    // Use this for initialization
    void Start()
    {
        m_ItemList = new List<GameObject>();
        m_Item = m_Content.GetChild(0).gameObject;
        // With the defaults each row takes 34.2 + 5 = 39.2 units, and the content becomes 20 *
        // 39.2 + 10 = 794 tall.
        m_ItemDis = m_ItemHeight + m_ItemSpace;
        m_ScrollRect = GetComponent<ScrollRect>();
        m_ScrollRect.onValueChanged.AddListener((vec2)=> {
            // Scrolling 80 units gives floor(80 / 39.2) = 2.
            var newCurPixel = m_Content.anchoredPosition.y;
            //计算拖动了几个单位
            var newCurIndex = (int)Mathf.Floor(newCurPixel / m_ItemDis);
            // A small overscroll above the top gives -1 and is ignored.
            if (newCurIndex == -1) return;

            var oldIndex = m_DragIndex;
            m_DragIndex = newCurIndex;
            //一直循环移动 直到相等，修改顶部和底部
            while (oldIndex != newCurIndex)
            {
                if (newCurIndex > oldIndex)
                {
                    //计算顶部新坐标
                    var newPos = -((oldIndex + m_MaxShowedItem) * (m_ItemDis)) - m_TopOffset;
                    // Stops at the content's end: from index 13, -(20 * 39.2) - 10 = -794 matches
                    // the height, so the index is held where it was.
                    if (Mathf.Abs(Mathf.Abs(newPos) - m_Content.sizeDelta.y) < 0.1)
                    {
                        m_DragIndex = oldIndex;
                        return;
                    }

                    GameObject go = m_ItemList[0];
                    m_ItemList.RemoveAt(0);
                    go.transform.localPosition = new Vector3(0, newPos);
                    m_ItemList.Insert(m_ItemList.Count, go);
                    oldIndex += 1;
                }
                else
                {
                    //计算底部新坐标
                    var newPos = -((oldIndex - 1) * (m_ItemDis)) - m_TopOffset;
                    // From index 0 the slot above would sit at 29.2, above the content's top, so
                    // nothing moves.
                    if (newPos > 0)
                    {
                        m_DragIndex = oldIndex;
                        return;
                    }

                    var lastIndex = m_ItemList.Count - 1;
                    GameObject go = m_ItemList[lastIndex];
                    m_ItemList.RemoveAt(lastIndex);
                    go.transform.localPosition = new Vector3(0, newPos);
                    m_ItemList.Insert(0, go);
                    oldIndex -= 1;
                }
            }

        });
        m_Content.sizeDelta = new Vector2(m_Content.sizeDelta.x, m_MaxItem * m_ItemDis + m_TopOffset);

        InitItems();

    }

    void InitItems()
    {
        /*先刷出数据节点*/
        for (int x = 0; x < m_MaxShowedItem; x++)
        {
            GameObject go = Instantiate(m_Item, m_Content);
            go.SetActive(true);
            go.name = "item" + x;
            // Row x sits at -(x * 39.2) - 10, so row 0 is at -10 and row 6 at -245.2.
            go.transform.localPosition = new Vector3(0, -(x * m_ItemDis) - m_TopOffset);
            m_ItemList.Add(go);
        }
        m_DragIndex = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
