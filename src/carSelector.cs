/*
 * Runs a swipeable car-selection screen with three rows (collections) of equally many cars, each
 * row split into green, blue, purple and gold bands. Start lays the cars out, shows unlocked
 * textures from prefs and points the camera at the saved car. Each Update finds the band of
 * selectedCar and fades the background to its colour, moves the camera by drag, fling or a lerp
 * onto the chosen car, and enlarges the car within 1.25 of the camera's x. It also picks the row
 * from camera height and saves the choice when that car is unlocked. Camera position is the shared
 * state: touch writes it, and selection, row and band are read back from it.
 */
using UnityEngine;
using System.Collections;

public class carSelector : MonoBehaviour
{
	public Texture[] carTexture;
	public Texture[] carTexture2;
	public Texture[] carTexture3;
	public Transform[] car;
	public Transform[] car2;
	public Transform[] car3;
	/// <summary>
	/// key[i] is true when car i of the first row is unlocked; key2 and key3 do the same for the
	/// other rows and are read before saving the choice.
	/// </summary>
	public bool[] key;
	public bool[] key2;
	public bool[] key3;
	public string[] carName;
	public string[] carName2;
	public string[] carName3;
	public string[] carDescription;
	public string[] carDescription2;
	public string[] carDescription3;
	public Transform mainCam;
	public Transform rarityObject;
	public Vector3 targetScale;
	public Vector3 targetScaleBasis;
	/// <summary>
	/// SmoothDamp velocity per car, one array per row; each needs car.Length entries because Update
	/// indexes them with the car loop.
	/// </summary>
	public Vector3[] velocity;
	public Vector3[] velocity2;
	public Vector3[] velocity3;
	/// <summary>
	/// Index within a row, not across rows; Update sets it to whichever car sits under the camera.
	/// </summary>
	public int selectedCar;
	public bool continueMove;
	public bool moveTo;
	/// <summary>
	/// Fling speed left after a release; Update decays it each frame and stops it below 0.001.
	/// </summary>
	public float moveSpeed;
	float glassDelta;
	float glassDeltaY;
	float dt;
	int carNr;
	Color bgColor;
	public float smoothTime = 0.3F;
	public bool green;
	public bool blue;
	public bool purple;
	public bool gold;
	/// <summary>
	/// Band sizes in index order: green first, then blue, purple, gold. Their sum should equal
	/// car.Length.
	/// </summary>
	public int greenAmount=3,blueAmount,purpleAmount,goldAmount;
	public Vector4 greenC,blueC,purpleC,goldC;
	public string rarity="common";
	/// <summary>
	/// Row index: 0, 1 or 2, written back from camera height in Update.
	/// </summary>
	public int collection;
	public int spinSpeed=15;
	GameObject tikSound;
		
	void Start()
	{
		tikSound=GameObject.FindGameObjectWithTag("tikSound");
		carNr=PlayerPrefs.GetInt("car");
		collection=PlayerPrefs.GetInt("collection");
		int extra=0;
		for (int i=0; i<car.Length; i++) 
		{
			// One empty slot is inserted before each new band, so the slot is i plus the bands
			// passed. With greenAmount 3 and blueAmount 2, car 3 lands at (3+1)*2.5=10 and car 5
			// at (5+2)*2.5=17.5. Rows sit at y 0, -2 and -4.
			if(i==greenAmount || i==blueAmount+greenAmount || i==purpleAmount+blueAmount+greenAmount)
			{
				extra++;
			}
			car[i].transform.position=new Vector3((i+extra)*2.5f,0,0);
			car2[i].transform.position=new Vector3((i+extra)*2.5f,-2f,0);
			car3[i].transform.position=new Vector3((i+extra)*2.5f,-4f,0);
			// The pref key is the row prefix plus carLock plus the index. A value of 1 swaps in
			// the real texture and marks the car owned.
			if(PlayerPrefs.GetInt("carLock"+i.ToString("F0"))==1)
			{
				car[i].renderer.material.mainTexture=carTexture[i];
				key[i]=true;
			}
			if(PlayerPrefs.GetInt("2carLock"+i.ToString("F0"))==1)
			{
				car2[i].renderer.material.mainTexture=carTexture2[i];
				key2[i]=true;
			}
			if(PlayerPrefs.GetInt("3carLock"+i.ToString("F0"))==1)
			{
				car3[i].renderer.material.mainTexture=carTexture3[i];
				key3[i]=true;
			}
		}
		// Same gap count as the layout loop, so the camera x lands on the saved car's slot.
		if(carNr<greenAmount)
		{
			extra=0;
		}
		else if(carNr<greenAmount+blueAmount)
		{
			extra=1;
		}
		else if(carNr<greenAmount+blueAmount+purpleAmount)
		{
			extra=2;
		}
		else
		{
			extra=3;
		}
		if(collection==0)
		{
			mainCam.transform.position=new Vector3((carNr+extra)*2.5f,mainCam.transform.position.y,mainCam.transform.position.z);
		}
		else if(collection==1)
		{
			// Heights 1 and -1 fall in the ranges Update uses to pick rows 1 and 2, so the saved
			// row stays selected.
			mainCam.transform.position=new Vector3((carNr+extra)*2.5f,1f,mainCam.transform.position.z);
		}
		else if(collection==2)
		{
			mainCam.transform.position=new Vector3((carNr+extra)*2.5f,-1f,mainCam.transform.position.z);
		}
		if(greenAmount+blueAmount+purpleAmount+goldAmount!=car.Length)
		{
			Debug.LogError("amount of cars are not equal to the amount of cars devided into colors");
		}
	}
	
	/// <summary>
	/// Finds the band from cumulative band sizes: with green 3 and blue 2, index 4 is blue and 5 is
	/// purple or later. It calls setTrue only when that flag is not already set, so the colour
	/// coroutine restarts only on a band change.
	/// </summary>
	void checkColor()
	{
		if(selectedCar<greenAmount)
		{
			if(!green)
			{
				setTrue(ref green);
				bgColor=new Color(greenC.x,greenC.y,greenC.z,greenC.w);

			}
		}
		else if(selectedCar<greenAmount+blueAmount)
		{
			if(!blue)
			{
				setTrue(ref blue);
				bgColor=new Color(blueC.x,blueC.y,blueC.z,blueC.w);

			}
		}
		else if(selectedCar<greenAmount+blueAmount+purpleAmount)
		{
			if(!purple)
			{
				setTrue(ref purple);
				bgColor=new Color(purpleC.x,purpleC.y,purpleC.z,purpleC.w);

			}
		}
		else
		{
			if(!gold)
			{
				setTrue(ref gold);
				bgColor=new Color(goldC.x,goldC.y,goldC.z,goldC.w);
			}
		}
	}
	
	void setTrue(ref bool colorToSet)
	{
		// All four flags are cleared before the one passed by ref is set, so only one band is
		// active afterwards.
		green=blue=purple=gold=false;
		colorToSet=true;
		// Each band change stops the previous endless coroutine and starts one that lerps
		// toward the new bgColor.
		StopAllCoroutines();
		StartCoroutine(colorShift());
		// setRarity reads the flags and must run after they change.
		setRarity();
	}
	
	void setRarity()
	{
		if(green)
		{
			rarity="common";
		}
		else if(blue)
		{
			rarity="rare";
		}
		else if(purple)
		{
			rarity="epic";
		}
		else
		{
			rarity="legendary";
		}
	}
	
	/// <summary>
	/// Never ends; each step closes a Time.deltaTime share of the remaining gap. At 0.016 that is
	/// about 1.6% per step, so the colour eases in.
	/// </summary>
	IEnumerator colorShift() 
	{
		while(true)
		{
			Color currentColor=Camera.main.backgroundColor;
			Camera.main.backgroundColor = Color.Lerp(currentColor,bgColor, Time.deltaTime);
			yield return new WaitForSeconds(0.01f);
		}
	}		

	void Update()
	{
		// Runs before the car loop, so colorIncrease below uses the selectedCar chosen in the
		// previous frame.
		checkColor();
		if(continueMove)
		{
			// After release the camera slides moveSpeed*20 per frame while moveSpeed loses
			// 5*deltaTime of itself. Under 0.001 the fling ends and moveTo takes over.
			mainCam.transform.localPosition=new Vector3(mainCam.transform.localPosition.x-moveSpeed*20,mainCam.transform.localPosition.y,mainCam.transform.localPosition.z);
			if(Mathf.Abs(moveSpeed)>0f)
				moveSpeed-=moveSpeed*Time.deltaTime*5;
			if(Mathf.Abs(moveSpeed)<0.001)
			{
				moveSpeed=0;
				moveTo=true;
			}
		}
		// Band index equals the gaps before selectedCar, as extra does in Start, so the target x
		// is (selectedCar+band)*2.5.
		int colorIncrease=0;
		if(green)
		{
			colorIncrease=0;
		}
		else if(blue)
		{
			colorIncrease=1;
		}
		else if(purple)
		{
			colorIncrease=2;
		}
		else if(gold)
		{
			colorIncrease=3;
		}
		if(moveTo)
		{
			if(collection==0)
			{
				// The target heights 3.6, 1.8 and -0.5 stay inside the ranges the row check below
				// maps to rows 0, 1 and 2.
				mainCam.transform.position=new Vector3(Mathf.Lerp(mainCam.transform.position.x,(selectedCar + colorIncrease) * 2.5f,Time.deltaTime*2),Mathf.Lerp(mainCam.transform.position.y,3.6f,Time.deltaTime*2),mainCam.transform.position.z);
			}
			else if(collection==1)
			{
				mainCam.transform.position=new Vector3(Mathf.Lerp(mainCam.transform.position.x,(selectedCar + colorIncrease) * 2.5f,Time.deltaTime*2),Mathf.Lerp(mainCam.transform.position.y,1.8f,Time.deltaTime*2),mainCam.transform.position.z);
			}
			else if(collection==2)
			{
				mainCam.transform.position=new Vector3(Mathf.Lerp(mainCam.transform.position.x,(selectedCar + colorIncrease) * 2.5f,Time.deltaTime*2),Mathf.Lerp(mainCam.transform.position.y,-0.5f,Time.deltaTime*2),mainCam.transform.position.z);
			}
		}
		for (int i=0; i<car.Length; i++) 
		{
			car[i].transform.Rotate(Vector3.up * Time.deltaTime*spinSpeed);
			car2[i].transform.Rotate(Vector3.up * Time.deltaTime*spinSpeed);
			car3[i].transform.Rotate(Vector3.up * Time.deltaTime*spinSpeed);
			if(collection==0)
			{
				// Every row is tested against the first row's x, which holds because all rows
				// share x. A threshold of half the 2.5 spacing leaves at most one car in range.
				if(Mathf.Abs(car[i].transform.position.x-mainCam.transform.position.x)<1.25f)
				{
					car[i].transform.localScale=Vector3.SmoothDamp(car[i].transform.localScale, targetScale, ref velocity[i], smoothTime/2);
					// The centred car is raised and pulled toward z -4; the rest return to their
					// row height at z 0.
					car[i].position=new Vector3(car[i].position.x,2f,-4f);
					if(i!=selectedCar)
					{
						selectedCar=i;
						// The tick plays only when the centred car changes.
						tikSound.audio.Play();
					}
				}
				else
				{
					car[i].transform.localScale=Vector3.SmoothDamp(car[i].transform.localScale, targetScaleBasis, ref velocity[i], smoothTime/2);
					car[i].position=new Vector3(car[i].position.x,0,0);
				}
			}
			else if(collection==1)
			{
				if(Mathf.Abs(car[i].transform.position.x-mainCam.transform.position.x)<1.25f)
				{
					car2[i].transform.localScale=Vector3.SmoothDamp(car2[i].transform.localScale, targetScale, ref velocity2[i], smoothTime/2);
					car2[i].position=new Vector3(car2[i].position.x,0,-4f);
					if(i!=selectedCar)
					{
						selectedCar=i;
						tikSound.audio.Play();
					}
				}
				else
				{
					car2[i].transform.localScale=Vector3.SmoothDamp(car2[i].transform.localScale, targetScaleBasis, ref velocity2[i], smoothTime/2);
					car2[i].position=new Vector3(car2[i].position.x,-2f,0);
				}
			}
			else if(collection==2)
			{
				if(Mathf.Abs(car[i].transform.position.x-mainCam.transform.position.x)<1.25f)
				{
					car3[i].transform.localScale=Vector3.SmoothDamp(car3[i].transform.localScale, targetScale, ref velocity3[i], smoothTime/2);
					car3[i].position=new Vector3(car3[i].position.x,-2f,-4f);
					if(i!=selectedCar)
					{
						selectedCar=i;
						tikSound.audio.Play();
					}
				}
				else
				{
					car3[i].transform.localScale=Vector3.SmoothDamp(car3[i].transform.localScale, targetScaleBasis, ref velocity3[i], smoothTime/2);
					car3[i].position=new Vector3(car3[i].position.x,-4f,0);
				}
			}
		}
		// Above 2.5 is row 0, above 0 is row 1, otherwise row 2; the two unselected rows shrink to
		// half the base scale.
		if(mainCam.transform.position.y>2.5f)
		{
			collection=0;
			for (int i=0; i<car.Length; i++) 
			{
				car2[i].transform.localScale=Vector3.SmoothDamp(car2[i].transform.localScale, targetScaleBasis/2, ref velocity2[i], smoothTime/2);
				car2[i].position=new Vector3(car2[i].position.x,-2f,0);
			}
			for (int i=0; i<car.Length; i++) 
			{
				car3[i].transform.localScale=Vector3.SmoothDamp(car3[i].transform.localScale, targetScaleBasis/2, ref velocity3[i], smoothTime/2);
				car3[i].position=new Vector3(car3[i].position.x,-4f,0);
			}
		}
		else if(mainCam.transform.position.y>0f)
		{
			collection=1;
			for (int i=0; i<car.Length; i++) {
				car[i].transform.localScale=Vector3.SmoothDamp(car[i].transform.localScale, targetScaleBasis/2f, ref velocity[i], smoothTime/2);
				car[i].position=new Vector3(car[i].position.x,0,0);
			}
			for (int i=0; i<car.Length; i++) {
				car3[i].transform.localScale=Vector3.SmoothDamp(car3[i].transform.localScale, targetScaleBasis/2f, ref velocity3[i], smoothTime/2);
				car3[i].position=new Vector3(car3[i].position.x,-4f,0);
			}

		}
		else
		{
			collection=2;
			for (int i=0; i<car.Length; i++) {
				car[i].transform.localScale=Vector3.SmoothDamp(car[i].transform.localScale, targetScaleBasis/2f, ref velocity[i], smoothTime/2);
				car[i].position=new Vector3(car[i].position.x,0,0);
			}
			for (int i=0; i<car.Length; i++) {
				car2[i].transform.localScale=Vector3.SmoothDamp(car2[i].transform.localScale, targetScaleBasis/2f, ref velocity2[i], smoothTime/2);
				car2[i].position=new Vector3(car2[i].position.x,-2f,0);
			}
		}
		if(Input.touchCount>0)
		{
			Touch touch=Input.touches[0];
			switch (touch.phase) 
			{
				case TouchPhase.Began:
					continueMove=false;
					moveSpeed=0;
					glassDelta=glassDeltaY=0;
					moveTo=false;
					break;
				case TouchPhase.Moved:
					// The frame time divided by the touch time makes drag speed independent of
					// touch-event rate. A zero, NaN or infinite ratio, as when touch.deltaTime is
					// 0, falls back to 1.
					dt = Time.deltaTime / touch.deltaTime;
					if(dt == 0 || float.IsNaN(dt) || float.IsInfinity(dt))
						dt = 1;
					// Dividing by screen width makes a full-width drag at dt 1 give glassDelta 1,
					// which the *10 below turns into 10 units, four car slots. Vertical drag is
					// also divided by width.
					glassDelta = touch.deltaPosition.x * dt / Screen.width;
					// Vertical movement applies only when the swipe is mostly vertical.
					if(Mathf.Abs(touch.deltaPosition.y)>Mathf.Abs(touch.deltaPosition.x))
						glassDeltaY = touch.deltaPosition.y * dt / Screen.width; 
					else
						glassDeltaY = 0;
					mainCam.transform.localPosition=new Vector3(mainCam.transform.localPosition.x-glassDelta*10,mainCam.transform.localPosition.y-glassDeltaY*10,mainCam.transform.localPosition.z);
					break;
				case TouchPhase.Ended:
					continueMove=true;
					// With the *20 in the fling step, the first frame after release moves 14 times
					// the last drag step.
					moveSpeed=glassDelta*0.7f;
					break;
			}
		}
		else
		{
			// With no touch the camera springs back into x 0 to (car.Length+2)*2.5 and y -0.8 to
			// 3.6. The upper x is the last car's slot: index car.Length-1 plus three band gaps.
			if(mainCam.transform.position.x<0f)
			{
				mainCam.transform.position=new Vector3(Mathf.Lerp(mainCam.transform.position.x,0f,Time.deltaTime*20),mainCam.transform.position.y,mainCam.transform.position.z);

			}
			else if(mainCam.transform.position.x>2.5f*(car.Length+2))
			{
				mainCam.transform.position=new Vector3(Mathf.Lerp(mainCam.transform.position.x,(car.Length+2)*2.5f,Time.deltaTime*20),mainCam.transform.position.y,mainCam.transform.position.z);
				
			}
			if(mainCam.transform.position.y>3.6f)
			{
				mainCam.transform.position=new Vector3(mainCam.transform.position.x,Mathf.Lerp(mainCam.transform.position.y,3.6f,Time.deltaTime*20),mainCam.transform.position.z);
			}
			else if(mainCam.transform.position.y<-0.8f)
			{
				mainCam.transform.position=new Vector3(mainCam.transform.position.x,Mathf.Lerp(mainCam.transform.position.y,-0.8f,Time.deltaTime*20),mainCam.transform.position.z);

			}

		}
		// Only an owned car is stored for the game, which reads it from the same prefs.
		if((collection==0 && key[selectedCar]) || (collection==1 && key2[selectedCar]) || (collection==2 && key3[selectedCar]))
		{
			PlayerPrefs.SetInt("car",selectedCar);
			PlayerPrefs.SetInt("collection",collection);
		}
	}
}
