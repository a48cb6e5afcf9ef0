/*
 * Drives the game scene through simulated touches and direct collision calls. The tests then read
 * inputs, health, score and effects from CarControl, CarExternalInput and TrafficContoller. Each
 * test starts with LoadGame, which picks the car, collection and settings through PlayerPrefs.
 * Most tests then start the run with Tap. Timing claims are checked with Host.Run and RunUntil, so
 * each asserted delay bounds how long a behaviour may take.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Driving, the police, damage and score, and the special cars.</summary>
public class CarTests : GameTest
{
	static CarControl Control(string name) => Get<CarControl>(name);

	[Fact]
	public void TouchingAHalfSteersThatWayAndLettingGoStraightens()
	{
		LoadGame();
		Tap();
		Host.Run(1);
		Host.Down(0, 200, 300);
		Host.Run(0.5f);
		// A finger at x 200 is on the left half, so steerInput goes negative. After half a second
		// the heading has turned into the 270 to 359 degree quarter.
		Assert.True(Control("mainCar").steerInput < 0);
		float heading = Obj("mainCar").transform.eulerAngles.y;
		Assert.InRange(heading, 270, 359);
		Host.Up(0);
		Host.Run(1);
		// Once the finger is lifted, steerInput settles at exactly 0.01, not 0.
		Assert.Equal(0.01f, Control("mainCar").steerInput);
	}

	[Fact]
	public void EachCollectionDrivesSteersAndReversesWithItsOwnPower()
	{
		// the scene's powers: 1 for the first collection, 1.2 for the second, 0.8 for the third
		float[] power = { 1, 1.2f, 0.8f }, reverse = { 1, 2, 1.5f };
		for (int collection = 0; collection < 3; collection++)
		{
			LoadGame(5, collection);
			Tap();
			Assert.Equal(power[collection], Control("mainCar").motorInput);
			Host.Down(0, 1000, 300);
			Host.Step();
			// With one finger on the right half, steer and brake both scale with the collection's
			// power. For example, collection 1 gives 1.2 × 0.8 = 0.96 steer and 1.2 × 0.2 = 0.24
			// brake.
			Assert.Equal(power[collection] * 0.8f, Control("mainCar").steerInput, 3);
			Assert.Equal(power[collection] * 0.2f, Control("mainCar").brakeInput, 3);
			Host.Down(1, 1100, 300);
			Host.Step();
			// A second finger reverses. The motor becomes minus reverse times power, for example
			// -2 × 1.2 = -2.4 for collection 1.
			Assert.Equal(-reverse[collection] * power[collection], Control("mainCar").motorInput, 3);
			Host.Up(0);
			Host.Up(1);
			Host.Step(2);
		}
	}

	[Fact]
	public void AStuckCarReversesForASecond()
	{
		LoadGame();
		// At z 297 the car is expected to get stuck. Within a second it sets turnCar and drives
		// backwards, and 1.5 seconds later it has stopped turning.
		Obj("mainCar").transform.position = new Vector3(0, 0, 297);
		Host.Run(1);
		Assert.True(Player.turnCar);
		Assert.True(Control("mainCar").motorInput < 0);
		Host.Run(1.5f);
		Assert.False(Player.turnCar);
	}

	[Fact]
	public void ThePoliceSwitchesOnAndChasesThePlayer()
	{
		LoadGame();
		Tap();
		CarExternalInput cop = Get<CarExternalInput>("policeCar");
		Assert.False(cop.canMove);
		// The police car switches on between 0 and 1.4 seconds after the start tap. It plays its
		// siren, and within one more second it is closer than 30 units to the player.
		Host.Run(1.4f);
		Assert.True(cop.canMove);
		Assert.True(Printed("sound siren"));
		Assert.True(Control("policeCar").motorInput > 0);
		Host.Run(1);
		Assert.True(Vector3.Distance(cop.transform.position, Obj("mainCar").transform.position) < 30);
	}

	[Fact]
	public void ThePoliceSensorsSteerAwayFromWhatTheySee()
	{
		LoadGame();
		Tap();
		Obj("policeCar").transform.position = new Vector3(100, 0, 500);
		// the police car faces south, so its right is west: a post ahead on its right, then on its left
		GameObject post = new GameObject("post") { tag = "obstacle" };
		post.AddComponent<Collider>().size = new Vector3(1, 2, 1);
		post.transform.position = new Vector3(99, 0, 492);
		Host.Step();
		// The police car is at z 500 and the post is 8 units ahead at z 492. With the post on its
		// right it steers -1, and with the post moved to its left it steers 1.
		Assert.Equal(-1, Control("policeCar").steerInput);
		post.transform.position = new Vector3(101, 0, 492);
		Host.Step();
		Assert.Equal(1, Control("policeCar").steerInput);
	}

	[Fact]
	public void HardHitsCostHealthByTagInBothCarScripts()
	{
		LoadGame();
		Tap();
		(string tag, float player, float traffic)[] factors = { ("_policeCar", 0.8f, 0.8f), ("_swat", 1, 1), ("_tank", 2, 2), ("_armyJeep", 1.2f, 1.2f), ("obstacle", 1, 1), ("mainCar", 3, 2), ("hek", 0, 0) };
		CarExternalInput player = Player;
		TrafficContoller traffic = Get<TrafficContoller>("trafficCar");
		GameObject other = new GameObject("hitter");
		foreach (var f in factors)
		{
			other.tag = f.tag;
			player.carHealth = traffic.carHealth = 100;
			player.OnCollisionEnter(new Collision { gameObject = other, relativeVelocity = new Vector3(0, 0, 20) });
			traffic.OnCollisionEnter(new Collision { gameObject = other, relativeVelocity = new Vector3(0, 0, 20) });
			Assert.Equal(100 - 20 * f.player, player.carHealth, 3);
			Assert.Equal(100 - 20 * f.traffic, traffic.carHealth, 3);
			// A fifth of a second passes between tags before the next pair of hits.
			Host.Run(0.2f);
		}
		player.carHealth = 100;
		player.OnCollisionEnter(new Collision { gameObject = other, relativeVelocity = new Vector3(0, 0, 10) });
		// A 10-unit impact leaves health at 100, so some speed threshold between 10 and 20 must be
		// passed before damage counts.
		Assert.Equal(100, player.carHealth);
	}

	[Fact]
	public void HitsScoreByTagAndAPursuerHitOnlyOncePerTenthOfASecond()
	{
		LoadGame();
		GameObject other = new GameObject("hitter");
		// Each tag is hit twice at once but scores only once. Police and tank give 15, hek 2,
		// hekBig 10 and obstacles nothing. The 0.15 second pause lets the window pass before the
		// next tag.
		foreach ((string tag, int points) in new[] { ("_policeCar", 15), ("_tank", 15), ("hek", 2), ("hekBig", 10), ("obstacle", 0) })
		{
			other.tag = tag;
			int before = Gui.score;
			Player.carHealth = 1000;
			Player.OnCollisionEnter(new Collision { gameObject = other, relativeVelocity = new Vector3(0, 0, 20) });
			Player.OnCollisionEnter(new Collision { gameObject = other, relativeVelocity = new Vector3(0, 0, 20) });
			Assert.Equal(before + points, Gui.score);
			Host.Run(0.15f);
		}
	}

	[Fact]
	public void SmokeFollowsTheHealthBandWhenEffectsAreOn()
	{
		(float health, string on)[] bands = { (5, "F"), (20, "B"), (40, "W"), (80, "") };
		// Settings 0 shows smoke and 1 hides it. For each health value, only the pair whose field
		// name starts with the band's letter emits. For example, health 20 lights BLp and BRp, and
		// health 80 lights none.
		foreach (int settings in new[] { 0, 1 })
		{
			LoadGame(0, 0, settings);
			Tap();
			CarExternalInput player = Player;
			TrafficContoller traffic = Get<TrafficContoller>("trafficCar");
			foreach (var band in bands)
			{
				player.carHealth = traffic.carHealth = band.health;
				player.checkHealth();
				traffic.checkHealth();
				foreach (string name in new[] { "WLp", "WRp", "BLp", "BRp", "FLp", "FRp" })
				{
					bool expected = settings == 0 && band.on == name.Substring(0, 1);
					// The fields are read by name through reflection, so both car scripts must
					// keep public fields with exactly these six names.
					Assert.Equal(expected, ((ParticleSystem)typeof(CarExternalInput).GetField(name).GetValue(player)).enableEmission);
					Assert.Equal(expected, ((ParticleSystem)typeof(TrafficContoller).GetField(name).GetValue(traffic)).enableEmission);
				}
			}
		}
	}

	[Fact]
	public void UpsideDownCostsHealthUntilTheCarIsWasted()
	{
		LoadGame();
		// A 180 degree roll leaves the car upside down. That takes health to 50 or below within
		// 0.6 seconds, and ends in wasted within another 1.5.
		Obj("mainCar").transform.eulerAngles = new Vector3(0, 0, 180);
		Host.Run(0.6f);
		Assert.True(Player.carHealth <= 50);
		Host.Run(1.5f);
		Assert.Equal("wasted", Gui.gameOverText);
	}

	[Fact]
	public void ADestroyedPoliceCarScoresPitchesDownExplodesAndIsHidden()
	{
		LoadGame();
		Tap();
		CarExternalInput cop = Get<CarExternalInput>("policeCar");
		// Forcing police health below zero scores 30, swaps in the black texture and plays the
		// explosion. After 5 more seconds the car is hidden with its police texture and
		// startHealth restored.
		cop.carHealth = -1;
		cop.checkHealth();
		Assert.Equal(30, Gui.score);
		Assert.Equal("black", cop.policeMesh.renderer.material.mainTexture.name);
		Assert.True(cop.explosionParticles.isPlaying);
		Host.Run(0.5f);
		Assert.True(cop.policeCarAudio.pitch < 1);
		Assert.False(Gui.GameOver);
		Host.Run(5);
		Assert.False(cop.gameObject.activeInHierarchy);
		Assert.Equal("police", cop.policeMesh.renderer.material.mainTexture.name);
		Assert.Equal(cop.startHealth, cop.carHealth);
	}

	[Fact]
	public void TheTimeMachineTravelsAfterASecondAboveSpeed23()
	{
		// Car 27 in collection 1 must pass speed 23 within 10 seconds to start the vonkjes sparks.
		// About a second later, thunder sounds and bliksemLight shows for under 0.3 seconds. The
		// sparks return within 5 seconds.
		LoadGame(27, 1);
		Tap();
		CarExternalInput car = Player;
		Assert.True(RunUntil(() => car.vonkjes[0].enableEmission, 10));
		Assert.True(car.rb.velocity.magnitude > 23);
		Assert.True(RunUntil(() => Printed("sound thunderSound"), 1.1f));
		Assert.True(car.bliksemLight.activeInHierarchy);
		Assert.False(car.vonkjes[0].enableEmission);
		Host.Run(0.3f);
		Assert.False(car.bliksemLight.activeInHierarchy);
		Host.Run(5);
		Assert.True(car.vonkjes[0].enableEmission);
	}

	[Fact]
	public void TheOilCarDropsSlicksThatStopPursuersForAWhile()
	{
		// Car 27 in collection 2 drops a slick behind itself at the start and another one within
		// two seconds. The slick's x scale stays between 0.5 and 3.
		LoadGame(27, 2);
		Tap();
		Assert.True(Printed("dropping oil"));
		GameObject slick = Obj("oilDrop(Clone)");
		Assert.True(slick.transform.position.z < Obj("mainCar").transform.position.z);
		Host.Run(2);
		Assert.Equal(2, Host.Output.Count(l => l.Contains("dropping oil")));
		Assert.InRange(slick.transform.localScale.x, 0.5f, 3);

		CarControl police = Control("policeCar");
		police.transform.position = slick.transform.position;
		Host.Step(2);
		// A pursuer on the slick loses all speed and grip for about a second, then gets maxSpeed
		// 40 and full rear grip back.
		Assert.Equal(0, police.maxSpeed);
		Assert.Equal(0, police.frontSidewaysGrip);
		Host.Run(1);
		Assert.Equal(40, police.maxSpeed);
		Assert.Equal(1, police.rearSidewaysGrip);

		// driving onto the slick again while still slowed, and in the slick's last second
		System.Action enter = () => { police.transform.position += Vector3.up * 5; Host.Step(2); police.transform.position = slick.transform.position; Host.Step(2); };
		// Two re-entries while still slowed do not extend the slowdown past 1.1 seconds. An entry
		// in the slick's last second still stops the car.
		enter();
		enter();
		Host.Run(1.1f);
		Assert.Equal(40, police.maxSpeed);
		enter();
		Assert.Equal(0, police.maxSpeed);
		Host.Run(1);
		// A destroyed Unity object tests false, so this checks that the slick has been removed.
		Assert.False(slick);
		Assert.Equal(40, police.maxSpeed);
	}

	[Fact]
	public void TrafficDrivesHonksObeysMessagesAndIsDestroyedOrHidden()
	{
		LoadGame();
		GameObject traffic = Obj("trafficCar");
		// Traffic drives at full motor and honks within 10 seconds. giveSpeed sets maxSpeed, and
		// stopCar brakes fully on the next frame. A destroyed traffic car scores 10 and is hidden
		// after 5.1 seconds.
		Assert.Equal(1, Control("trafficCar").motorInput);
		Host.Run(10);
		Assert.True(Printed("sound trafficCar"));
		traffic.SendMessage("giveSpeed", 5);
		Assert.Equal(5, Control("trafficCar").maxSpeed);
		traffic.SendMessage("stopCar");
		Host.Step();
		Assert.Equal(1, Control("trafficCar").brakeInput);

		int score = Gui.score;
		traffic.GetComponent<TrafficContoller>().carHealth = -1;
		traffic.GetComponent<TrafficContoller>().checkHealth();
		Assert.Equal(score + 10, Gui.score);
		Assert.Equal("black", traffic.GetComponent<TrafficContoller>().policeMesh.renderer.material.mainTexture.name);
		Host.Run(5.1f);
		Assert.False(traffic.activeInHierarchy);

		LoadGame();
		// Dropping the traffic car to y -6 makes it unfindable by the next frame.
		Obj("trafficCar").transform.position = new Vector3(0, -6, 0);
		Host.Step();
		Assert.Null(Obj("trafficCar"));
	}
}
