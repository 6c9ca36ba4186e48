// Stand-in for Unity's UI (UnityEngine.UI): graphics that rebuild their geometry into the CanvasRenderer when enabled
// or recoloured, texts, images, buttons, sliders and the layout parts the game sets. A host turns taps into clicks.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(Mesh mesh);
    }

    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField]
        Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                m_Color = value;
                if (isActiveAndEnabled)
                    UpdateGeometry();
            }
        }

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>(); }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        protected virtual void OnEnable()
        {
            UpdateGeometry();
        }

        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            return isActiveAndEnabled;
        }

        /// <summary>
        /// A quad over the rect in the graphic's colour.
        /// </summary>
        protected virtual void UpdateGeometry()
        {
            // No IMeshModifier on the object is applied to this quad, while Unity passes the
            // generated mesh through each enabled modifier.
            if (rectTransform == null)
                return;
            Rect r = rectTransform.rect;
            var quad = new UIVertex[4];
            Vector2[] corners = { new Vector2(r.xMin, r.yMin), new Vector2(r.xMin, r.yMax), new Vector2(r.xMax, r.yMax), new Vector2(r.xMax, r.yMin) };
            for (int i = 0; i < 4; i++)
                quad[i] = new UIVertex { position = corners[i], color = m_Color, uv0 = new Vector2(i < 2 ? 0 : 1, i == 1 || i == 2 ? 1 : 0) };
            canvasRenderer.SetVertices(quad, 4);
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            // Setting a sprite here does not rebuild the geometry; Unity's Image marks the graphic
            // dirty so that it is drawn again.
            set { m_Sprite = value; }
        }

        public void SetNativeSize()
        {
            if (m_Sprite != null)
                rectTransform.sizeDelta = m_Sprite.rect.size;
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField]
        string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            // A null is stored as it is here; Unity's Text setter turns null into an empty string
            // and marks the vertices dirty.
            set { m_Text = value; }
        }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField]
        bool m_Interactable = true;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField]
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField]
        float m_MinValue;
        [SerializeField]
        float m_MaxValue = 1;
        [SerializeField]
        float m_Value;
        [SerializeField]
        SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public virtual float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        /// <summary>
        /// Clamped to the range; a change raises onValueChanged.
        /// </summary>
        void Set(float input)
        {
            float clamped = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (clamped == m_Value)
                return;
            m_Value = clamped;
            m_OnValueChanged.Invoke(clamped);
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        [SerializeField]
        float m_HorizontalNormalizedPosition;

        public float horizontalNormalizedPosition
        {
            get { return m_HorizontalNormalizedPosition; }
            set { m_HorizontalNormalizedPosition = Mathf.Clamp01(value); }
        }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        [SerializeField]
        Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField]
        int m_ConstraintCount = 2;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public int constraintCount
        {
            get { return m_ConstraintCount; }
            set { m_ConstraintCount = value; }
        }
    }

    /// <summary>
    /// Empty here; Unity's Outline is a mesh effect that adds offset copies of the graphic's
    /// vertices in an effect colour.
    /// </summary>
    public class Outline : MonoBehaviour
    {
    }
}
