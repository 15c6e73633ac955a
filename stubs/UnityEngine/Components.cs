// A stand-in for Unity's engine (UnityEngine), not Unity: physics, rendering, audio and GUI as the
// game's scripts touch them. Nothing is drawn or played; the GUI records what it was asked to draw.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		internal virtual bool Raycast(Vector3 origin, Vector3 direction, out float distance) { distance = 0; return false; }
		internal virtual (Vector3 min, Vector3 max) Bounds() => (transform.position, transform.position);

		internal bool Overlaps(Collider other)
		{
			var (aMin, aMax) = Bounds();
			var (bMin, bMax) = other.Bounds();
			return aMin.x <= bMax.x && bMin.x <= aMax.x && aMin.y <= bMax.y && bMin.y <= aMax.y && aMin.z <= bMax.z && bMin.z <= aMax.z;
		}
	}

	// A box in its object's space: it turns with the object.
	public class BoxCollider : Collider
	{
		/// <summary>
		/// The box is placed by the object's position and rotation only. Scale is never applied
		/// here, unlike Unity, where a BoxCollider grows with its transform's scale.
		/// </summary>
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Raycast(Vector3 origin, Vector3 direction, out float distance)
		{
			Quaternion inverse = Quaternion.Inverse(transform.rotation);
			Vector3 o = inverse * (origin - transform.position) - center;
			Vector3 d = inverse * direction;
			float[] po = { o.x, o.y, o.z }, pd = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(pd[i]) < 1e-8f)
				{
					if (Math.Abs(po[i]) > half[i]) return false;
					continue;
				}
				float t1 = (-half[i] - po[i]) / pd[i], t2 = (half[i] - po[i]) / pd[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && near > 0;
		}

		internal override (Vector3 min, Vector3 max) Bounds()
		{
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = center + new Vector3((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y, (i & 4) == 0 ? -size.z : size.z) * 0.5f;
				Vector3 p = transform.rotation * corner + transform.position;
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			return (min, max);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform => collider?.transform;
	}

	public static class Physics
	{
		// The nearest non-trigger collider on a layer in the mask; a ray that starts inside a collider does not hit it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			// Triggers are always skipped here, whereas Unity's raycasts hit trigger colliders by
			// default unless the project settings turn that off.
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			Vector3 dir = direction.normalized;
			foreach (Collider c in Host.objects.Where(g => g.active && ((layerMask >> g.layer) & 1) != 0).SelectMany(g => g.components.OfType<Collider>()))
			{
				if (!Object.Alive(c) || !c.enabled || c.isTrigger) continue;
				if (c.Raycast(origin, dir, out float hit) && hit <= distance && hit < hitInfo.distance)
				{
					hitInfo = new RaycastHit { point = origin + dir * hit, distance = hit, collider = c };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		public Material material { get => shared ??= new Material(); set => shared = value; }
	}

	public class MeshRenderer : Renderer { }

	public class Material
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source)
		{
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
		public void SetColor(string property, Color value) => colors[property] = value;
		public Texture GetTexture(string property) => textures.TryGetValue(property, out Texture t) ? t : null;
		public void SetTexture(string property, Texture value) => textures[property] = value;
		public void SetTextureOffset(string property, Vector2 value) => offsets[property] = value;
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }
	public class AudioClip : Object { }

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>
		/// An unknown clip name creates and returns a new state in this stub, unlike Unity, which
		/// returns null.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public int fontSize;
	}

	public class MeshFilter : Component
	{
		Mesh current;
		public Mesh mesh { get => current ??= new Mesh(); set => current = value; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];

		// Each part's vertices are moved by its matrix and joined into this mesh.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes)
		{
			vertices = combine.SelectMany(c => c.mesh.vertices.Select(v => c.transform.MultiplyPoint(v))).ToArray();
		}

		/// <summary>
		/// Does nothing in this stub, whereas Unity reorders the mesh's data for rendering.
		/// </summary>
		public void Optimize() { }
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	public enum EventType { Repaint }

	// The host calls OnGUI once per frame, as the repaint.
	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	// Nothing is drawn: each call is recorded as a line for the host to show.
	public static class GUI
	{
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => DrawTexture(position, image, scaleMode, true, 0);
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) => DrawTexture(position, image, scaleMode, alphaBlend, 0);
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Host.drawing.Add("texture " + (image == null ? "(none)" : image.name) + " " + position);
		}

		public static void Label(Rect position, GUIContent content, GUIStyle style) => Host.drawing.Add("label \"" + content.text + "\" " + position);

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Host.drawing.Add("button " + position + " " + (style.normal.background == null ? "(no style)" : style.normal.background.name));
			return Host.TakeClick(position);
		}
	}
}
