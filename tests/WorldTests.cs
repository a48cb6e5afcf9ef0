/*
 * Covers the camera and the objects placed along the road. Each test loads the game and lets the
 * car drive itself, or places cars and police by hand. It then checks position, velocity, particle
 * state, score and printed sounds after bounded time. RunUntil turns a condition into a deadline,
 * and a false result fails the test.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The camera and what stands along the road.</summary>
public class WorldTests : GameTest
{
	[Fact]
	public void TheCameraFollowsZoomsSwingsAndFadesIn()
	{
		LoadGame();
		cameraScript cam = Get<cameraScript>("Main Camera");
		Assert.True(AudioListener.volume < 0.1f);
		Host.Run(3);
		Transform car = Obj("mainCar").transform;
		// After three seconds the camera sits 17 units behind the car in z and 17 units to its
		// right in x.
		Assert.Equal(car.position.z + 17, cam.transform.position.z + 34, 1);
		Assert.Equal(car.position.x + 17, cam.transform.position.x, 1);
		Assert.True(cam.camera.orthographicSize > cam.targetSize + 1);
		// The audio volume fades in from below 0.1 to above 0.9 within three seconds. The zoom has
		// not yet reached targetSize.
		Assert.True(AudioListener.volume > 0.9f);
		Tap();
		Host.Run(1);
		// After the start tap the camera swings further out, so afstandXbegin passes -17.1.
		Assert.True(cam.afstandXbegin < -17.1f);
		// stopMovement freezes the camera's x while the zoom still settles on targetSize.
		cam.stopMovement();
		float x = cam.transform.position.x;
		Host.Run(1);
		Assert.Equal(x, cam.transform.position.x);
		Assert.Equal(cam.targetSize, cam.camera.orthographicSize, 1);

		PlayerPrefs.SetInt("mute", 1);
		LoadGame();
		Host.Run(3);
		// With mute stored, the volume stays at 0.
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void RearWheelsSwitchParticlesOnSandGrassAndSh1()
	{
		LoadGame();
		checkGroundmaterial ground = Get<checkGroundmaterial>("mainCar");
		Transform car = Obj("mainCar").transform;
		// Past z 23 both rear wheels kick up sand, and past 33 grass replaces sand. Past 43 SH1
		// plays, and past 53 grass and SH1 both stop.
		Assert.True(RunUntil(() => car.position.z > 23, 5));
		Assert.True(ground.RRs2.enableEmission && ground.RLs2.enableEmission);
		Assert.True(RunUntil(() => car.position.z > 33, 5));
		Assert.True(ground.RRg2.enableEmission && !ground.RRs2.enableEmission);
		Assert.True(RunUntil(() => car.position.z > 43, 5));
		Assert.True(ground.SH1.isPlaying && ground.SH1.enableEmission);
		Assert.True(RunUntil(() => car.position.z > 53, 5));
		Assert.False(ground.SH1.enableEmission || ground.RRg2.enableEmission);

		LoadGame(0, 0, 1);
		Assert.True(RunUntil(() => car.position.z > 23, 5));
		Assert.False(Get<checkGroundmaterial>("mainCar").RRs2.enableEmission);
	}

	[Fact]
	public void SnowFallsOnlyForTheFirstCar()
	{
		// Snow emits only for car 0.
		LoadGame(0, 0);
		Assert.True(Get<ParticleSystem>("snow").enableEmission);
		LoadGame(1, 0);
		Assert.False(Get<ParticleSystem>("snow").enableEmission);
	}

	[Fact]
	public void ACarFlattensABushThatGrowsBack()
	{
		LoadGame();
		Renderer mesh = Obj("treeMesh").GetComponent<Renderer>();
		Assert.True(RunUntil(() => !mesh.enabled, 6));
		// Flattening the bush scores 5, plays its sound and particles, and hides the mesh. The
		// bush grows back within about 10 seconds.
		Assert.Equal(5, Gui.score);
		Assert.True(Printed("sound bushSound"));
		Assert.True(Get<ParticleSystem>("bushParticles").isPlaying);
		Host.Run(10.1f);
		Assert.True(mesh.enabled);

		LoadGame();
		Obj("bush").transform.position = new Vector3(100, 0, 500);
		Tap();
		Obj("policeCar").transform.position = new Vector3(100, 0, 500);
		Host.Run(0.2f);
		Assert.False(Obj("treeMesh").GetComponent<Renderer>().enabled);
		// A police car flattens the bush too, but scores nothing.
		Assert.Equal(0, Gui.score);
	}

	[Fact]
	public void TheExplosivePushesWhatIsNearAndGoesWithItsParticles()
	{
		LoadGame();
		GameObject explosive = Obj("explosive");
		Rigidbody traffic = Obj("trafficCar").GetComponent<Rigidbody>();
		// The traffic car is about 5 units from the main car near the explosive. The blast throws
		// it to over 5 units per second without lifting the main car, and the explosive is gone
		// 1.1 seconds later.
		traffic.transform.position = new Vector3(3, 0, 140);
		Obj("mainCar").transform.position = new Vector3(0, 0, 135);
		Assert.True(RunUntil(() => explosive.GetComponent<boomScript>().ps.isPlaying, 2));
		Assert.True(traffic.velocity.magnitude > 5);
		Assert.True(Obj("mainCar").GetComponent<Rigidbody>().velocity.y <= 0);
		Host.Run(1.1f);
		Assert.False(explosive);
	}

	[Fact]
	public void TheBumperPopsForAPursuerAndPushesAllButTheMainCar()
	{
		LoadGame();
		Tap();
		Transform bumper = Obj("bumper").transform;
		Rigidbody traffic = Obj("trafficCar").GetComponent<Rigidbody>();
		traffic.transform.position = new Vector3(3, 0, 30);
		Obj("mainCar").transform.position = new Vector3(9, 0, 27);
		Obj("policeCar").transform.position = new Vector3(6, 0, 31);
		Host.Step(2);
		// With the police near, the bumper rises to 0.5 and pushes the traffic car but not the
		// main car. Within 0.6 seconds it is back at 0.25.
		Assert.Equal(0.5f, bumper.localPosition.y);
		Assert.True(traffic.velocity.magnitude > 5);
		Assert.True(Obj("mainCar").GetComponent<Rigidbody>().velocity.y <= 0);
		Host.Run(0.6f);
		Assert.Equal(0.25f, bumper.localPosition.y);
	}

	[Fact]
	public void SantaThrowsAPresentEverySecondAndSwapsArms()
	{
		LoadGame(1, 0);
		Transform left = Obj("armLeft").transform;
		Assert.Equal(90, left.localEulerAngles.x);
		Host.Run(1);
		Assert.Equal(0, left.localEulerAngles.x);
		Host.Run(1.1f);
		GameObject[] presents = Host.Objects.Where(o => o.name.StartsWith("kado") && o.name.EndsWith("(Clone)")).ToArray();
		// Car 1 swings the left arm from 90 to 0 within a second. By 2.1 seconds three presents
		// exist, and the newest flies forward faster than 5. Car 2 throws none.
		Assert.Equal(3, presents.Length);
		Assert.True(presents.Last().GetComponent<Rigidbody>().velocity.z > 5);

		LoadGame(2, 0);
		Host.Run(2);
		Assert.DoesNotContain(Host.Objects, o => o.name.StartsWith("kado") && o.name.EndsWith("(Clone)"));
	}

	[Fact]
	public void CoinsBobUpAndDown()
	{
		LoadGame();
		Transform coin = Obj("munt0").transform;
		// The coin rises above 1.2 within two seconds, then drops below 0.9 within the next
		// second.
		Assert.True(RunUntil(() => coin.position.y > 1.2f, 2));
		Assert.True(RunUntil(() => coin.position.y < 0.9f, 1));
	}

	[Fact]
	public void FallenRoadblocksAreHiddenAndFinishedParticlesRemoved()
	{
		LoadGame();
		Assert.NotNull(Obj("roadblock"));
		Assert.NotNull(Obj("sparks"));
		Host.Run(1.5f);
		// Within 1.5 seconds the fallen roadblock and the finished sparks can no longer be found.
		Assert.Null(Obj("roadblock"));
		Assert.Null(Obj("sparks"));
	}
}
