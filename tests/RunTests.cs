/*
 * Covers what happens around a run, judged from PlayerPrefs, printed Host output and GUIScript
 * fields. This includes the service objects, ad requests and the start tap, then the back key and
 * the two endings, busted and wasted. Taps and held fingers come from the helpers in GameTest.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Services, ads, the start of a run, the back key, busted and wasted.</summary>
public class RunTests : GameTest
{
	[Fact]
	public void ServiceObjectsAreMadeOnceAndKeptAcrossLoads()
	{
		LoadGame();
		Host.Step();
		// The physics step is 0.02 by default and becomes 0.03 after a reload with the battery
		// preference set to 1.
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		foreach (string tag in new[] { "admob", "unibill", "gpgs" }) Assert.Single(GameObject.FindGameObjectsWithTag(tag));
		GameObject admob = GameObject.FindGameObjectWithTag("admob");

		PlayerPrefs.SetInt("battery", 1);
		// Reloading bootScene directly keeps exactly one object for each service tag, and the same
		// admob object survives the reload.
		Application.LoadLevel("bootScene");
		Host.Step(2);
		Assert.Same(admob, GameObject.FindGameObjectWithTag("admob"));
		Assert.Single(GameObject.FindGameObjectsWithTag("unibill"));
		Assert.Equal(0.03f, Time.fixedDeltaTime);
	}

	[Fact]
	public void AdsAreChildDirectedWithoutConsentAndTheInterstitialShowsAtGameOver()
	{
		LoadGame();
		// Without stored consent, both ad requests are marked child-directed.
		Assert.True(Printed("interstitial requested, child-directed: True"));
		Assert.True(Printed("banner requested, child-directed: True"));
		GameObject admob = GameObject.FindGameObjectWithTag("admob");
		admob.SendMessage("showBanner", true);
		Assert.True(Printed("banner shown"));
		admob.SendMessage("hideBanner", true);
		// Substring(5) drops the first five characters of the output line before comparing the
		// message.
		Assert.Equal("banner hidden", Host.Output.Last().Substring(5));

		Obj("mainCar").SendMessage("gameOver", "busted");
		Assert.True(Printed("interstitial shown"));
		// A game over shows the interstitial. The last line printed is then the loaded event, and
		// gameOverText holds the reason passed in.
		Assert.Equal("HandleInterstitialLoaded event received.", Host.Output.Last().Substring(5));
		Assert.Equal("busted", Gui.gameOverText);
	}

	[Fact]
	public void AdsAskForNormalRequestsWithConsent()
	{
		PlayerPrefs.SetInt("canCollectPi", 1);
		LoadGame();
		Assert.True(Printed("interstitial requested, child-directed: False"));
		Assert.False(Printed("child-directed: True"));
	}

	[Fact]
	public void ATapStartsTheRun()
	{
		LoadGame();
		Tap();
		Assert.True(Get<omgevingManager>("omgevingManager").gameStarted);
		Assert.True(Get<trafficManager>("trafficManager").gameStarted);
		Assert.True(Player.gameStarted);
		Assert.True(Gui.start);
		Assert.Equal(1, Gui.sterren);
		GameObject police = Obj("policeCar");
		// The start tap places the police car 35 units ahead of the player in z, compared at
		// whole-unit precision.
		Assert.Equal(Player.transform.position.z + 35, police.transform.position.z, 0);
	}

	[Fact]
	public void TheStartTapSkipsTheCornerButtonsAndOpenMenus()
	{
		// Taps on the two top corners and any tap while settings is open do not start the run. A
		// tap at the top middle does.
		LoadGame();
		Tap(1200, 50);
		Tap(60, 50);
		Gui.settings = true;
		Tap();
		Assert.False(Player.gameStarted);
		Gui.settings = false;
		Tap(640, 50);
		Assert.True(Player.gameStarted);
	}

	[Fact]
	public void TheBackKeyPausesRestartsAndQuits()
	{
		LoadGame();
		Tap();
		Host.Press(KeyCode.Escape);
		Host.Step();
		// The first Escape pauses with timeScale 0 and the second resumes at 1.
		Assert.Equal(0, Time.timeScale);
		Host.Press(KeyCode.Escape);
		Host.Step();
		Assert.Equal(1, Time.timeScale);

		Gui.addScore(7);
		Obj("mainCar").SendMessage("gameOver", "wasted");
		Host.Press(KeyCode.Escape);
		Host.Step();
		// After a game over, Escape reloads: within a second the score is 0 and GameOver is
		// cleared. The next Escape requests quit.
		Assert.True(Gui.loading);
		Host.Run(1);
		Assert.Equal(0, Gui.score);
		Assert.False(Gui.GameOver);

		Host.Press(KeyCode.Escape);
		Host.Step();
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void StandingStillBesideThePoliceIsBusted()
	{
		LoadGame();
		// Six seconds of standing still near the police ends in busted, which is also drawn on the
		// GUI. The car is left with no motor and full brake.
		HoldTwoFingers(6);
		Assert.True(Gui.GameOver);
		Assert.Equal("busted", Gui.gameOverText);
		Assert.Contains("busted", Host.Gui);
		Assert.Equal(0, Get<CarControl>("mainCar").motorInput);
		Assert.Equal(1, Get<CarControl>("mainCar").brakeInput);
	}

	[Fact]
	public void TheBusesFireOnceInsteadOfBustedUnlessUpsideDown()
	{
		LoadGame(28, 1);
		HoldTwoFingers(6);
		// Car 28 fires once instead of being busted: a rocket in collection 1 and a blast in
		// collection 2 that throws the police more than 10 units away.
		Assert.True(Printed("rocketLauncher animation launchRocket"));
		Assert.NotEqual("busted", Gui.gameOverText);

		LoadGame(28, 2);
		HoldTwoFingers(6);
		Assert.True(Printed("playing boom partciles"));
		Assert.True(Vector3.Distance(Obj("policeCar").transform.position, Obj("mainCar").transform.position) > 10);
		Assert.NotEqual("busted", Gui.gameOverText);

		LoadGame(28, 2);
		Host.Down(0, 300, 300);
		Host.Down(1, 900, 300);
		Transform main = Obj("mainCar").transform;
		// The police car is looked up on every frame because Find can return null while it is not
		// active.
		Assert.True(RunUntil(() => Obj("policeCar") && Vector3.Distance(Obj("policeCar").transform.position, main.position) < 4, 6));
		main.eulerAngles = new Vector3(0, 0, 180);
		Host.Run(0.5f);
		// Upside down within 4 units of the police, car 28 is busted after all.
		Assert.Equal("busted", Gui.gameOverText);
	}

	[Fact]
	public void AFallIsWastedAndBlackensAndExplodesTheCar()
	{
		LoadGame();
		// Falling to y -6 is wasted on the next frame, with a black texture and boom sound. The
		// explosion and carDestroyed follow within 0.6 seconds.
		Obj("mainCar").transform.position = new Vector3(0, -6, 0);
		Host.Step();
		Assert.Equal("wasted", Gui.gameOverText);
		Assert.Equal("black", Player.car[0].renderer.material.mainTexture.name);
		Assert.True(Printed("sound boemSound"));
		Host.Run(0.6f);
		Assert.True(Player.carDestroyed);
		Assert.True(Player.explosionParticles.isPlaying);
	}
}
