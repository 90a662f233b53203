using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Test camera manager for test scenes.
/// </summary>
public class TestCamera : MonoBehaviour {
		
	public GameObject[] pos;
	public int StartPos;
	public float distance = 6.0f;
	public float height = 2f;
	public float heightOffset = 0.75f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float minimumFOV = 50f;
	public float maximumFOV = 70f;
	public float maximumTilt = 15f;
	
	public Transform playerCar;
	Rigidbody playerRigid;
	Camera cam;
	float defaultHeight;
	float tiltAngle;
	GameObject[][] taggedObjects;
	string[] tagNames;
	public string[] TargetsTagNames;
	int[] tagEnds;
	int runningTotal;
	int totalSizeOfTargets;
	GameObject[] Targets;
	RCCCarControllerV2 scriptCar;
	float timing = 0;
	bool resetTimer = true;
	public float TimeToChangeFirstTarget = 5f;
	public float TimeToChangeNextTarget = 15f;
	bool timeToChange = false;
	bool firstRun = false;
	RCCCamManager camManage;
	// Use this for initialization
	void Start (){
		
		// ONLY PICK A TARGET IF NONE WAS ASSIGNED
		if(!playerCar){
			//GET ALL TARGETS NAMES
			if(TargetsTagNames.Length > 0){
				tagNames = new string[TargetsTagNames.Length];
				for(int i = 0; i < TargetsTagNames.Length; i++){
					tagNames[i] = TargetsTagNames[i];
				}
			}else{
				tagNames = new string[]{"Player"}; //DEFAULT PLAYER TAG
			}

			taggedObjects = new GameObject[tagNames.Length][]; //GAMEOBJECT ARRAY DECLARED WITH TAG COUNT
			tagEnds = new int[tagNames.Length]; // SIZE WITH TAG COUNT
			totalSizeOfTargets = 0; //TO FIND AVAILABLE TARGET SIZE
			runningTotal = 0;
			// Counts every tag first so Targets can be sized once before it is filled.
			for(int i = 0; i < tagNames.Length;i++){ //FIRST ADD ALL TARGET SIZES TO totalSizeOfTargets
				int s = GameObject.FindGameObjectsWithTag(tagNames[i]).Length; //FIND GAMEOBJECTS WITH tagNames[i]
				totalSizeOfTargets = totalSizeOfTargets + s; //ADD TO TOTAL SIZE
			}

			// IF ANY VEHICLE AVAILABE
			if(totalSizeOfTargets!= 0){
				Targets = new GameObject[totalSizeOfTargets]; //DECLARE TARGETS SIZE AS totalSizeOfTargets
				// TAKE TARGETS BY TAGS
				for(int z = 0; z < tagNames.Length;z++){
					int size = GameObject.FindGameObjectsWithTag(tagNames[z]).Length;
					taggedObjects[z] = GameObject.FindGameObjectsWithTag(tagNames[z]);
					runningTotal += size;
					tagEnds[z] = runningTotal;
					for(int q = 0; q < size; q++){
						if(z==0){
							Targets[q] = taggedObjects[0][q];
						}else{
							
							// tagEnds[z-1] is the running count of earlier tags, so each tag's
							// objects follow the previous tag's. Tags with 3 and 2 objects give
							// tagEnds {3,5} and fill Targets[3..4].
							Targets[q + tagEnds[z-1]] = taggedObjects[z][q];
							
						}
					}
				}
				// CHOOSE RANDOM PLAYER
				playerCar = Targets[Random.Range(0,totalSizeOfTargets)].transform;
			   
			// IF ANY VEHICLES AVAILABLE, OTHERWISE FIND ONE
			}else if(FindObjectOfType<RCCCarControllerV2>()){  //IF its the last vehicle and others destroyed.  Find it.
				playerCar = FindObjectOfType<RCCCarControllerV2> (). transform;
			}else{ // CRITICAL MESSAGE
				Debug.Log ("There aren't any cars with RCCCarControllerV2 in a scene!");
				// playerCar stays unset here; Update and LateUpdate skip their work until
				// FixedUpdate finds a car.
				return;
			}
		}

		
		
		scriptCar = playerCar.GetComponent<RCCCarControllerV2> (); // GETTING RCCCarControllerV2
		// These flags are cleared again on the outgoing car when FixedUpdate switches cars.
		scriptCar.enableBar = true; // ENABLE CRASH BAR FOR FIRST VEHICLE
		scriptCar.restartDashBoard = true; // ENABLE RESTART TASk
		playerRigid = playerCar.GetComponent<Rigidbody>(); // GETTING PLAYER RIGID
		cam = GetComponent<Camera> ();// GET CAMERA FOR TEST CAMERS
		// CONFIG CAMERA MANAGER
		if(GetComponent<RCCCamManager>())
			GetComponent<RCCCamManager>().target = playerCar;
		// IF STARTING POS DEFINED MOVE CAR
		if(StartPos >= 0 && StartPos < pos.Length)
		{
			// A StartPos inside pos moves the car there and keeps the inspector camera values. Any
			// other index, such as -1, takes distance, height and look offset from the car
			// instead.
			playerCar.transform.position = pos[StartPos].transform.position;
		}
		else
		{
			// IF NO STARTING POSITION EXISTIN CAMERAS, IT WORKS ON ENTER TO SCENE
			distance = scriptCar.CamSetD;
			height = scriptCar.CamSetH;
			heightOffset = scriptCar.CamSetA;
		}
	
	}
	
	void Update (){
		if(Input.GetKeyDown(KeyCode.Space) && playerCar){
			// Space lifts the car 5 units straight up.
			playerCar.transform.position = new Vector3(playerCar.transform.position.x , playerCar.transform.position.y + 5, playerCar.transform.position.z );
		}
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.LoadLevel(0);
		
		if(playerCar != null){ // IF PLAYER EXIST
			// Marks that a car existed, so FixedUpdate can tell a destroyed car from one not yet
			// picked.
			firstRun = true; // ENABLE FIRTRUN RESULT VEHICLE RESTARTED OR CHANGED.
			
			// FixedUpdate swaps playerCar without touching playerRigid, so it is refreshed here.
			if(playerRigid != playerCar.GetComponent<Rigidbody>())
				playerRigid = playerCar.GetComponent<Rigidbody>();
			
			// Sideways speed, clamped to ±35 and eased at a rate of 2 per second.
			tiltAngle = Mathf.Lerp (tiltAngle, Mathf.Clamp(-playerCar.InverseTransformDirection (playerRigid.velocity).x, -35f, 35f), Time.deltaTime * 2f);
			
			// FOV runs from minimumFOV to maximumFOV as speed goes 0 to 50 (t = speed*3/150,
			// clamped). At speed 25 the defaults give 60.
			if(!cam)
				cam = GetComponent<Camera> ();
			//DYNAMIC FOV OF CAMERA
			cam.fieldOfView = Mathf.Lerp (minimumFOV, maximumFOV, playerRigid.velocity.magnitude * 3 / 150);
		}
	}
	
	void FixedUpdate(){
		if(!playerCar || timeToChange){ // IF CAR DIED OR CHANGE CAR WANTED weSSENTIALLY RESETTING TARGETS AND PICK NEW ONE FOR 1st cam
			
			// A destroyed car restarts the countdown once.
			if(!playerCar && firstRun){// IF VEHICLE DESTROYED
				firstRun = false; // ENABLE FIRTRUN RESULT VEHICLE RESTARTED OR CHANGED.
				resetTimer = true; // ENABLE TIMER
			}
			// resetTimer is set again after every switch, so cars keep changing every delay.
			if(resetTimer){
				timeToChange = true; // TIME CHANGING VEHICLE ENABLED , THE DELAY DEDICATED BY USER
				timing = 0; // TIMER
				
				resetTimer = false; // disable timer;
			}
			
				timing = timing + Time.deltaTime; //TIMER
			// && binds before ||. A lost car is replaced after TimeToChangeFirstTarget, a living
			// one after TimeToChangeNextTarget; defaults give 5 s and 15 s.
			if(timing > TimeToChangeFirstTarget && !playerCar || timing > TimeToChangeNextTarget && timeToChange){ //IF TIMER TIMEOD THEN CHANGE VEHICEL
				// Flags are cleared on the outgoing car, if there is one, before scriptCar is reassigned below.
				if(scriptCar){
					scriptCar.restartDashBoard = false; // DESTROY CRASH DASBOARD OBJECTS
					scriptCar.enableBar = false; // IF ENABLE BAR , DESTROYS ALL BARS
				}
				resetTimer = true; // ENABLE TIMER
				//NEW PLACEMENT
				//GET ALL TARGETS NAMES
				if(TargetsTagNames.Length > 0){
					tagNames = new string[TargetsTagNames.Length];
					for(int i = 0; i < TargetsTagNames.Length; i++){
						tagNames[i] = TargetsTagNames[i];
					}
				}else{
					tagNames = new string[]{"Player"}; //DEFAULT PLAYER TAG
				}

				taggedObjects = new GameObject[tagNames.Length][]; //GAMEOBJECT ARRAY DECLARED WITH TAG COUNT
				tagEnds = new int[tagNames.Length]; // SIZE WITH TAG COUNT
				totalSizeOfTargets = 0; //TO FIND AVAILABLE TARGET SIZE
				runningTotal = 0;
				for(int i = 0; i < tagNames.Length;i++){ //FIRST ADD ALL TARGET SIZES TO totalSizeOfTargets
					int s = GameObject.FindGameObjectsWithTag(tagNames[i]).Length; //FIND GAMEOBJECTS WITH tagNames[i]
					totalSizeOfTargets = totalSizeOfTargets + s; //ADD TO TOTAL SIZE
				}
				// IF ANY VEHICLE AVAILABE
				if(totalSizeOfTargets!= 0){
					Targets = new GameObject[totalSizeOfTargets]; //DECLARE TARGETS SIZE AS totalSizeOfTargets

					// TAKE TARGETS BY TAGS
					for(int z = 0; z < tagNames.Length;z++){
						int size = GameObject.FindGameObjectsWithTag(tagNames[z]).Length;
						taggedObjects[z] = GameObject.FindGameObjectsWithTag(tagNames[z]);
						runningTotal += size;
						tagEnds[z] = runningTotal;
						for(int q = 0; q < size; q++){
							if(z==0){
								Targets[q] = taggedObjects[0][q];
							}else{
								
								Targets[q + tagEnds[z-1]] = taggedObjects[z][q];
								
							}
						}
					}
						
					// CHOOSE RANDOM PLAYER
					playerCar = Targets[Random.Range(0,totalSizeOfTargets)].transform;

				// IF ANY VEHICLES AVAILABLE, OTHERWISE FIND ONE
				}else if(FindObjectOfType<RCCCarControllerV2>()){
					playerCar = FindObjectOfType<RCCCarControllerV2> (). transform;
				}else{
					// resetTimer is already true, so the next step resets timing and waits a full
					// delay before retrying.
					return;
				}
				// Needs a miniMapManager and an object tagged "HealthBar" in the scene.
				FindObjectOfType<miniMapManager>().starting = true;
				if(GetComponent<RCCCamManager>())
					GetComponent<RCCCamManager>().target = playerCar;
				scriptCar = playerCar.GetComponent<RCCCarControllerV2> (); // GETTING RCCCarControllerV2
				scriptCar.enableBar = true; // ENABLE CRASH BAR FOR FIRST VEHICLE
				scriptCar.HealthBar = GameObject.FindGameObjectWithTag("HealthBar").GetComponent<Scrollbar>();
				scriptCar.restartDashBoard = true; // ENABLE RESTART TASk
			}
		}
	}

	void LateUpdate () {

		//CAMERA STRANGE ROTATION FIX
		if(playerCar != null  && playerRigid != null){
			float speed = playerRigid.transform.InverseTransformDirection(playerRigid.velocity).z * 3f;
			float angle = playerCar.eulerAngles.y; //ANGLE OF CAMERA OFFSET
			float heightOffsetY = playerCar.position.y + height; //HEIGHTOFFSET OF Y
			float wantedAngle = transform.eulerAngles.y;
			float wantedHeightY = transform.position.y;
			if(speed < -2f)
				angle = playerCar.eulerAngles.y + 180f;
			// With heightDamping at 1 or more Lerp's t clamps to 1, so height snaps to car y +
			// height.
			wantedHeightY = Mathf.Lerp(wantedHeightY, heightOffsetY, heightDamping);
		
			// Convert the angle into a rotation
			Quaternion currentRotation = Quaternion.Euler (0, wantedAngle, 0);
			
		
			// Set the position of the camera on the x-z plane to:
			// distance meters behind the target
			transform.position = playerCar.position;
			// Keeps only the camera's current yaw, placing it distance behind the car along it.
			transform.position -= currentRotation * Vector3.forward * distance;

			// Set the height of the camera
			transform.position = new Vector3(transform.position.x,wantedHeightY + defaultHeight ,transform.position.z);
			// Aims heightOffset above the car's pivot.
			transform.LookAt (new Vector3 (playerCar.position.x, playerCar.position.y + heightOffset, playerCar.position.z));
		}
	}
	}
