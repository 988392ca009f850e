// The start: plays the engine's part. It builds a level, runs frames of 1/30 s and takes the
// player's input as typed commands, one a line; after each command one frame runs. The commands
// are in the README.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public const float Step = 1f / 30;

	public static void Main(string[] args)
	{
		// The first argument names the level to build; this call sits outside the try below, so an
		// unknown name ends the program with Scenes' exception.
		Load(args.Length > 0 ? args[0] : "_menu");
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) {
			try {
				Run(line);
			} catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException) {
				// Only these kinds are printed and the loop goes on: a missing word, an unknown
				// key name or a bad number; any other exception ends the program.
				Console.WriteLine(e.Message);
			}
		}
	}

	public static void Load(string level)
	{
		// Clearing first also resets Host.levelToLoad; without that, Frame would find the old name
		// again and load without end.
		Host.Clear();
		Scenes.Build(level);
		// One frame gives the new objects Awake and Start before the first command.
		Frame();
	}

	// One frame; a level that a script loaded during it is built after it.
	static void Frame()
	{
		Host.Frame(Step);
		if (Host.levelToLoad != null) Load(Host.levelToLoad);
	}

	public static void Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Everything after the first word, trimmed: "type  ab c" gives "ab c"; null when the line
		// has one word.
		string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length + 1).Trim() : null;
		switch (words.FirstOrDefault()) {
		case "send":
			// Words after the method name are joined by single spaces into one string argument;
			// with none the argument is null.
			Find(words[1]).SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
			break;
		case "key":
			// Held for the next frame only; Input.EndFrame clears the keys.
			Input.Press(Enum.Parse<KeyCode>(words[1]));
			break;
		case "swipe":
			// A swipe takes two frames: a touch begins at (0,0) in this one, then moves 100 pixels
			// in the frame run at the end; any word but up, down or left means right.
			Input.SetTouches(new Touch { phase = TouchPhase.Began });
			Frame();
			var to = words[1] switch { "up" => new Vector2(0, 100), "down" => new Vector2(0, -100), "left" => new Vector2(-100, 0), _ => new Vector2(100, 0) };
			Input.SetTouches(new Touch { position = to, phase = TouchPhase.Moved });
			break;
		case "enter":
			var trigger = Find(words[1]);
			var other = Find(words[2]).GetComponent<Collider>();
			if (trigger.GetComponent<Collider>().enabled && other.enabled)
				trigger.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
			break;
		case "wait":
			// n > 1 leaves the last frame to the end of Run: "wait 0.5" runs 15 frames, 14 of them
			// here.
			for (int n = Frames(words[1]); n > 1; n--) Frame();
			break;
		case "show":
			Console.WriteLine("time scale " + Time.timeScale + (AudioListener.pause ? ", audio paused" : ""));
			var roots = rest == null ? UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null) : new[] { Find(rest).transform };
			foreach (var root in roots) Show(root, rest ?? root.name);
			// Draws kept from the last frame, before the frame this command then runs.
			foreach (var drawn in GUI.drawn) Console.WriteLine(drawn);
			break;
		case "prefs":
			foreach (var pref in PlayerPrefs.all) Console.WriteLine(pref.Key + " = " + pref.Value);
			break;
		case "click":
			Point(words);
			// Both flags last for the next frame only; EndFrame clears them.
			Input.click = Input.pointerDown = true;
			break;
		case "hold":
			Point(words);
			// Set again before each frame because EndFrame clears it: "hold 10 20 1" presses for
			// 30 frames, the last one at the end of Run.
			for (int n = Frames(words[3]); n > 1; n--) {
				Input.pointerDown = true;
				Frame();
			}
			Input.pointerDown = true;
			break;
		case "type":
			Input.typed = rest;
			break;
		default:
			Console.WriteLine("commands: send, key, swipe, enter, wait, show, prefs, click, hold, type");
			// Returns before the frame, so a blank or unknown line runs none.
			return;
		}
		Frame();
	}

	static GameObject Find(string path) => GameObject.Find(path) ?? throw new ArgumentException("no active object " + path);

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	static int Frames(string seconds) => (int)Math.Round(Number(seconds) / Step);

	static void Point(string[] words) => Input.pointer = new Vector2(Number(words[1]), Number(words[2]));

	static readonly string[] States = { "Run", "Jump", "Slide", "Death" };

	// One object a line: its path, whether it is active, and the state of each of its parts.
	static void Show(Transform t, string path)
	{
		Console.WriteLine(path + (t.gameObject.activeSelf ? "" : " (inactive)")
			+ Part<UILabel>(t, l => "label \"" + l.text.Replace("\n", "\\n") + "\"")
			+ Part<UISlider>(t, s => "slider " + s.sliderValue)
			+ Part<UISprite>(t, s => "sprite " + (s.enabled ? "on" : "off"))
			+ Part<UIPanel>(t, p => "panel " + (p.transform.localPosition.x == 0 ? "in front" : "aside"))
			+ Part<UIButton>(t, b => "button " + (b.isEnabled ? "enabled" : "disabled"))
			+ Part<UIButtonSound>(t, s => "click volume " + s.volume)
			+ Part<AudioSource>(t, a => "audio volume " + a.volume + (a.isPlaying ? " playing" : ""))
			+ Part<Collider>(t, c => "collider " + (c.enabled ? "on" : "off") + (c.isTrigger ? " trigger" : "") + (c is BoxCollider box ? " center " + box.center : ""))
			+ Part<Animation>(t, a => "clip " + new[] { "scale", "blink" }.FirstOrDefault(a.IsPlaying))
			+ Part<Animator>(t, a => "state " + States.First(a.GetCurrentAnimatorStateInfo(0).IsName))
			+ Part<Road>(t, r => "score " + r.score + ", coins " + r.coins));
		foreach (Transform child in t) Show(child, path + "/" + child.name);
	}

	static string Part<T>(Transform t, Func<T, string> state)
	{
		var part = t.GetComponent<T>();
		// Empty when the part is missing, else ", " and its state, so each line lists only the
		// parts present.
		return part == null ? "" : ", " + state(part);
	}
}
