using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The engine's state is static, as the scripts' is: the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the start as a new program: the static state of the scripts and stand-ins as at launch,
/// the scene built by the start's own code, and the start's commands with what they print.
/// </summary>
class Session
{
	public const string Exit = "click 100 580", Again = "click 350 580", More = "click 360 700";

	// The static fields of the scripts and stand-ins as the program launched; readonly ones are
	// left out, as Engine.Load and each frame clear them.
	static readonly List<KeyValuePair<FieldInfo, object>> launch = new List<KeyValuePair<FieldInfo, object>>();

	readonly StringWriter output = new StringWriter();

	static Session()
	{
		foreach (Type type in typeof(GameManager).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()))
			if (!type.ContainsGenericParameters)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!field.IsLiteral && !field.IsInitOnly)
						launch.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
	}

	public Session(string scene, bool keepPrefs = false)
	{
		if (!keepPrefs)
			PlayerPrefs.DeleteAll();
		foreach (KeyValuePair<FieldInfo, object> field in launch)
			field.Key.SetValue(null, field.Value);
		Console.SetOut(output);
		Scenes.Start(scene, false);
	}

	/// <summary>
	/// Runs the commands and gives what they printed.
	/// </summary>
	public string Do(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands)
			Program.Run(command);
		return output.ToString().Substring(start);
	}

	/// <summary>
	/// Picks a menu button and then its difficulty strip, and lets the round's first frame pass.
	/// </summary>
	public string Start(int mode, int difficulty)
	{
		string click = "click " + (mode % 2 * 240 + 120) + " " + (mode / 2 * 200 + 33 + difficulty * 67);
		return Do(click, "wait 0.5", click, "wait 0.1");
	}

	/// <summary>
	/// The renderers that show: x, y, width, height, r, g, b, a.
	/// </summary>
	public List<float[]> Cubes()
	{
		return Do("show").Split('\n').Where(l => l.StartsWith("renderer"))
			.Select(l => l.Split(' ').Skip(2).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray()).ToList();
	}

	/// <summary>
	/// The untapped targets: full colour, neither the dark tile's nor red.
	/// </summary>
	public List<float[]> Targets()
	{
		return Cubes().Where(c => c[7] == 1 && c[4] != 0.07f && c[5] != 0).ToList();
	}

	/// <summary>
	/// Clicks the lowest target's centre, offset by dy; with no target on screen a frame passes.
	/// </summary>
	public string Tap(float dy = 0)
	{
		float[] target = Targets().OrderBy(c => c[1]).LastOrDefault();
		if (target == null)
			return Do("wait 0.02");
		return Click(target, dy);
	}

	/// <summary>
	/// Clicks a renderer's centre, offset by dy.
	/// </summary>
	public string Click(float[] cube, float dy = 0)
	{
		return Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", cube[0] + cube[2] / 2, cube[1] + cube[3] / 2 + dy));
	}

	/// <summary>
	/// Clicks a dark tile in the current row.
	/// </summary>
	public string Lose()
	{
		float[] target = Targets().OrderBy(c => c[1]).Last();
		float[] dark = Cubes().First(c => c[1] == target[1] && c[4] == 0.07f);
		return Click(dark);
	}
}
