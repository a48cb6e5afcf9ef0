/*
 * Covers the car selection scene. Three rows of cars sit on a 2.5-unit grid, and the camera's x
 * picks a car while its height picks a row. Swipes move the camera, which is then snapped and kept
 * inside the rows. Selections, locks and purchases are stored in PlayerPrefs, and the store object
 * unibill is driven through recorded payments.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The car selection scene: the rows, swiping, buttons and the store.</summary>
public class SelectTests : GameTest
{
	static carSelector Selector => Get<carSelector>("carSelector");
	static Transform Cam => Obj("Main Camera").transform;

	/// <summary>
	/// A drag from the screen centre by dx and dy, with one frame after press, move and release.
	/// </summary>
	static void Swipe(float dx, float dy)
	{
		Host.Down(0, 640, 360);
		Host.Step();
		Host.Move(0, 640 + dx, 360 + dy);
		Host.Step();
		Host.Up(0);
		Host.Step();
	}

	[Fact]
	public void RowsLeaveAGapBeforeEachRarityBandWhichTheSelectionReports()
	{
		Host.Load("carSelect");
		Host.Step();
		// Slots are 2.5 units apart, and an empty slot opens before each new rarity band. Car 10
		// sits at slot 11, or 27.5 units; car2 20 at slot 22; car3 26 at slot 29.
		Assert.Equal(0, Selector.car[9].position.x - 9 * 2.5f, 3);
		Assert.Equal(0, Selector.car[10].position.x - 11 * 2.5f, 3);
		Assert.Equal(0, Selector.car2[20].position.x - 22 * 2.5f, 3);
		Assert.Equal(0, Selector.car3[26].position.x - 29 * 2.5f, 3);
		foreach ((int car, string rarity) in new[] { (12, "rare"), (22, "epic"), (27, "legendary"), (3, "common") })
		{
			Cam.position = new Vector3(Selector.car[car].position.x, 3.6f, -10);
			Host.Step(2);
			Assert.Equal(car, Selector.selectedCar);
			Assert.Equal(rarity, Selector.rarity);
		}
		Host.Run(3);
		// After three seconds on car 3, the background's red channel has faded to greenC.x,
		// checked to one digit.
		Assert.Equal(Selector.greenC.x, Camera.main.backgroundColor.r, 1);
	}

	[Fact]
	public void ASwipeMovesTheCameraWhichSnapsToACarWithATickAndStoresAnOwnedOne()
	{
		Host.Load("carSelect");
		Host.Step();
		Swipe(-60, 0);
		Host.Run(3);
		int selected = Selector.selectedCar;
		Assert.InRange(selected, 1, 9);
		Assert.True(Printed("sound tikSound"));
		// A short left swipe ends snapped on a car from 1 to 9, with a tick, exactly at that car's
		// x. The chosen car is stored.
		Assert.Equal(selected * 2.5f, Cam.position.x, 0);
		Assert.Equal(selected, PlayerPrefs.GetInt("car"));

		Swipe(0, 200);
		Host.Run(3);
		Assert.Equal(1, Selector.collection);
		Assert.Equal(1, PlayerPrefs.GetInt("collection"));

		Cam.position = new Vector3(Selector.car[15].position.x, Cam.position.y, -10);
		Host.Run(1);
		Assert.Equal(15, Selector.selectedCar);
		// Car 15 in this row becomes selected but is not stored, so bootScene still loads the last
		// stored car.
		Assert.Equal(selected, PlayerPrefs.GetInt("car"));
		Host.Load("bootScene");
		Host.Step();
		Assert.Equal(selected, Player.carNr);
		Assert.True(Player.car2[selected].gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheCameraIsPulledBackInsideTheRows()
	{
		Host.Load("carSelect");
		Host.Step();
		// Huge swipes end with x inside -0.5 to 80.5 and y inside -0.9 to 3.7, and the upward
		// swipe lands on collection 2.
		Swipe(1000, 0);
		Host.Run(3);
		Assert.InRange(Cam.position.x, -0.5f, 80.5f);
		Swipe(0, 2000);
		Host.Run(3);
		Assert.InRange(Cam.position.y, -0.9f, 3.7f);
		Assert.Equal(2, Selector.collection);
	}

	[Fact]
	public void ButtonsShowPressedArtAndPlayTheirSounds()
	{
		Host.Load("carSelect");
		Host.Step();
		GameObject button = Obj("button");
		Transform art = Obj("buttonArt").transform;
		// The button art rests at 0.75 and drops 3 units to -2.25 while pressed.
		Assert.Equal(0.75f, art.localPosition.y);
		button.SendMessage("onBtnSelect");
		Assert.Equal(-2.25f, art.localPosition.y);
		Assert.True(Printed("sound btnPress"));
		button.SendMessage("onBtnRelease");
		Assert.Equal(0.75f, art.localPosition.y);
		Assert.True(Printed("sound btnRelease"));
		button.SendMessage("onBtnSelectError");
		Assert.True(Printed("sound btnPressError"));
	}

	[Fact]
	public void TheStoreShowsThePriceFailsUnpaidPurchasesAndRestoresOnlyPaidOnes()
	{
		Host.Load("carSelect");
		Host.Run(1.1f);
		Assert.Contains("EUR 0.99", Host.Gui);
		Cam.position = new Vector3(Selector.car2[12].position.x, 1.8f, -10);
		Host.Step(2);
		Host.Down(0, 1170, 70);
		Host.Step();
		// Pressing the buy spot for car2 12 selects item 42. With no recorded payment the purchase
		// fails and the car stays locked.
		Assert.Equal(42, Get<IAPscript>("unibill").item);
		Assert.Contains("Purchase failed", Host.Gui);
		Assert.Equal(0, PlayerPrefs.GetInt("2carLock12"));

		Unibiller.RecordPayment("car2_12");
		Unibiller.RecordPayment("car3_25");
		Obj("unibill").SendMessage("restore");
		Host.Step();
		Assert.Contains("Transactions restored", Host.Gui);
		Assert.Equal(1, PlayerPrefs.GetInt("2carLock12"));
		Assert.Equal(1, PlayerPrefs.GetInt("3carLock25"));
		Assert.True(Selector.key2[12] && Selector.key3[25]);
		Assert.Equal("car3_25", Selector.car3[25].renderer.material.mainTexture.name);
		// Restore unlocks only the two paid cars: across the 90 lock keys of the three rows the
		// sum is exactly 2. car3 25 also gets its own texture.
		Assert.Equal(2, Enumerable.Range(0, 30).Sum(i => PlayerPrefs.GetInt("carLock" + i) + PlayerPrefs.GetInt("2carLock" + i) + PlayerPrefs.GetInt("3carLock" + i)));

		Host.Up(0);
		Host.Step();
		Host.Down(0, 1170, 70);
		Host.Step();
		// Pressing again after the restore reports success.
		Assert.Contains("Purchase succesfull", Host.Gui);
	}

	[Fact]
	public void WithoutAnInventoryTheStoreSwitchesItselfOff()
	{
		string file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", "unibillInventory.json");
		// The inventory file is moved back in finally, so later tests see it even if an assertion
		// fails.
		System.IO.File.Move(file, file + ".away");
		try
		{
			Host.Load("carSelect");
			Host.Step();
			Assert.Null(Obj("unibill"));
			Assert.True(Printed("You must define your purchasable inventory"));
		}
		finally { System.IO.File.Move(file + ".away", file); }
	}
}
