// Stand-in for Unity's UnityEngine.UI graphics: Graphic, MaskableGraphic, Text, Image, Shadow, Outline,
// CanvasScaler (engine stand-in, see README). They keep their values; nothing is drawn.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public Canvas canvas
        {
            get { return Canvas.FindCanvas(transform); }
        }

        public virtual void SetNativeSize()
        {
        }

        // False when a raycast filter on this object or a parent rejects the point
        // (a CanvasGroup that does not block raycasts, an ICanvasRaycastFilter saying no).
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
            {
                return false;
            }
            bool ignoreParentGroups = false;
            // The climb always goes to the root; Unity stops after the first object holding a
            // Canvas with overrideSorting, so filters above such a canvas are ignored there.
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (Component component in t.GetComponents<Component>())
                {
                    ICanvasRaycastFilter filter = component as ICanvasRaycastFilter;
                    Behaviour behaviour = component as Behaviour;
                    if (filter == null || (behaviour != null && !behaviour.enabled))
                    {
                        continue;
                    }
                    CanvasGroup group = component as CanvasGroup;
                    if (group != null)
                    {
                        if (ignoreParentGroups)
                        {
                            continue;
                        }
                        ignoreParentGroups = group.ignoreParentGroups;
                    }
                    if (!filter.IsRaycastLocationValid(sp, eventCamera))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = String.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? String.Empty; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        // Sizes the rectangle to the sprite's pixel size.
        public override void SetNativeSize()
        {
            if (m_Sprite == null || rectTransform == null)
            {
                return;
            }
            // This uses the sprite's raw pixel size. Unity divides it by the sprite's pixels per
            // unit over the canvas' reference pixels per unit, so the two agree only when those
            // are equal.
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width, m_Sprite.rect.height);
        }
    }

    public class Shadow : UIBehaviour
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

        public Color effectColor
        {
            get { return m_EffectColor; }
            set { m_EffectColor = value; }
        }
    }

    public class Outline : Shadow
    {
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] private float m_DynamicPixelsPerUnit = 1f;
        [SerializeField] private float m_ReferencePixelsPerUnit = 100f;

        public float dynamicPixelsPerUnit
        {
            get { return m_DynamicPixelsPerUnit; }
            set { m_DynamicPixelsPerUnit = value; }
        }

        public float referencePixelsPerUnit
        {
            get { return m_ReferencePixelsPerUnit; }
            set { m_ReferencePixelsPerUnit = value; }
        }
    }
}
