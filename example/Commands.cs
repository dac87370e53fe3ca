// The host's commands, one a line (# starts a comment): wait SECONDS, tap NAME [N], drag NAME DX DY,
// type TEXT, key back, pause, resume, send NAME METHOD, screen W H, show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;

namespace Host
{
	public static class Commands
	{
		static Dictionary<FieldInfo, object> firstValues;

		/// <summary>
		/// A fresh launch, as a new process would be: the scripts' static fields back to the values
		/// they had at the first launch, every scene registered, the first one loaded and its first
		/// frame run.
		/// </summary>
		public static void Launch(string scene)
		{
			Scenes.Register();
			Engine.Reset();
			if (firstValues == null)
			{
				firstValues = new Dictionary<FieldInfo, object>();
				foreach (Type type in typeof(BGM).Assembly.GetTypes())
					if (!type.IsGenericTypeDefinition)
					{
						RuntimeHelpers.RunClassConstructor(type.TypeHandle);
						foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
							if (!f.IsLiteral && !f.IsInitOnly)
								firstValues[f] = f.GetValue(null);
					}
			}
			foreach (KeyValuePair<FieldInfo, object> first in firstValues)
				first.Key.SetValue(null, first.Value);
			Application.LoadLevel(scene);
			Engine.Frame();
		}

		public static void Execute(string line)
		{
			int hash = line.IndexOf('#');
			string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return;
			switch (words[0])
			{
				case "wait": Engine.Run(Number(words[1])); break;
				case "tap": Tap(words[1], words.Length > 2 ? int.Parse(words[2]) : 1); break;
				case "drag": Drag(words[1], Number(words[2]), Number(words[3])); break;
				case "type": Type(words.Length > 1 ? line.Trim().Substring(5) : ""); break;
				case "key": Input.backUp = words[1] == "back"; Frames(1); break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); break;
				case "send": GameObject.Find(words[1]).SendMessage(words[2]); break;
				case "screen": Screen.width = int.Parse(words[1]); Screen.height = int.Parse(words[2]); break;
				case "show": Engine.Out.Write(Show()); break;
				default: Engine.Out.WriteLine("unknown command: " + line); break;
			}
		}

		static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

		static void Frames(int count)
		{
			for (int i = 0; i < count && !Engine.quit; i++)
				Engine.Frame();
		}

		/// <summary>The n-th active object of that name, in creation order.</summary>
		public static GameObject Find(string name, int n)
		{
			foreach (GameObject go in Engine.Objects())
				if (go.name == name && go.activeInHierarchy && --n == 0)
					return go;
			return null;
		}

		/// <summary>Where the object is on screen: its collider's centre, else its position.</summary>
		public static Vector3 ScreenPoint(GameObject go)
		{
			Vector3 world = go.collider != null ? go.collider.bounds.center : go.transform.position;
			return GameObject.Find("Main Camera").camera.WorldToScreenPoint(world);
		}

		/// <summary>Press, release one frame later, then one more frame.</summary>
		public static void Tap(string name, int n)
		{
			GameObject go = Find(name, n);
			if (go == null)
				Engine.Out.WriteLine("no active " + name);
			else
				Tap(go);
		}

		public static void Tap(GameObject go)
		{
			Input.mousePosition = ScreenPoint(go);
			Input.mouseDown = true;
			Frames(1);
			Input.mouseUp = true;
			Frames(2);
		}

		/// <summary>Press on the object, move by dx, dy pixels over ten frames, releasing on the last.</summary>
		public static void Drag(string name, float dx, float dy)
		{
			GameObject go = Find(name, 1);
			if (go == null)
			{
				Engine.Out.WriteLine("no active " + name);
				return;
			}
			Input.mousePosition = ScreenPoint(go);
			Input.mouseDown = true;
			Frames(1);
			for (int i = 0; i < 10; i++)
			{
				Input.mousePosition += new Vector3(dx / 10, dy / 10, 0);
				Input.mouseUp = i == 9;
				Frames(1);
			}
			Frames(1);
		}

		/// <summary>The open keyboard gets the text, then closes, as when Done is pressed.</summary>
		public static void Type(string text)
		{
			iPhoneKeyboard keyboard = iPhoneKeyboard.current;
			if (keyboard == null || !keyboard.active)
			{
				Engine.Out.WriteLine("no keyboard open");
				return;
			}
			keyboard.text = text;
			Frames(1);
			keyboard.active = false;
			Frames(2);
		}

		/// <summary>The active objects as an indented tree, then the GUI labels of the last frame.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in Engine.Roots())
				Show(sb, go, "");
			foreach (string label in Engine.labels)
				sb.AppendLine("label: " + label.Replace("\n", " | "));
			return sb.ToString();
		}

		static void Show(StringBuilder sb, GameObject go, string indent)
		{
			if (!go.activeSelf)
				return;
			sb.Append(indent).Append(go.name);
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
			if (text != null)
				sb.Append(" \"").Append(text.shown.Replace("\n", " | ")).Append('"');
			tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
			if (sprite != null)
				sb.Append(" sprite ").Append(sprite.CurrentSpriteName);
			Renderer renderer = go.renderer;
			if (renderer != null && renderer.material.mainTexture != null)
				sb.Append(" texture ").Append(renderer.material.mainTexture.name);
			if (renderer != null && !renderer.enabled)
				sb.Append(" hidden");
			float alpha = sprite != null ? sprite.color.a : text != null ? text.color.a : renderer != null ? renderer.material.color.a : 1;
			if (alpha < 1)
				sb.Append(" alpha ").Append(alpha.ToString("0.00", CultureInfo.InvariantCulture));
			AudioSource audio = go.audio;
			if (audio != null && audio.isPlaying)
				sb.Append(" plays ").Append(audio.clip.name).Append(" volume ").Append(audio.volume.ToString("0.00", CultureInfo.InvariantCulture));
			sb.Append(' ').Append(go.transform.position);
			Vector3 angles = go.transform.rotation.eulerAngles;
			if (angles.ToString() != Vector3.zero.ToString())
				sb.Append(" rotation ").Append(angles);
			sb.AppendLine();
			foreach (Transform child in go.transform)
				Show(sb, child.gameObject, indent + "  ");
		}
	}
}
