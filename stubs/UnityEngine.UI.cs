// Stand-in for Unity's UI (UnityEngine.UI: Graphic, Image, Text, Selectable, Button) and the drawing
// pieces of UnityEngine the scripts name (Sprite, Material, Renderer, SpriteRenderer,
// ParticleSystem): components that hold their values; nothing is drawn. A Button runs its onClick
// listeners when pressed (onClick.Invoke()).
using UnityEngine.Events;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class Material : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class ParticleSystem : Component
	{
		public void Play() => Debug.Log("[particles] " + gameObject.name + " plays");
	}
}

namespace UnityEngine.UI
{
	public class UIBehaviour : MonoBehaviour { }

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public Material material;
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class Text : MaskableGraphic { }

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { internal Button owner; }

		ButtonClickedEvent onClick_ = new ButtonClickedEvent();

		/// <summary>A copy made by Instantiate gets its own event, holding the original's listeners.</summary>
		public ButtonClickedEvent onClick
		{
			get
			{
				if (onClick_.owner == null) onClick_.owner = this;
				else if (onClick_.owner != this)
				{
					var copy = new ButtonClickedEvent { owner = this };
					copy.listeners.AddRange(onClick_.listeners);
					onClick_ = copy;
				}
				return onClick_;
			}
		}
	}
}
