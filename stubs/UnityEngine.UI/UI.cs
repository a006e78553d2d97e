// Stand-in for the Unity engine (UnityEngine.UI, and Canvas, RectOffset, UnityEngine.Events.UnityEvent):
// plain, only what src/ and the host use; see README. Nothing is drawn; layout is computed where src/ reads it.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		// Set by a CanvasScaler in Unity; here by the scene (host).
		public float scaleFactor = 1.0f;
	}

	// Paddings of a layout group.
	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;

		public RectOffset() { }

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left; this.right = right; this.top = top; this.bottom = bottom;
		}

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> m_lstListeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			m_lstListeners.Add(call);
		}

		public void RemoveAllListeners()
		{
			m_lstListeners.Clear();
		}

		public void Invoke()
		{
			foreach (UnityAction call in m_lstListeners.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		// Colour (with its alpha) the graphic is drawn with; white by default.
		public Color color = Color.white;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;

		// Height of the text's lines (no wrapping kept): lines * fontSize * 1.15 (a font's line height).
		public float preferredHeight
		{
			get
			{
				if (string.IsNullOrEmpty(text))
					return 0.0f;
				int iLines = 1;
				foreach (char c in text)
					if (c == '\n')
						iLines++;
				return iLines * fontSize * 1.15f;
			}
		}
	}

	public class Outline : UIBehaviour
	{
		public Color effectColor = new Color(0.0f, 0.0f, 0.0f, 0.5f);
	}

	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// As Unity: a left click on an active, enabled, interactable button invokes onClick.
		public void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left || !isActiveAndEnabled || !interactable)
				return;
			onClick.Invoke();
		}
	}

	public class Scrollbar : Selectable
	{
		private float m_fValue;
		private float m_fSize = 0.2f;

		public float value
		{
			get { return m_fValue; }
			set { m_fValue = Math.Clamp(value, 0.0f, 1.0f); }
		}

		// Part of the content that is visible: set by the ScrollRect that uses this scrollbar.
		public float size
		{
			get { return m_fSize; }
			set { m_fSize = Math.Clamp(value, 0.0f, 1.0f); }
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		public bool horizontal = true;
		public bool vertical = true;
		public RectTransform content;
		public RectTransform viewport;		// null: the ScrollRect's own rect
		public Scrollbar horizontalScrollbar;
		public Scrollbar verticalScrollbar;

		// As Unity (in LateUpdate): each scrollbar's size is the visible part of the content.
		private void LateUpdate()
		{
			if (content == null)
				return;
			RectTransform rtView = viewport != null ? viewport : (RectTransform)transform;
			Vector2 vView = new Vector2(rtView.rect.width, rtView.rect.height);
			Vector2 vContent = new Vector2(content.rect.width * content.localScale.x, content.rect.height * content.localScale.y);
			if (horizontalScrollbar != null)
				horizontalScrollbar.size = VisiblePart(vView.x, vContent.x);
			if (verticalScrollbar != null)
				verticalScrollbar.size = VisiblePart(vView.y, vContent.y);
		}

		// Content smaller than the view counts as the view's size (as Unity's content bounds).
		private static float VisiblePart(float _fView, float _fContent)
		{
			return _fContent > _fView ? _fView / _fContent : 1.0f;
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class LayoutGroup : UIBehaviour
	{
		public RectOffset padding = new RectOffset();

		protected float m_fPreferredHeight;

		// The children laid out: active RectTransform children.
		protected List<RectTransform> rectChildren
		{
			get
			{
				List<RectTransform> lst = new List<RectTransform>();
				for (int i = 0; i < transform.childCount; i++)
				{
					RectTransform rt = transform.GetChild(i) as RectTransform;
					if (rt != null && rt.gameObject.activeInHierarchy)
						lst.Add(rt);
				}
				return lst;
			}
		}

		public abstract void CalculateLayoutInputHorizontal();
		public abstract void CalculateLayoutInputVertical();

		// Unity's layout system keeps it computed; here it is computed when read.
		public float preferredHeight
		{
			get
			{
				CalculateLayoutInputHorizontal();
				CalculateLayoutInputVertical();
				return m_fPreferredHeight;
			}
		}
	}

	public class GridLayoutGroup : LayoutGroup
	{
		public enum Constraint
		{
			Flexible = 0,
			FixedColumnCount = 1,
			FixedRowCount = 2
		}

		public Vector2 cellSize = new Vector2(100.0f, 100.0f);
		public Vector2 spacing = Vector2.zero;
		public Constraint constraint = Constraint.Flexible;
		public int constraintCount = 2;

		public override void CalculateLayoutInputHorizontal()
		{
			// Only the vertical size is read by src/.
		}

		// As Unity: rows from the children count and the columns that fit (or the constraint).
		public override void CalculateLayoutInputVertical()
		{
			int iCount = rectChildren.Count;
			int iRows;
			if (constraint == Constraint.FixedColumnCount)
			{
				iRows = (int)Math.Ceiling(iCount / (float)constraintCount - 0.001f);
			}
			else if (constraint == Constraint.FixedRowCount)
			{
				iRows = constraintCount;
			}
			else
			{
				float fWidth = ((RectTransform)transform).rect.width;
				int iColumns = Math.Max(1, (int)Math.Floor((fWidth - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
				iRows = (int)Math.Ceiling(iCount / (float)iColumns);
			}
			m_fPreferredHeight = padding.vertical + (cellSize.y + spacing.y) * iRows - spacing.y;
		}
	}
}
