// The host: builds a scene in code, feeds the input file's events, runs the frames and prints what happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

if (args.Length < 2)
{
	Console.WriteLine("usage: dotnet run --project example -- <ageGate|bootScene|carSelect> <input-file>");
	return 1;
}
Scenes.Register();
// Text after # is dropped and each line is split on spaces. Only lines with a time and a command
// stay, and OrderBy is stable, so events with equal times keep file order. Example: "1.5 down 0
// 100 200 # tap" gives the fields 1.5, down, 0, 100, 200.
List<string[]> events = File.ReadAllLines(args[1]).Select(l => l.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries))
	.Where(e => e.Length > 1).OrderBy(e => Number(e[0])).ToList();
// The run lasts one second past the last event; an empty file gives one second, 60 frames at 1/60.
float end = (events.Count == 0 ? 0 : Number(events[^1][0])) + 1, clock = 0;
Host.Load(args[0]);
for (int next = 0; clock < end && !Host.QuitRequested; clock += 1f / 60)
{
	List<string[]> shows = new List<string[]>();
	// The 1e-4 slack absorbs rounding from adding 1/60 sixty times. An event at 1.0 still fires on
	// the frame whose clock lands a hair below 1.
	for (; next < events.Count && Number(events[next][0]) <= clock + 1e-4f; next++)
	{
		string[] e = events[next];
		switch (e[1])
		{
			case "down": Host.Down(int.Parse(e[2]), Number(e[3]), Number(e[4])); break;
			case "move": Host.Move(int.Parse(e[2]), Number(e[3]), Number(e[4])); break;
			case "up": Host.Up(int.Parse(e[2])); break;
			case "key": Host.Press(Enum.Parse<KeyCode>(e[2])); break;
			case "send": Find(e[2])?.SendMessage(e[3], e.Length > 4 ? Arg(e[4]) : null); break;
			case "slider": if (Find(e[2]) is GameObject o) o.GetComponent<Slider>().value = Number(e[3]); break;
			// Shows wait until Host.Step has run, so they print the state after this frame.
			case "show": shows.Add(e); break;
			default: Console.WriteLine("unknown command: " + string.Join(" ", e)); break;
		}
	}
	Host.Step();
	foreach (string[] e in shows) Show(e.Length > 2 ? string.Join(" ", e[2..]) : null);
}
PlayerPrefs.Save();
return 0;

static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

// A value is tried as int, then float, then bool, else kept as a string. So 3 gives an int, 0.5 a
// float and true a bool.
static object Arg(string s) =>
	int.TryParse(s, out int i) ? i : float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : bool.TryParse(s, out bool b) ? b : s;

static GameObject Find(string name)
{
	GameObject o = GameObject.Find(name);
	if (o == null) Console.WriteLine($"no active object named {name}");
	return o;
}

static void Show(string name)
{
	Console.WriteLine($"--- {Time.time:F2} volume {AudioListener.volume:F2} step {Time.fixedDeltaTime:F2} gui: " + string.Join(" | ", Host.Gui.Select(t => $"\"{t}\"")));
	foreach (Rigidbody rb in Host.Objects.Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null))
		Console.WriteLine($"    {rb.name} at {rb.transform.position} speed {rb.velocity.magnitude:F1}");
	GameObject o = name == null ? null : Find(name);
	if (o == null) return;
	Console.WriteLine($"    {o.name} at {o.transform.position} rotation {o.transform.eulerAngles} scale {o.transform.lossyScale}");
	// Lists public fields and index-free properties, leaving out those declared on Behaviour,
	// Component and Object.
	foreach (Component c in Host.Components(o).Where(c => c is not Transform))
		Console.WriteLine($"    {c.GetType().Name}: " + string.Join(", ", c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
			.Where(m => m.DeclaringType != typeof(Behaviour) && m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object)
				&& (m is FieldInfo || m is PropertyInfo p && p.GetIndexParameters().Length == 0))
			.Select(m => m.Name + "=" + Describe(m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c)))));
}

// Unity objects go through their bool conversion, so a destroyed one prints null. Floats keep at
// most two decimals.
static string Describe(object v) => v switch
{
	null => "null",
	System.Collections.ICollection a => $"[{a.Count}]",
	Material m => Describe(m.mainTexture),
	UnityEngine.Object o => o ? o.name : "null",
	float f => f.ToString("0.##", CultureInfo.InvariantCulture),
	_ => v.ToString(),
};
