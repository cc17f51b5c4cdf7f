// The example host: starts on "splash", reads the player's commands from standard input, runs 60 steps a second and prints the trace.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// One step is 1/60 s; a tap holds the button for three steps (0.05 s) before a one-step
	/// release.
	/// </summary>
	const float StepTime = 1f / 60f;
	const int TapSteps = 3;

	static Vector2 mouse;
	static bool button;
	static bool quit;

	public static void Main()
	{
		Scenes.Start();
		Host.TraceOn = true;
		Host.LoadScene("splash");
		string line;
		// The loop ends on the quit command, when the application asks to quit, or at the end of
		// input.
		while (!quit && !Host.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Execute(line);
		}
	}

	// Runs one command line; false when it could not be read or has nothing to act on (a message says why).
	public static bool Execute(string line)
	{
		string[] words = Split(line.Trim());
		// Blank lines and # comments are skipped silently and count as read.
		if (words.Length == 0 || words[0].StartsWith("#"))
			return true;
		Console.WriteLine("> " + line.Trim());
		try
		{
			if (Run(words))
				return true;
		}
		catch (CommandException e)
		{
			Console.WriteLine("? " + e.Message);
			return false;
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
		{
		}
		// This is reached when Run rejects the words, or when a number, key or enum name cannot be
		// parsed.
		Console.WriteLine("? cannot read \"" + line.Trim() + "\"");
		return false;
	}

	// A command that was read but has nothing to act on.
	class CommandException : Exception
	{
		public CommandException(string message) : base(message)
		{
		}
	}

	static bool Run(string[] w)
	{
		int n = w.Length;
		// Commands that break take one step afterwards so their effect shows; those that return
		// either step by themselves or need no step.
		switch (w[0])
		{
			case "wait":
				if (n != 2) return false;
				// Seconds are rounded to whole steps: 0.5 gives 30 steps and 0.01 gives 1.
				Steps((int)Math.Round(Number(w[1]) / StepTime));
				return true;
			case "tap":
				if (n != 3) return false;
				Mouse(Number(w[1]), Number(w[2]), true, TapSteps);
				Mouse(mouse.x, mouse.y, false, 1);
				return true;
			case "press":
			case "move":
				if (n != 3) return false;
				// move keeps the button as it was, so a move after press drags; press always holds
				// the button down.
				Mouse(Number(w[1]), Number(w[2]), w[0] == "press" || button, 1);
				return true;
			case "release":
				if (n != 1) return false;
				Mouse(mouse.x, mouse.y, false, 1);
				return true;
			case "key":
				// Enum.Parse also accepts numbers, so a word that does not start with a letter is
				// refused rather than read as a raw KeyCode value.
				if (n != 2 || !char.IsLetter(w[1][0])) return false;
				Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
				break;
			case "wheel":
				if (n != 2) return false;
				Host.Scroll(Number(w[1]));
				break;
			case "send":
				if (n != 3 && n != 4) return false;
				Send(w[1], w[2], n == 4 ? w[3] : null);
				break;
			case "pointer":
				if (n != 3) return false;
				// Any other word throws FormatException, which is reported as unreadable.
				Host.Pointer(Find(w[1]), w[2] == "enter" ? EventTriggerType.PointerEnter : w[2] == "down" ? EventTriggerType.PointerDown
					: w[2] == "up" ? EventTriggerType.PointerUp : throw new FormatException());
				break;
			case "toggle":
				if (n != 2) return false;
				Toggle toggle = Find(w[1]).GetComponent<Toggle>();
				if (toggle == null)
					throw new CommandException(w[1] + " has no Toggle");
				toggle.isOn = !toggle.isOn;
				Console.WriteLine("toggle " + w[1] + (toggle.isOn ? " on" : " off"));
				break;
			case "load":
				if (n != 2) return false;
				Host.LoadScene(w[1]);
				return true;
			case "show":
				if (n != 2) return false;
				Show(w[1]);
				return true;
			case "quit":
				if (n != 1) return false;
				quit = true;
				return true;
			default:
				return false;
		}
		Steps(1);
		return true;
	}

	// Frames of 1/60 s, none once the application has quit.
	static void Steps(int count)
	{
		for (int i = 0; i < count && !Host.QuitRequested; i++)
			Host.Step(StepTime);
	}

	static void Mouse(float x, float y, bool down, int steps)
	{
		mouse = new Vector2(x, y);
		button = down;
		Host.SetMouse(x, y, down);
		Steps(steps);
	}

	// SendMessage with the argument read as the receiving method's parameter type.
	static void Send(string name, string method, string arg)
	{
		GameObject go = Find(name);
		if (!go.activeInHierarchy)
			throw new CommandException(name + " is inactive");
		// This takes, from each component, the first method of that name with the right number of
		// parameters.
		MethodInfo[] methods = go.GetComponents<MonoBehaviour>()
			.Select(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(mi => mi.Name == method && mi.GetParameters().Length == (arg == null ? 0 : 1)))
			.Where(mi => mi != null).ToArray();
		if (methods.Length == 0)
			throw new CommandException(name + " has no " + method + (arg == null ? " without argument" : " taking an argument"));
		// The argument's type comes from the first component found, while SendMessage then calls
		// the method on every component that has it.
		object value = arg == null ? null : Parse(arg, methods[0].GetParameters()[0].ParameterType);
		go.SendMessage(method, value);
	}

	static object Parse(string s, Type type)
	{
		if (type == typeof(string))
			return s;
		if (type == typeof(int))
			return int.Parse(s, CultureInfo.InvariantCulture);
		if (type == typeof(float))
			return Number(s);
		if (type == typeof(bool))
			return bool.Parse(s);
		if (type.IsEnum)
			return Enum.Parse(type, s, true);
		// Vectors are written as x,y or x,y,z with no spaces, for example 1.5,2 for a Vector2.
		float[] v = s.Split(',').Select(Number).ToArray();
		if (type == typeof(Vector2) && v.Length == 2)
			return new Vector2(v[0], v[1]);
		if (type == typeof(Vector3) && v.Length == 3)
			return new Vector3(v[0], v[1], v[2]);
		throw new FormatException();
	}

	static float Number(string s)
	{
		// The invariant culture makes 0.5 read the same whatever the system language is.
		return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	// An object of the scene by name or path, inactive included.
	static GameObject Find(string name)
	{
		GameObject go = Scenes.Find(name);
		if (go == null)
			throw new CommandException("no object " + name);
		return go;
	}

	// Whether it is active, its world and screen position, its Text, Image and Animator, its turn and scale, light, particles, mesh and render queue.
	static void Show(string name)
	{
		GameObject go = Find(name);
		Vector3 p = go.transform.position;
		StringBuilder s = new StringBuilder("  " + name + ": " + (go.activeInHierarchy ? "active" : "inactive"));
		s.Append(" at " + Vec(p));
		Camera cam = Camera.main;
		// A screen position is shown only for non-UI objects in front of the camera (z > 0).
		if (cam != null && !(go.transform is RectTransform) && cam.WorldToScreenPoint(p).z > 0)
			s.Append(" screen " + Vec(cam.WorldToScreenPoint(p)));
		Text text = go.GetComponent<Text>();
		if (text != null)
			s.Append(" text \"" + text.text + "\"");
		Image image = go.GetComponent<Image>();
		if (image != null)
			s.Append(" image " + (image.sprite == null ? "none" : image.sprite.name) + " " + Col(image.color));
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null)
			s.Append(" sprite " + Col(sprite.color) + (sprite.enabled ? "" : " not drawn"));
		Selectable selectable = go.GetComponent<Selectable>();
		if (selectable != null)
			s.Append(selectable.interactable ? " interactable" : " not interactable");
		Animator animator = go.GetComponent<Animator>();
		if (animator != null)
			s.Append(" animator" + AnimatorState(animator));
		s.Append(" rotation " + Vec(go.transform.localEulerAngles) + " scale " + Vec(go.transform.localScale));
		Light light = go.GetComponent<Light>();
		if (light != null)
			s.Append(" light " + Col(light.color) + " ambient " + Col(RenderSettings.ambientLight));
		ParticleSystem particles = go.GetComponent<ParticleSystem>();
		if (particles != null)
			s.Append(particles.isPlaying ? " playing" : " stopped");
		Mesh mesh = go.GetComponent<MeshFilter>()?.sharedMesh;
		if (mesh != null && mesh.uv.Length > 0)
			s.Append(" uv" + string.Concat(mesh.uv.Select(u => string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", u.x, u.y))));
		if (mesh != null && mesh.colors.Length > 0)
			s.Append(" colour " + Col(mesh.colors[0]));
		Material material = go.GetComponent<Renderer>()?.sharedMaterial;
		if (material != null)
			s.Append(" queue " + material.renderQueue);
		Console.WriteLine(s.ToString());
	}

	// The stand-in's Animator keeps its state and parameters in collections: print what they hold.
	static string AnimatorState(Animator animator)
	{
		StringBuilder s = new StringBuilder();
		foreach (FieldInfo f in typeof(Animator).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
		{
			if (!(f.GetValue(animator) is IEnumerable items))
				continue;
			string[] list = items.Cast<object>().Select(Item).ToArray();
			if (list.Length > 0)
				s.Append(" " + f.Name + " " + string.Join(" ", list));
		}
		return s.ToString();
	}

	// "key=value" for a dictionary entry.
	static string Item(object o)
	{
		PropertyInfo key = o.GetType().GetProperty("Key");
		// Dictionary entries are KeyValuePairs, which have Key and Value properties.
		return key == null ? o.ToString() : key.GetValue(o) + "=" + o.GetType().GetProperty("Value").GetValue(o);
	}

	static string Vec(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
	}

	static string Col(Color c)
	{
		return string.Format(CultureInfo.InvariantCulture, "rgba({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a);
	}

	// Words separated by spaces; "double quotes" keep a name with spaces in one word.
	static string[] Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line)
		{
			// A quote starts a word even if nothing follows, so "" gives an empty word; the quotes
			// themselves are dropped.
			if (c == '"')
			{
				quoted = !quoted;
				word = word ?? new StringBuilder();
			}
			else if (c == ' ' && !quoted)
			{
				// Runs of spaces give no empty words.
				if (word != null)
					words.Add(word.ToString());
				word = null;
			}
			else
				(word = word ?? new StringBuilder()).Append(c);
		}
		if (word != null)
			words.Add(word.ToString());
		return words.ToArray();
	}
}
