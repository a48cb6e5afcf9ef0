using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine with the example's scenes registered.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Echo = false;
		Host.Reset();
		Scenes.Register();
	}

	protected static GameObject Obj(string name) => GameObject.Find(name);
	protected static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
	protected static bool Printed(string text) => Host.Output.Any(l => l.Contains(text));
	protected static CarExternalInput Player => Get<CarExternalInput>("mainCar");
	protected static GUIScript Gui => Get<GUIScript>("GUI");

	/// <summary>Loads the game with the chosen car, as carSelect stores it.</summary>
	protected static void LoadGame(int car = 0, int collection = 0, int settings = 0)
	{
		PlayerPrefs.SetInt("car", car);
		PlayerPrefs.SetInt("collection", collection);
		PlayerPrefs.SetInt("settings", settings);
		Host.Load("bootScene");
		Host.Step(2);
	}

	/// <summary>Steps frames until the condition holds, at most the given seconds; returns whether it held.</summary>
	protected static bool RunUntil(System.Func<bool> condition, float seconds)
	{
		for (int frame = 0; frame < seconds * 60; frame++)
		{
			if (condition()) return true;
			Host.Step();
		}
		return condition();
	}

	/// <summary>One finger on each half of the screen for the given time: the car stands still (and the run starts).</summary>
	protected static void HoldTwoFingers(float seconds)
	{
		Host.Down(0, 300, 300);
		Host.Down(1, 900, 300);
		Host.Run(seconds);
		Host.Up(0);
		Host.Up(1);
		Host.Step(2);
	}

	/// <summary>A tap in the middle of the screen, which starts the run.</summary>
	protected static void Tap(float x = 640, float y = 400)
	{
		Host.Down(9, x, y);
		Host.Step();
		Host.Up(9);
		Host.Step();
	}
}
