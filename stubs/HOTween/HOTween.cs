// Stand-in for HOTween: tweens of Vector3 properties (a "rotation" given as a Vector3 of Euler
// angles) that really run frame by frame, updated by a hidden object of its own that survives
// level loads.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseOutBounce }

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		/// <summary>
		/// Tweens default to linear easing in this stub, whereas HOTween's own default ease is
		/// EaseOutQuad.
		/// </summary>
		internal EaseType ease = EaseType.Linear;

		public TweenParms Prop(string propertyName, object endValue)
		{
			props.Add(new KeyValuePair<string, object>(propertyName, endValue));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}
	}

	public class Tweener
	{
		readonly object target;
		readonly float duration;
		readonly EaseType ease;
		readonly List<PropertyInfo> properties = new List<PropertyInfo>();
		readonly List<Vector3> from = new List<Vector3>(), to = new List<Vector3>();
		float elapsed;
		public bool isComplete { get; private set; }

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			ease = parms.ease;
			foreach (KeyValuePair<string, object> p in parms.props)
			{
				// Only properties are looked up here, and only Vector3 or Quaternion ones are
				// handled, whereas HOTween also tweens fields and many more value types.
				PropertyInfo property = target.GetType().GetProperty(p.Key);
				object start = property.GetValue(target);
				properties.Add(property);
				from.Add(start is Quaternion ? ((Quaternion)start).eulerAngles : (Vector3)start);
				to.Add((Vector3)p.Value);
			}
		}

		public IEnumerator WaitForCompletion()
		{
			while (!isComplete)
				yield return null;
		}

		/// <summary>Moves the tween on; false once it is over or its target is gone.</summary>
		internal bool Update(float deltaTime)
		{
			Object unityTarget = target as Object;
			if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
				return false;
			elapsed += deltaTime;
			float t = duration <= 0 || elapsed >= duration ? 1 : elapsed / duration;
			float eased = ease == EaseType.EaseOutBounce ? Bounce(t) : t;
			for (int i = 0; i < properties.Count; i++)
			{
				Vector3 v = Vector3.Lerp(from[i], to[i], eased);
				properties[i].SetValue(target, properties[i].PropertyType == typeof(Quaternion) ? (object)Quaternion.Euler(v) : v);
			}
			isComplete = t >= 1;
			return !isComplete;
		}

		/// <summary>Reaches 1 in four falling arcs, each lower than the one before.</summary>
		static float Bounce(float t)
		{
			// A plain curve of parabolic arcs, not the Penner bounce equation that HOTween uses.
			float[] ends = { 0.4f, 0.7f, 0.9f, 1f };
			float[] heights = { 0f, 0.2f, 0.06f, 0.02f };
			float start = 0;
			for (int i = 0; i < ends.Length; i++)
			{
				if (t <= ends[i])
				{
					float u = (t - start) / (ends[i] - start);
					return i == 0 ? u * u : 1 - heights[i] * 4 * u * (1 - u);
				}
				start = ends[i];
			}
			return 1;
		}
	}

	/// <summary>
	/// Sequence is empty here and has none of HOTween's methods for chaining tweens.
	/// </summary>
	public class Sequence
	{
	}

	public static class HOTween
	{
		static readonly List<Tweener> running = new List<Tweener>();
		static GameObject updater;

		public static Tweener To(object target, float duration, string propertyName, object endValue)
		{
			return To(target, duration, new TweenParms().Prop(propertyName, endValue));
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			if (updater == null)
			{
				running.Clear();
				updater = new GameObject("HOTween");
				Object.DontDestroyOnLoad(updater);
				updater.AddComponent<TweenUpdater>();
			}
			Tweener tweener = new Tweener(target, duration, parms);
			running.Add(tweener);
			return tweener;
		}

		internal static void Step()
		{
			foreach (Tweener t in running.ToArray())
				if (!t.Update(Time.deltaTime))
					running.Remove(t);
		}
	}

	class TweenUpdater : MonoBehaviour
	{
		void Update() { HOTween.Step(); }
	}
}
