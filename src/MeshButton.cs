/*
 * Lets a UI image accept raycast hits only inside a polygon. When a mask with vertices is set, the
 * hit point and the mask's vertices are brought into this object's local space and tested with
 * ImageUtil.Contains; otherwise every hit passes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("UI/Custom/Mesh Button")]
[RequireComponent(typeof(Image))]
public class MeshButton : UIBehaviour, ICanvasRaycastFilter
{
    public MeshMask mask;

    private Image _image;
    public Image image
    {
        get
        {
            // The required Image is looked up once and cached for later calls.
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }
            return _image;
        }
    }

    public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        // With no sprite shown, every hit counts as valid.
        if (image.overrideSprite == null)
        {
            return true;
        }
        bool inside = true;
        if (mask != null && mask.vertices != null)
        {
            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.image.rectTransform, screenPoint,
                eventCamera, out localPos);
            // Each vertex goes from the mask's local space through world space into this
            // transform's space, and z is dropped so both sides of the test are 2D.
            List<Vector2> vertices = mask.vertices.Select(x =>
            {
                Vector3 v = this.transform.InverseTransformPoint(mask.transform.TransformPoint(x));
                return new Vector2(v.x, v.y);
            }).ToList();
            inside = ImageUtil.Contains(localPos, vertices);
        }
        return inside;
    }
}
