/*
 * Keeps only a window of list items active as the content scrolls. Lua passes the items through
 * SetChildItem, which also sizes the content rect to fit them. Each scroll change turns the
 * content's y offset into a first-visible index and activates seven items from there.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;

public class ScrollReuse : MonoBehaviour
{
    ScrollRect m_Scroll;
    public RectTransform m_Rect;
    public float m_ItemPosY = 134.7f;
    private List<GameObject> m_Items = new List<GameObject>();
    private int m_index = 0;
    void Start()
    {
        m_Scroll = GetComponent<ScrollRect>();
        m_Scroll.onValueChanged.AddListener((v) =>
        {
            // Example: a y of 300 with an item height of 134.7 gives floor(2.23) = 2, so items 2
            // to 8 are active, item 0 is hidden and item 1 is left as it was.
            var index = Mathf.Abs(Mathf.FloorToInt(m_Rect.localPosition.y / m_ItemPosY));
            for (int i = 0; i < index - 1; i++)
            {
                if (i >= m_Items.Count) break;
                m_Items[i].SetActive(false);
            }
            for (int i = index + 7; i < m_Items.Count; i++)
            {
                m_Items[i].SetActive(false);
            }
            for (int i = index; i < index + 7; i++)
            {
                if (i >= m_Items.Count) break;
                m_Items[i].SetActive(true);
            }
        });
    }

    public void SetChildItem(LuaTable tbl)
    {

        var objs = tbl.ToArray();
        var size = m_Rect.sizeDelta;
        // The content height is the item height times the count, plus 16. Ten items give 1363.
        m_Rect.sizeDelta = new Vector2(size.x, m_ItemPosY * objs.Length + 16);
        foreach (var item in objs)
        {
            // Each entry must be a GameObject, or the cast throws.
            m_Items.Add((GameObject)item);
        }
    }

    public void ClearChildItem()
    {
        // This empties only the tracking list; the GameObjects and the content size stay as they
        // are.
        m_Items.Clear();
    }
}
