/*
 * A single list row. SetContent stores a log with its index and shows the index plus the message
 * up to its first carriage return. ShowDetail passes the same pair to the manager's detail view.
 */
using UnityEngine;
using UnityEngine.UI;

public class RuntimeLogItem : MonoBehaviour
{
    private int index; //当前索引
    private Log content; //当前内容

    public Text text;
    public RuntimeLog manager;

    public void SetContent(int index, Log content)
    {
        this.index = index;
        this.content = content;
        ShowContent();
    }


    void ShowContent()
    {
        if (text != null)
        {
            string msg = content.message;
            int begin = msg.IndexOf("\r");
            // A carriage return at position 0 leaves the message whole.
            if (begin > 0)
            {
                msg = msg.Substring(0, begin);
            }

            text.text = string.Format("[{0:D}] ", index) + msg;
        }
    }

    public void ShowDetail()
    {
        if (manager != null)
        {
            manager.ShowItemDetail(index, content);
        }
    }
}
