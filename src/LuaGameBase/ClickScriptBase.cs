/*
 * Abstract base for objects that react to UI drag and click events and to Unity's collider mouse
 * messages. Subclasses implement the drag, mouse and double-click hooks, and this class tells
 * single clicks from double clicks. A first click sets m_IsClick and resets a timer. Update
 * advances that timer while m_IsClick is set, and clears the click state once the wait time is
 * reached. A second click before that calls OnDoubleClick. Subclasses that override Start or
 * Update must call the base versions, or the timer is not set up or never advances.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using LuaInterface;

namespace LuaGameBase
{
    /// <summary>
    /// 手势识别基类
    /// </summary>
    abstract public class ClickScriptBase :
            MonoBehaviour,
            IBeginDragHandler,                      //拖拽开始
            IDragHandler,                           //拖拽
            IEndDragHandler,                        //拖拽结束
             IPointerClickHandler
    {
        /// <summary>
        /// This is the double-click window in seconds. The timer reaching it ends the wait for a
        /// second click.
        /// </summary>
        protected float m_DoubleClickWaitTime = 0.5f;                                                           //双击间隔时间
        protected float m_NowDoubleClickTime = 0.0f;                                                            //当前双击所处的时间

        public bool m_IsClick;                                                                                   //当前是否是单击
        protected bool m_IsDoubleClick;                                                                        //当前是否是双击

#region 抽象方法
        /// <summary>
        /// 开始拖拽时处理
        /// </summary>
        /// <param name="eventData"></param>
        public abstract void OnBeginDrag(PointerEventData eventData);

        /// <summary>
        /// 拖拽中处理
        /// </summary>
        /// <param name="eventData"></param>
        public abstract void OnDrag(PointerEventData eventData);

        /// <summary>
        /// 结束拖拽时处理
        /// </summary>
        /// <param name="eventData"></param>
        public abstract void OnEndDrag(PointerEventData eventData);

        /// <summary>
        /// 鼠标按下时
        /// </summary>
        protected abstract void OnMouseDown();

        /// <summary>
        /// 鼠标拖动时
        /// </summary>
        protected abstract void OnMouseDrag();

        /// <summary>
        /// 鼠标抬起时
        /// </summary>
        protected abstract void OnMouseUp();

        protected abstract void OnDoubleClick(PointerEventData eventData);

#endregion

        protected virtual void Start()
        {
            m_NowDoubleClickTime = 0.0f;
            m_NowDoubleClickTime = m_DoubleClickWaitTime;
        }


        private void DoubleClickTask()
        {
            //执行双击任务 -- 因为双击的时间间隔是固定的 例：0.5s 那么就给一定的 0.5S 来留给玩家操作 以达到双击效果
            if (m_IsClick == true)
            {
                m_NowDoubleClickTime += Time.deltaTime;
                // With clicks at 0s and 0.3s, the second click arrives inside the 0.5s window and
                // counts as a double click. With clicks at 0s and 0.6s, the timer has already
                // cleared m_IsClick, so the 0.6s click starts a new wait.
                if (m_NowDoubleClickTime >= m_DoubleClickWaitTime)
                {
                    m_NowDoubleClickTime = 0.0f;                    //双击时间重置
                    m_IsClick = false;                              //是否单击信号
                    m_IsDoubleClick = false;                        //双击信号
                }
            }
        }

        // 每帧调用
        protected virtual void Update()
        {
            // The timer only advances here, so without this call a later click at any time would
            // count as a double click.
            DoubleClickTask();
        }

        #region 鼠标状态触发函数
        // Unity GUI系统响应的方法
        // 鼠标点击这个物体或者UI时触发
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            //双击事件
            if (m_IsClick == false)
            {
                m_IsClick = true;
                m_NowDoubleClickTime = 0.0f;
            }
            else
            {
                // The state resets after the hook runs, so a third quick click starts a new pair
                // rather than giving another double click.
                OnDoubleClick(eventData);
                m_NowDoubleClickTime = 0.0f;
                m_IsClick = false;
            }
        }

        #endregion
    }
}
