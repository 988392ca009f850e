using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds a level with the example's own code and plays it with the player's commands.
public abstract class Scene
{
	protected readonly StringWriter output = new StringWriter();

	protected Scene()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		AudioListener.pause = false;
		Host.quit = false;
		GameSetting.bSoundOff = false;
		Console.SetOut(output);
	}

	protected static void Load(string level) => Program.Load(level);
	protected static void Run(params string[] commands) => Array.ForEach(commands, Program.Run);
	protected static bool Shown(string path) => GameObject.Find(path) != null;
	protected static T Get<T>(string path) => GameObject.Find(path).GetComponent<T>();
	protected static string Text(string path) => Get<UILabel>(path).text;
}
