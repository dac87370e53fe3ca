// Stand-in for the Unity engine's built-in components and assets: Transform, Camera, Collider,
// BoxCollider, Renderer, Material, Texture2D, TextAsset, AudioClip, AudioSource, Animation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		/// <summary>Reparenting keeps the local values.</summary>
		public Transform parent { get { return parentTransform; } set { SetParent(value); Engine.Refresh(); } }

		internal void SetParent(Transform value)
		{
			if (parentTransform != null)
				parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null)
				value.children.Add(this);
		}

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		/// <summary>Turns the object by angle degrees about its own axis.</summary>
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		/// <summary>This transform and all below it, depth first.</summary>
		internal IEnumerable<Transform> Descendants()
		{
			yield return this;
			foreach (Transform c in children.ToArray())
				foreach (Transform d in c.Descendants())
					yield return d;
		}
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 1f;

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>Tests this collider alone; false when it is disabled or its object inactive.</summary>
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			if (!enabled || destroyed || !gameObject.activeInHierarchy)
				return false;
			Bounds b = bounds;
			Vector3 e = b.extents;
			float distance = b.center.z - e.z - ray.origin.z;
			if (System.Math.Abs(ray.origin.x - b.center.x) > e.x || System.Math.Abs(ray.origin.y - b.center.y) > e.y || distance > maxDistance || b.center.z + e.z < ray.origin.z)
				return false;
			return true;
		}
	}

	/// <summary>
	/// An axis-aligned box at its transform, sized by its scale; on a text mesh, its width is the
	/// characters shown times one fixed advance, times the scale.
	/// </summary>
	public class BoxCollider : Collider
	{
		const float TextAdvance = 0.25f;

		public override Bounds bounds
		{
			get
			{
				Vector3 size = transform.lossyScale;
				tk2dTextMesh text = gameObject.GetComponent<tk2dTextMesh>();
				if (text != null)
					size.x *= text.shown.Length * TextAdvance;
				return new Bounds(transform.position, size);
			}
		}
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1, 1);
		public Texture2D mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		internal override Component CloneFor(GameObject go)
		{
			Renderer r = (Renderer)base.CloneFor(go);
			r.material = new Material { color = material.color, mainTexture = material.mainTexture };
			return r;
		}
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class AudioClip : Object
	{
		/// <summary>In seconds.</summary>
		public float length;
	}

	/// <summary>Plays its clip to the clip's end in game time, or, when looping, until stopped.</summary>
	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing;
		float endTime;

		public bool isPlaying { get { return playing && (loop || Time.time < endTime); } }

		public void Play()
		{
			playing = clip != null;
			if (playing)
				endTime = Time.time + clip.length;
		}

		public void Stop() { playing = false; }
	}

	/// <summary>Plays named clips of a given length in game time; the host gives the clips.</summary>
	public class Animation : Component
	{
		public Dictionary<string, float> clips = new Dictionary<string, float>();
		internal string playing;
		internal float endTime;

		public bool isPlaying { get { return playing != null && Time.time < endTime; } }

		public void Play(string clip)
		{
			playing = clip;
			endTime = Time.time + clips[clip];
		}

		public void Blend(string clip) { Play(clip); }
	}
}
