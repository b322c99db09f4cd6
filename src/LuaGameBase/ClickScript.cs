/*
 * Calls every registered Lua function with this GameObject when Unity reports a mouse press on it.
 * The other drag, mouse and double-click hooks are left empty. The base class still handles the
 * single and double click timing through OnPointerClick.
 */
using System.Collections.Generic;
using LuaInterface;

namespace LuaGameBase
{
    public class ClickScript : ClickScriptBase
    {
        private List<LuaFunction> m_OnMouseDownFunc = new List<LuaFunction>();

        public void AddOnMouseDownListener(LuaFunction callback)
        {
            // Duplicates are kept, so a function added twice is called twice on each press, in the
            // order it was added.
            m_OnMouseDownFunc.Add(callback);
        }

        void TriggerFunc(List<LuaFunction> funcList)
        {
            if (funcList != null)
            {
                foreach (var item in funcList)
                {
                    item.Call<UnityEngine.GameObject>(gameObject);
                }
            }
        }

        protected override void OnMouseDown()
        {
            TriggerFunc(m_OnMouseDownFunc);
        }

        protected override void OnMouseDrag()
        {

        }
        protected override void OnMouseUp()
        {

        }

        public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
        }
        public override void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
        }

        public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
        {
        }

        public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Calling the base keeps its click and double-click window tracking working for this
            // class.
            base.OnPointerClick(eventData);
        }

        protected override void OnDoubleClick(UnityEngine.EventSystems.PointerEventData eventData)
        {

        }

        void OnEnable()
        {

        }


    }
}
