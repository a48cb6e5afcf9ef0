// The scenes, built in code: the objects the scripts look up, with their names, tags and fields set
// as a scene would set them. Public, so the tests build the same scenes.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// Box size of every car body in BootScene: the player's, the police and the traffic car. That
	/// is 1.5 wide, 1 high and 2.5 long.
	/// </summary>
	public static readonly Vector3 CarSize = new Vector3(1.5f, 1, 2.5f);

	public static void Register()
	{
		// These names are the scene argument that Program passes to Host.Load.
		Host.Register("ageGate", AgeGate);
		Host.Register("bootScene", BootScene);
		Host.Register("carSelect", CarSelect);
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent. With no
	/// parent it is a world position.
	/// </summary>
	static GameObject Make(string name, string tag = "Untagged", Transform parent = null, Vector3 position = default)
	{
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.parent = parent;
		o.transform.localPosition = position;
		return o;
	}

	/// <summary>
	/// The center is raised by half the height, so the box rests on the object's origin. For a
	/// height of 1 the center is at y 0.5 and the box spans y 0 to 1.
	/// </summary>
	static Collider Box(GameObject o, Vector3 size, bool trigger = false)
	{
		Collider c = o.AddComponent<Collider>();
		c.size = size;
		c.center = new Vector3(0, size.y / 2, 0);
		c.isTrigger = trigger;
		return c;
	}

	static Rigidbody Body(GameObject o, float mass, Vector3 size, float drag = 0)
	{
		Box(o, size);
		Rigidbody rb = o.AddComponent<Rigidbody>();
		rb.mass = mass;
		rb.drag = drag;
		return rb;
	}

	/// <summary>
	/// A duration of 1 means a non-looping system counts as playing for one second after Play.
	/// </summary>
	static ParticleSystem Particles(string name, Transform parent, bool loop = true)
	{
		ParticleSystem ps = Make(name, parent: parent).AddComponent<ParticleSystem>();
		ps.loop = loop;
		ps.duration = 1;
		return ps;
	}

	// every particle system field that the scene leaves empty gets its own child
	static void AllParticles(Component script)
	{
		// Fields the scene has already filled are skipped. That is why explicit assignments, such
		// as explosionParticles, come before the call. Each empty field gets a child named after
		// the field.
		foreach (var f in script.GetType().GetFields().Where(f => f.FieldType == typeof(ParticleSystem) && f.GetValue(script) == null))
			f.SetValue(script, Particles(f.Name, script.transform));
	}

	/// <summary>
	/// The tag matters more than the name here, since scripts such as CarExternalInput.Start look
	/// these sounds up by tag.
	/// </summary>
	static AudioSource Sound(string name, string tag = "Untagged", Transform parent = null) => Make(name, tag, parent).AddComponent<AudioSource>();

	/// <summary>
	/// With childRenderer the MeshRenderer sits on a child named name plus Body, not on the
	/// returned model itself. Either way the given texture goes on that renderer's material.
	/// </summary>
	static Transform Model(string name, Transform parent, Texture texture, bool childRenderer = false)
	{
		GameObject model = Make(name, parent: parent);
		GameObject mesh = childRenderer ? Make(name + "Body", parent: model.transform) : model;
		mesh.AddComponent<MeshRenderer>().material.mainTexture = texture;
		return model.transform;
	}

	/// <summary>
	/// Each collection has 30 entries, indexed 0 to 29.
	/// </summary>
	static T[] Thirty<T>(System.Func<int, T> make) => Enumerable.Range(0, 30).Select(make).ToArray();

	static GameObject Prefab(string name, string tag = "Untagged")
	{
		GameObject o = Make(name, tag);
		Host.Prefab(o);
		return o;
	}

	/// <summary>
	/// The tag admob is what GUIScript.gameOver looks up to send showAd.
	/// </summary>
	static Transform AdmobPrefab()
	{
		GameObject admob = Prefab("admob", "admob");
		admob.AddComponent<admobScript>();
		return admob.transform;
	}

	static IAPscript Unibill(GameObject o)
	{
		IAPscript iap = o.AddComponent<IAPscript>();
		iap.styleKoop = new GUIStyle();
		iap.styleMsg = new GUIStyle();
		return iap;
	}

	/// <summary>
	/// The title GUI is shown, and the age canvas carries both LoadSceneToMain and its Slider. Both
	/// scripts and the sceneLoader get the same canvas and title objects.
	/// </summary>
	public static void AgeGate()
	{
		GameObject title = Make("bootGUI");
		bootGUI boot = title.AddComponent<bootGUI>();
		boot.styleText1 = new GUIStyle();
		boot.styleText2 = new GUIStyle();
		boot.showGUI = true;
		GameObject canvas = Make("ageCanvas");
		LoadSceneToMain confirm = canvas.AddComponent<LoadSceneToMain>();
		confirm.sliderObject = canvas.AddComponent<Slider>();
		confirm.canvasToDisable = canvas;
		confirm.smashyGUI = title;
		// The canvas starts inactive. GameObject.Find in Program only finds active objects, so
		// slider and send commands on ageCanvas work only once something activates it.
		canvas.SetActive(false);
		sceneLoader loader = Make("sceneLoader").AddComponent<sceneLoader>();
		loader.canvasToDisable = canvas;
		loader.smashyGUI = title;
	}

	public static void BootScene()
	{
		// the road north of the start crosses sand, grass and sh1 patches; the ground ends at x = +-300
		float[] edges = { -100, 20, 30, 40, 50, 1100 };
		// Six edges bound five ground strips along z, each centered between its edges with its
		// edge-to-edge length. Ground covers -100 to 20 (center -40, length 120), sand 20 to 30
		// (center 25), grass 30 to 40, sh1 40 to 50, and ground again 50 to 1100 (center 575,
		// length 1050). Each strip sits at y -1 with height 1, so its top is at y 0.
		string[] grounds = { "Untagged", "sand", "grass", "sh1", "Untagged" };
		for (int i = 0; i < grounds.Length; i++)
			Box(Make(grounds[i] == "Untagged" ? "ground" : grounds[i], grounds[i], position: new Vector3(0, -1, (edges[i] + edges[i + 1]) / 2)), new Vector3(600, 1, edges[i + 1] - edges[i]));
		// Each sound's name equals its tag.
		foreach (string tag in new[] { "bushSound", "boemSound", "openSound", "thunderSound" }) Sound(tag, tag);

		GameObject gui = Make("GUI", "mainGui");
		GUIScript guiScript = gui.AddComponent<GUIScript>();
		guiScript.styleScore = new GUIStyle();
		guiScript.styleMsg = new GUIStyle();

		// The MainCamera tag is what Camera.main finds.
		GameObject cam = Make("Main Camera", "MainCamera", position: new Vector3(17, 20, -17));
		cam.AddComponent<Camera>().orthographicSize = 8;
		cameraScript follow = cam.AddComponent<cameraScript>();
		follow.mainScene = true;
		follow.fadeOutTexture = new Texture2D { name = "fade" };
		follow.afstandX = -25;
		follow.afstandZ = 5;

		// the player's car: 30 models a collection, one of them shown
		GameObject main = Make("mainCar", "mainCar");
		// Mass 1000 matches the police and traffic cars.
		Rigidbody rb = Body(main, 1000, CarSize);
		main.AddComponent<CarControl>();
		CarExternalInput car = main.AddComponent<CarExternalInput>();
		car.rb = rb;
		car.guiObject = gui;
		car.mainCam = cam.transform;
		// Start and current health both begin at 100.
		car.startHealth = car.carHealth = 100;
		car.damageConstant = 1;
		car.blackTex = new Texture { name = "black" };
		// Only the model matching the saved car and collection is left active by
		// CarExternalInput.Start. The second collection keeps its renderer on a child of each
		// model.
		car.car = Thirty(i => Model("car" + i, main.transform, new Texture { name = "car" + i }));
		car.car2 = Thirty(i => Model("car2_" + i, main.transform, new Texture { name = "car2_" + i }, true));
		car.car3 = Thirty(i => Model("car3_" + i, main.transform, new Texture { name = "car3_" + i }));
		car.motorPower = Thirty(i => 1f);
		car.motorPower2 = Thirty(i => 1.2f);
		car.motorPower3 = Thirty(i => 0.8f);
		// The left and right spark systems are the ones travelTime turns off.
		car.vonkjes = new[] { Particles("vonkjeLeft", main.transform), Particles("vonkjeRight", main.transform) };
		car.bliksemLight = Make("bliksemLight", parent: main.transform);
		// The lightning light starts off; travelTime switches it on.
		car.bliksemLight.SetActive(false);
		car.blubSound = Sound("blubSound", parent: main.transform);
		// The oil drop is a prefab with a flat trigger box and oilTrigger. It is scaled to 0.3
		// across, so its 1 by 1 box covers 0.3 by 0.3 in the world. setValues uses it for car 27
		// of the third collection.
		GameObject oil = Prefab("oilDrop");
		oil.transform.localScale = new Vector3(0.3f, 1, 0.3f);
		Box(oil, new Vector3(1, 0.2f, 1), true);
		oil.AddComponent<oilTrigger>();
		car.oilDrop = oil.transform;
		car.explosionParticles = Particles("explosion", main.transform, false);
		AllParticles(car);
		// The trigger box is 0.1 larger each way than the 1.5 by 2.5 body.
		Box(Make("carTrigger", "carTrigger", main.transform), new Vector3(1.6f, 1, 2.6f), true);
		// Sits 5 units ahead of the car's origin.
		Make("mainCarTarget", "mainCarTarget", main.transform, new Vector3(0, 0, 5));
		checkGroundmaterial ground = main.AddComponent<checkGroundmaterial>();
		// The rear wheels sit 0.6 to each side and 0.9 behind the origin.
		ground.RR = Make("wheelRR", parent: main.transform, position: new Vector3(0.6f, 0.4f, -0.9f)).AddComponent<WheelCollider>();
		ground.RL = Make("wheelRL", parent: main.transform, position: new Vector3(-0.6f, 0.4f, -0.9f)).AddComponent<WheelCollider>();
		AllParticles(ground);
		GameObject snow = Make("snow");
		// Snow starts with emission off.
		snow.AddComponent<ParticleSystem>().enableEmission = false;
		snow.AddComponent<enableSneeuw>();

		// Santa rides on car 1 of the first collection
		SantaScript santa = Make("santa", parent: car.car[1], position: new Vector3(0, 1, 0)).AddComponent<SantaScript>();
		santa.arm = new[] { Make("armLeft", parent: santa.transform), Make("armRight", parent: santa.transform) };
		// Four gift prefabs, each a mass-1 body with a 0.4 cube collider.
		santa.kadoPrefab = Enumerable.Range(0, 4).Select(i => { GameObject kado = Prefab("kado" + i); Body(kado, 1, new Vector3(0.4f, 0.4f, 0.4f)); return kado; }).ToArray();
		santa.gooiKracht = 100;
		// the rocket bus is car 28 of the second collection, the boom bus car 28 of the third
		GameObject launcher = Make("rocketLauncher", "rocketLauncher", car.car2[28]);
		launcher.AddComponent<Animator>();
		GameObject boomBus = Make("boomBus", "boomBus", car.car3[28]);
		// Firing the boomBus trigger on this Animator sends playParticles to the boomBus object.
		// That is how boombusScript's particles start.
		boomBus.AddComponent<Animator>().events["boomBus"] = new[] { "playParticles" };
		boomBus.AddComponent<boombusScript>().boomParticles = Particles("boomParticles", boomBus.transform, false);

		// At x 6, beside the start, turned 180 degrees to face the other way. Its body is tagged
		// _policeCar, while the trigger child below carries policeCar.
		GameObject police = Make("policeCar", "_policeCar", position: new Vector3(6, 0, 0));
		police.transform.eulerAngles = new Vector3(0, 180, 0);
		Body(police, 1000, CarSize);
		police.AddComponent<CarControl>();
		CarExternalInput cop = police.AddComponent<CarExternalInput>();
		cop.police = true;
		cop.rb = police.GetComponent<Rigidbody>();
		cop.carToFollow = main.transform;
		cop.guiObject = gui;
		cop.policeCarAudio = Sound("siren", parent: police.transform);
		cop.startTex = new Texture { name = "police" };
		cop.blackTex = car.blackTex;
		cop.policeMesh = Model("policeMesh", police.transform, cop.startTex).gameObject;
		// The police car starts with 300 health, three times the player's.
		cop.startHealth = cop.carHealth = 300;
		cop.damageConstant = 1;
		cop.motorPower = new[] { 0.5f };
		// Empty arrays, not null, for the model collections.
		cop.car = cop.car2 = cop.car3 = new Transform[0];
		cop.vonkjes = new ParticleSystem[0];
		Box(Make("policeTrigger", "policeCar", police.transform), new Vector3(1.6f, 1, 2.6f), true);
		AllParticles(cop);
		// The police car starts inactive.
		police.SetActive(false);

		// The traffic car starts at x -20, facing the default direction.
		GameObject traffic = Make("trafficCar", "_trafficCar", position: new Vector3(-20, 0, 0));
		Body(traffic, 1000, CarSize);
		traffic.AddComponent<CarControl>();
		traffic.AddComponent<AudioSource>();
		TrafficContoller trafficCar = traffic.AddComponent<TrafficContoller>();
		trafficCar.policeMesh = Model("trafficMesh", traffic.transform, new Texture { name = "traffic" }).gameObject;
		trafficCar.blackTex = car.blackTex;
		trafficCar.startHealth = trafficCar.carHealth = 100;
		trafficCar.damageConstant = 1;
		trafficCar.motorPower = new[] { 1f };
		AllParticles(trafficCar);

		// on the road: a bush, a fence, the explosive and the wall; beside it a big fence and the bumper
		GameObject bush = Make("bush", position: new Vector3(0, 0, 70));
		Box(bush, new Vector3(2, 2, 2), true);
		bushTrigger bushScript = bush.AddComponent<bushTrigger>();
		bushScript.treeMesh = Make("treeMesh", parent: bush.transform);
		bushScript.treeMesh.AddComponent<MeshRenderer>();
		bushScript.bushParticles = Particles("bushParticles", bush.transform);
		// Fences are light, dragging bodies: 50 and 200 mass with drag 1.
		Body(Make("hek", "hek", position: new Vector3(0, 0, 100)), 50, new Vector3(3, 1, 0.3f), 1);
		Body(Make("hekBig", "hekBig", position: new Vector3(12, 0, 100)), 200, new Vector3(6, 2, 0.3f), 1);
		GameObject explosive = Make("explosive", position: new Vector3(0, 0, 140));
		Body(explosive, 100, Vector3.one);
		boomScript boom = explosive.AddComponent<boomScript>();
		boom.ps = Particles("boomParticles", explosive.transform, false);
		// Blast power for boomScript.
		boom.power = 500000;
		boom.cantSelf = true;
		Box(Make("wall", "obstacle", position: new Vector3(0, 0, 300)), new Vector3(20, 2, 1));
		// The bumper is a child of flipper at (6, 0, 30), offset locally by (-0.025, 0.25, 1.375).
		GameObject bumper = Make("bumper", parent: Make("flipper", position: new Vector3(6, 0, 30)).transform, position: new Vector3(-0.025f, 0.25f, 1.375f));
		Box(bumper, new Vector3(3, 1, 3), true);
		bumper.AddComponent<flipperScript>();
		// Placed at x 400, beyond the ground's x edge at 300, and raised to y 1.
		GameObject roadblock = Make("roadblock", position: new Vector3(400, 1, 0));
		Body(roadblock, 100, new Vector3(3, 1, 1));
		roadblock.AddComponent<disableRoadblock>();
		GameObject coins = Make("coins");
		// Three coins at x -5, z 10, 12 and 14, all children of coins.
		coins.AddComponent<animalScript>().munt = Enumerable.Range(0, 3).Select(i => Make("munt" + i, parent: coins.transform, position: new Vector3(-5, 1, 10 + 2 * i)).transform).ToArray();
		// Sparks have no parent and play at once. Being non-looping with duration 1, they stop
		// counting as playing after one second.
		ParticleSystem sparks = Particles("sparks", null, false);
		sparks.Play();
		sparks.gameObject.AddComponent<destroyParticles>();

		GameObject omgeving = Make("omgevingManager");
		omgeving.AddComponent<omgevingManager>();
		GameObject trafficManager = Make("trafficManager");
		trafficManager.AddComponent<trafficManager>();
		eventManager events = Make("eventManager").AddComponent<eventManager>();
		// eventManager is wired to the prefabs and to the main objects of this scene: the GUI,
		// camera, cars and both managers.
		events.admob = AdmobPrefab();
		GameObject unibill = Prefab("unibill", "unibill");
		Unibill(unibill);
		events.unibill = unibill.transform;
		events.GPGS = Prefab("gpgs", "gpgs").transform;
		events.omgevingManager = omgeving.transform;
		events.GUIObject = gui.transform;
		events.policeCar = police.transform;
		events.mainCamera = cam.transform;
		events.mainCar = main.transform;
		events.trafficManager = trafficManager.transform;
	}

	public static void CarSelect()
	{
		GameObject cam = Make("Main Camera", "MainCamera", position: new Vector3(0, 3.6f, -10));
		cam.AddComponent<Camera>();
		// As in BootScene, each sound's name equals its tag.
		foreach (string tag in new[] { "tikSound", "btnPress", "btnPressError", "btnRelease" }) Sound(tag, tag);

		GameObject selectorObject = Make("carSelector");
		carSelector selector = selectorObject.AddComponent<carSelector>();
		Texture locked = new Texture { name = "locked" };
		selector.carTexture = Thirty(i => new Texture { name = "car" + i });
		selector.carTexture2 = Thirty(i => new Texture { name = "car2_" + i });
		selector.carTexture3 = Thirty(i => new Texture { name = "car3_" + i });
		// All 90 models start with the locked texture; the loop below swaps in real textures for
		// the owned ones.
		selector.car = Thirty(i => Model("car" + i, null, locked));
		selector.car2 = Thirty(i => Model("car2_" + i, null, locked));
		selector.car3 = Thirty(i => Model("car3_" + i, null, locked));
		// Rarity counts add up to 30 per collection: 10 green, 10 blue, 6 purple and 4 gold.
		selector.greenAmount = 10;
		selector.blueAmount = 10;
		selector.purpleAmount = 6;
		selector.goldAmount = 4;
		// the common cars come owned
		selector.key = Thirty(i => i < selector.greenAmount);
		selector.key2 = Thirty(i => i < selector.greenAmount);
		selector.key3 = Thirty(i => i < selector.greenAmount);
		// Owned cars show their own texture in each collection.
		for (int i = 0; i < selector.greenAmount; i++)
		{
			selector.car[i].renderer.material.mainTexture = selector.carTexture[i];
			selector.car2[i].renderer.material.mainTexture = selector.carTexture2[i];
			selector.car3[i].renderer.material.mainTexture = selector.carTexture3[i];
		}
		// The chained assignment gives all three collections one shared array, named car 0 to car
		// 29. The description arrays are shared the same way.
		selector.carName = selector.carName2 = selector.carName3 = Thirty(i => "car " + i);
		selector.carDescription = selector.carDescription2 = selector.carDescription3 = Thirty(i => "");
		// All preview velocities are zero.
		selector.velocity = new Vector3[30];
		selector.velocity2 = new Vector3[30];
		selector.velocity3 = new Vector3[30];
		selector.mainCam = cam.transform;
		selector.targetScale = new Vector3(1.5f, 1.5f, 1.5f);
		selector.targetScaleBasis = Vector3.one;
		// Rarity colors as RGBA in Vector4.
		selector.greenC = new Vector4(0.2f, 0.6f, 0.2f, 1);
		selector.blueC = new Vector4(0.2f, 0.3f, 0.8f, 1);
		selector.purpleC = new Vector4(0.5f, 0.2f, 0.7f, 1);
		selector.goldC = new Vector4(0.9f, 0.7f, 0.1f, 1);

		GameObject button = Make("button");
		btnSelectScript buttonScript = button.AddComponent<btnSelectScript>();
		GameObject art = Make("buttonArt", parent: button.transform);
		// The button's art child gets a RectTransform.
		buttonScript.btnChild = art.AddComponent<RectTransform>();

		// This unibill object lives in the scene with IAPscript ready to sell and show.
		// admobCreator gets a separate prefab with the same name and tag.
		IAPscript iap = Unibill(Make("unibill", "unibill"));
		iap.carSelector = selectorObject;
		iap.tekoop = true;
		iap.canShow = true;

		admobCreator creator = Make("admobCreator").AddComponent<admobCreator>();
		creator.admob = AdmobPrefab();
		GameObject unibill = Prefab("unibill", "unibill");
		Unibill(unibill);
		creator.unibill = unibill.transform;
	}
}
