// Stand-in for the Unity engine's UI widgets (UnityEngine.UI): scroll rect, input field, mask and
// the members of image, text and selectable that the UI scripts use; values are kept, nothing drawn.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    public partial class Image
    {
        Sprite overrideField;
        public Sprite overrideSprite { get { return overrideField != null ? overrideField : sprite; } set { overrideField = value; } }
        /// <summary>Sizes the rect to the sprite's own size.</summary>
        public void SetNativeSize() { if (overrideSprite != null) rectTransform.sizeDelta = overrideSprite.rect.size; }
    }

    public partial class Text
    {
        public TextAnchor alignment { get; set; } = TextAnchor.UpperLeft;
    }

    public partial class Selectable
    {
        public Graphic targetGraphic { get; set; }
    }

    public partial class RectMask2D : UIBehaviour
    {
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public partial class InputField : Selectable
    {
        public partial class SubmitEvent : UnityEvent<string> { }
        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
    }

    /// <summary>Its own rect is the viewport; a drag moves the content, and a moved content is reported in LateUpdate.</summary>
    public partial class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public partial class ScrollRectEvent : UnityEvent<Vector2> { }
        Vector2 prevPosition;

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        /// <summary>
        /// Adds the pointer delta straight to the content; Unity's ScrollRect also ignores non-left
        /// buttons and applies elasticity and inertia, which this stub leaves out.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content != null) content.anchoredPosition += new Vector2(horizontal ? eventData.delta.x : 0f, vertical ? eventData.delta.y : 0f);
        }

        protected virtual void LateUpdate()
        {
            if (content == null || content.anchoredPosition == prevPosition) return;
            prevPosition = content.anchoredPosition;
            var view = ((RectTransform)transform).rect;
            var c = content.rect;
            // Content no larger than the view gives 0 here, where Unity gives 1 if the view's min
            // edge lies past the content's.
            onValueChanged.Invoke(new Vector2(c.width > view.width ? (view.xMin - prevPosition.x - c.xMin) / (c.width - view.width) : 0f,
                c.height > view.height ? (view.yMin - prevPosition.y - c.yMin) / (c.height - view.height) : 0f));
        }
    }
}

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
