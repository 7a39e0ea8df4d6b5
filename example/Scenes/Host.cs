using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Start
{
	/// <summary>
	/// The host's part: registers the scene builders, starts the Hangar and runs the commands
	/// (click, tap, drag, wait, show, quit), one frame of 1/30 s after each.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// One step is about 0.033 s. Every command is followed by one.
		/// </summary>
		public const float Frame = 1f / 30;

		/// <summary>
		/// The names must match those passed to SceneManager.LoadScene; each level name builds its
		/// own index.
		/// </summary>
		public static void Register()
		{
			SceneManager.Register("Hangar", Scenes.Hangar);
			SceneManager.Register("Level0", () => Scenes.Level(0));
			SceneManager.Register("Level1", () => Scenes.Level(1));
			SceneManager.Register("Level2", () => Scenes.Level(2));
		}

		/// <summary>Loads the Hangar as the game starts (its objects are made at the end of the first frame and start in the second).</summary>
		public static void Start()
		{
			SceneManager.LoadScene("Hangar");
			Engine.Step(Frame);
			Engine.Step(Frame);
		}

		/// <summary>Runs the commands up to quit or the end of the input (which quits too).</summary>
		public static void Run(TextReader input, TextWriter output)
		{
			string line;
			// ReadLine gives null at the end of the input, which leads to the Quit below.
			while ((line = input.ReadLine()) != null)
			{
				// Returns without a second Quit, because the quit command already called it.
				if (!Execute(line, output))
					return;
			}
			Engine.Quit();
		}

		/// <summary>Runs one command line; false after quit.</summary>
		public static bool Execute(string line, TextWriter output)
		{
			// Blank lines and # comments are neither echoed nor followed by a frame step.
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return true;
			// Echoed first, so any error text comes after its command.
			output.WriteLine("> " + line);
			// A null separator list splits on any whitespace. With empty entries dropped, words[0]
			// always exists, since the line is not blank.
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (words[0])
				{
					case "click":
						if (Need(words, 2, output))
							Click(words[1], words.Length > 2 ? words[2] : null, output);
						break;
					case "tap":
						if (Need(words, 2, output))
							Tap(words[1], output);
						break;
					case "drag":
						if (Need(words, 3, output))
							Drag(words[1], Number(words[2]), words.Length > 3 ? Number(words[3]) : 0, output);
						break;
					case "wait":
						if (Need(words, 2, output))
							Engine.Run(Number(words[1]));
						break;
					case "show":
						Show(words.Length > 1 ? words[1] : null, output);
						break;
					case "quit":
						Engine.Quit();
						return false;
					default:
						output.WriteLine("unknown command '" + words[0] + "' (click, tap, drag, wait, show, quit)");
						break;
				}
			}
			catch (Exception e)
			{
				// A failing command is reported, and the frame below still runs.
				output.WriteLine("error: " + e);
			}
			// Kept separate, so an error in the frame is printed instead of ending Run.
			try
			{
				Engine.Step(Frame);
			}
			catch (Exception e)
			{
				output.WriteLine("error: " + e);
			}
			return true;
		}

		/// <summary>
		/// The count includes the command word: "drag X" has 2 words and fails the 3 that drag
		/// needs.
		/// </summary>
		static bool Need(string[] words, int count, TextWriter output)
		{
			if (words.Length >= count)
				return true;
			output.WriteLine("usage: click NAME [AT] | tap NAME | drag NAME DX [DY] | wait SECONDS | show [NAME] | quit");
			return false;
		}

		static float Number(string text)
		{
			// Invariant culture, so "0.5" always parses. Bad text throws, and Execute reports it.
			return float.Parse(text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Buttons are invoked and toggles flipped directly, with no pointer event. Other objects
		/// need an IPointerClickHandler, clicked at their own screen point or at that of the AT
		/// object.
		/// </summary>
		static void Click(string name, string at, TextWriter output)
		{
			GameObject go = Find(name, output);
			if (go == null)
				return;
			var button = go.GetComponent<Button>();
			var toggle = go.GetComponent<Toggle>();
			if (button != null || toggle != null)
			{
				Selectable control = button != null ? (Selectable)button : toggle;
				// A control that is not interactable is reported and left alone.
				if (!control.interactable)
					output.WriteLine(name + " is not interactable");
				else if (button != null)
					button.onClick.Invoke();
				else
					toggle.isOn = !toggle.isOn;
				return;
			}
			var handler = go.GetComponent<IPointerClickHandler>();
			if (handler == null)
			{
				output.WriteLine(name + " has nothing to click");
				return;
			}
			// If the AT object is not found, Find reports it and nothing is clicked.
			GameObject target = at == null ? go : Find(at, output);
			if (target != null)
				handler.OnPointerClick(new PointerEventData { position = ScreenPoint(target) });
		}

		/// <summary>
		/// Presses Input at the point where the main camera shows the object, so a camera is
		/// required.
		/// </summary>
		static void Tap(string name, TextWriter output)
		{
			GameObject go = Find(name, output);
			if (go == null)
				return;
			if (Camera.main == null)
			{
				output.WriteLine("no camera");
				return;
			}
			Input.Press(Camera.main.WorldToScreenPoint(go.transform.position));
		}

		/// <summary>
		/// Sends one begin, one move with the whole delta and one end to every handler of each
		/// kind. For example, "drag Strip -300" moves from the start to start + (-300, 0) in a
		/// single step.
		/// </summary>
		static void Drag(string name, float dx, float dy, TextWriter output)
		{
			GameObject go = Find(name, output);
			if (go == null)
				return;
			var begin = go.GetComponents<IBeginDragHandler>();
			var drag = go.GetComponents<IDragHandler>();
			var end = go.GetComponents<IEndDragHandler>();
			if (begin.Length + drag.Length + end.Length == 0)
			{
				output.WriteLine(name + " has nothing to drag");
				return;
			}
			Vector2 start = ScreenPoint(go);
			var delta = new Vector2(dx, dy);
			foreach (IBeginDragHandler handler in begin)
				handler.OnBeginDrag(new PointerEventData { position = start });
			foreach (IDragHandler handler in drag)
				handler.OnDrag(new PointerEventData { position = start + delta, delta = delta });
			foreach (IEndDragHandler handler in end)
				handler.OnEndDrag(new PointerEventData { position = start + delta, delta = delta });
		}

		/// <summary>A UI object's screen point is its position; a world object's is where the camera shows it.</summary>
		static Vector2 ScreenPoint(GameObject go)
		{
			// A UI object's position is taken as a screen point already. Without a camera, a world
			// position is used as it is.
			Vector3 point = go.transform is RectTransform || Camera.main == null
				? go.transform.position
				: Camera.main.WorldToScreenPoint(go.transform.position);
			return new Vector2(point.x, point.y);
		}

		/// <summary>The live root objects, in creation order.</summary>
		static List<Transform> Roots()
		{
			var roots = new List<Transform>();
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (t.parent == null)
					roots.Add(t);
			return roots;
		}

		/// <summary>
		/// The first active object of that name, breadth-first from the roots; "Parent/Child" finds
		/// Child under the first Parent that has it.
		/// </summary>
		public static GameObject Find(string name, TextWriter output = null)
		{
			// Split into at most two parts, so "A/B/C" looks up "B/C" under A with Transform.Find.
			string[] parts = name.Split(new[] { '/' }, 2);
			var queue = new Queue<Transform>(Roots());
			while (queue.Count > 0)
			{
				Transform t = queue.Dequeue();
				// An inactive object is skipped together with its whole subtree.
				if (!t.gameObject.activeInHierarchy)
					continue;
				if (t.name == parts[0])
				{
					// If this Parent lacks the child, the search goes on to the next object of
					// that name.
					Transform found = parts.Length == 1 ? t : t.Find(parts[1]);
					if (found != null && found.gameObject.activeInHierarchy)
						return found.gameObject;
				}
				for (int i = 0; i < t.childCount; i++)
					queue.Enqueue(t.GetChild(i));
			}
			if (output != null)
				output.WriteLine("no active object '" + name + "'");
			return null;
		}

		static void Show(string name, TextWriter output)
		{
			// With no name given, the whole scene is printed root by root.
			if (name == null)
			{
				foreach (Transform root in Roots())
					Show(root, 0, output);
				return;
			}
			GameObject go = Find(name, output);
			if (go != null)
				Show(go.transform, 0, output);
		}

		static void Show(Transform t, int depth, TextWriter output)
		{
			if (!t.gameObject.activeInHierarchy)
				return;
			var line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
			var text = t.GetComponent<Text>();
			if (text != null)
				line.Append(" \"").Append(text.text).Append('"');
			var image = t.GetComponent<Image>();
			if (image != null && image.sprite != null)
				line.Append(" [").Append(image.sprite.name).Append(']');
			// Fill is printed only when below 1, with two decimals.
			if (image != null && image.fillAmount < 1)
				line.Append(" fill ").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
			var spriteRenderer = t.GetComponent<SpriteRenderer>();
			if (spriteRenderer != null && spriteRenderer.sprite != null)
				line.Append(" [").Append(spriteRenderer.sprite.name).Append(']');
			var meshRenderer = t.GetComponent<MeshRenderer>();
			if (meshRenderer != null && meshRenderer.sharedMaterial != null && meshRenderer.sharedMaterial.mainTexture != null)
				line.Append(" [").Append(meshRenderer.sharedMaterial.mainTexture.name).Append(']');
			var animator = t.GetComponent<Animator>();
			if (animator != null && animator.CurrentStateName != null)
				line.Append(" {").Append(animator.CurrentStateName).Append('}');
			foreach (AudioSource source in t.gameObject.GetComponents<AudioSource>())
				if (source.isPlaying && source.clip != null)
					line.Append(" (plays ").Append(source.clip.name).Append(')');
			var selectable = t.GetComponent<Selectable>();
			if (selectable != null && !selectable.interactable)
				line.Append(" (not interactable)");
			output.WriteLine(line);
			for (int i = 0; i < t.childCount; i++)
				Show(t.GetChild(i), depth + 1, output);
		}
	}
}
