using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. It builds the scene, runs frames, and takes one command a
/// line from standard input: "tap NAME", "down NAME", "up NAME", "wait SECONDS". After each
/// command it prints what the screen shows. The saved data file is the first argument
/// (default: save.prefs).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scene scene = Launch(args.Length > 0 ? args[0] : "save.prefs");
		Console.WriteLine(Screen());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line);
			Do(line);
			Console.WriteLine(Screen());
		}
	}

	/// <summary>A fresh launch with the saved data in the given file: builds the scene and runs the first frame.</summary>
	public static Scene Launch(string prefsFile)
	{
		Host.Launch(prefsFile);
		var scene = new Scene();
		Host.Frame(1f / Application.targetFrameRate);
		return scene;
	}

	public static void Do(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "tap": Pointer(arg, PointerEvent.Down, PointerEvent.Up, PointerEvent.Click); break;
			case "down": Pointer(arg, PointerEvent.Down); break;
			case "up": Pointer(arg, PointerEvent.Up); break;
			case "wait":
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
				{
					Host.Print("wait takes a number of seconds");
					break;
				}
				int frames = (int)Math.Round(seconds * Application.targetFrameRate);
				for (int i = 0; i < frames; i++) Host.Frame(1f / Application.targetFrameRate);
				break;
			default: Host.Print("unknown command: " + parts[0]); break;
		}
	}

	static void Pointer(string name, params PointerEvent[] events)
	{
		GameObject target = Host.AllActive<Transform>().Select(t => t.gameObject)
			.Where(go => go.name == name && Host.CanvasOf(go) != null && Host.CanvasOf(go).enabled).FirstOrDefault();
		if (target == null)
		{
			Host.Print("nothing named " + name + " on screen");
			return;
		}
		foreach (PointerEvent e in events)
		{
			if (!Host.Pointer(target, e))
			{
				Host.Print(name + " does not take the touch");
				return;
			}
		}
	}

	/// <summary>
	/// Each enabled canvas with its active texts, images, sliders and buttons ("(x)": can't be pressed),
	/// then the world: each showing sprite outside the canvases with its position, highest first.
	/// </summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		foreach (Canvas canvas in Host.AllActive<Canvas>().Where(c => c.enabled).OrderBy(c => c.sortingOrder))
		{
			var lines = new List<string>();
			foreach (Transform t in canvas.GetComponentsInChildren<Transform>())
			{
				if (t != canvas.transform && t.GetComponent<Canvas>() != null) continue;
				TMP_Text text = t.GetComponent<TMP_Text>();
				Image image = t.GetComponent<Image>();
				Button button = t.GetComponent<Button>();
				Slider slider = t.GetComponent<Slider>();
				if (button != null) lines.Add("[" + t.name + "]" + (button.interactable ? "" : " (x)"));
				else if (text != null && text.enabled && text.text.Length > 0 && text.color.a > 0)
					lines.Add("\"" + text.text.Replace("\n", " ") + "\"" + Faded(text.color.a));
				else if (image != null && image.enabled && image.sprite != null) lines.Add(t.name + ": " + image.sprite.name);
				else if (slider != null) lines.Add(string.Format(CultureInfo.InvariantCulture, "{0}: {1:0.00}", t.name, slider.value));
			}
			if (lines.Count > 0) sb.AppendLine("== " + canvas.name + " ==").AppendLine("  " + string.Join("\n  ", lines));
		}
		var world = Host.AllActive<SpriteRenderer>()
			.Where(r => r.enabled && r.sprite != null && r.color.a > 0 && Host.CanvasOf(r.gameObject) == null)
			.OrderByDescending(r => r.transform.position.y)
			.GroupBy(r => r.name + ": " + r.sprite.name + Faded(r.color.a))
			.Select(g => g.Count() > 1 ? g.Key + " x" + g.Count()
				: string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.0}, {2:0.0})", g.Key, g.First().transform.position.x, g.First().transform.position.y))
			.ToList();
		if (world.Count > 0) sb.AppendLine("== World ==").AppendLine("  " + string.Join("\n  ", world));
		return sb.ToString().TrimEnd();
	}

	static string Faded(float alpha)
	{
		return alpha < 1 ? string.Format(CultureInfo.InvariantCulture, " (alpha {0:0.0})", alpha) : "";
	}
}
