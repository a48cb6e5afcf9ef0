/*
 * Checks the age gate on a first run and shows that the stored choice lets later runs skip it.
 * Before confirming, the slider canvas is up and the boot GUI is hidden. Confirming stores the
 * answer, and the game loads on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AgeGateTests : GameTest
{
	[Fact]
	public void FirstRunAsksTheAgeAndConfirmingStoresItAndLoadsTheGame()
	{
		Host.Load("ageGate");
		Host.Step();
		GameObject canvas = Obj("ageCanvas");
		Assert.NotNull(canvas);
		Assert.False(Get<bootGUI>("bootGUI").showGUI);

		canvas.GetComponent<Slider>().value = 15;
		canvas.SendMessage("confirmButton");
		Assert.Equal(1, PlayerPrefs.GetInt("canCollectPi"));
		Assert.Equal(1, PlayerPrefs.GetInt("hasChosen"));
		Assert.True(Get<bootGUI>("bootGUI").showGUI);
		Assert.False(canvas.activeInHierarchy);
		Host.Step();
		Assert.NotNull(Obj("mainCar"));
	}

	[Fact]
	public void UnderThirteenStoresNoConsentAndLaterRunsSkipTheGate()
	{
		Host.Load("ageGate");
		Host.Step();
		// The slider is left at its loaded value, which this test treats as under thirteen.
		// Consent is stored as 0, but the second load still goes straight to the game.
		Obj("ageCanvas").SendMessage("confirmButton");
		Assert.Equal(0, PlayerPrefs.GetInt("canCollectPi"));
		Host.Step();

		Host.Load("ageGate");
		Host.Step();
		Assert.NotNull(Obj("mainCar"));
	}
}
