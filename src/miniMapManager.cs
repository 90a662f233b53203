/*
 * Sets up and draws a minimap. Start sizes the minimap camera and background from BackgroundSize,
 * the first Update spawns a white player arrow and one randomly coloured arrow per tagged target,
 * and OnGUI paints the minimap render texture and its border. Targets are gathered from
 * TargetsTagNames, or the Player tag when none are given, into one flat array whose per-tag
 * segments end at the cumulative indices in tagEnds. Arrows are collider-less cubes on layer 10
 * that follow their targets through MainArrowFollow or EnemyArrowsFollow. Setting starting again
 * rebuilds the player arrow, but enemy arrows are made only once because createArrows stays true.
 */
using UnityEngine;

public class miniMapManager : MonoBehaviour {

	public bool EditBGSize = false;
	
	public RenderTexture miniMapTexture;
	
	public Material miniMapMaterial;
	
	public Texture2D miniMapBorder;
	
	public float BackgroundSize = 50f;
	public float miniMapX = 0.1f;
	public float miniMapY = 2.5f;
	public float miniMapRadius = 3.5f;
	public bool starting = false;
	public Material mat;
	Texture2D texture;
	GameObject[] EnemyArrows;
	GameObject[][] taggedObjects;
	string[] tagNames;
	public string[] TargetsTagNames;
	int[] tagEnds;
	int runningTotal = 0;
	int totalSizeOfTargets = 0;
	GameObject[] Targets;
	bool createArrows = false;
	GameObject MainArrow;
	GameObject miniMapBackground;
	
	void Start () {

		starting = true;
		GameObject.FindGameObjectWithTag ("MiniMapCamera").GetComponent<Camera> ().orthographicSize = BackgroundSize;
		miniMapBackground = GameObject.FindGameObjectWithTag ("MiniMapBackground");
		// Dividing by 5 means a BackgroundSize of 50 gives a scale of 10 on x and z, while y keeps
		// its current scale.
		miniMapBackground.transform.localScale = new Vector3 (BackgroundSize / 5, miniMapBackground.transform.localScale.y, BackgroundSize / 5);
	}

	// Update is called once per frame
	void Update () {
		if (starting) {
			if(MainArrow)
				Destroy (MainArrow);
			//Create the main camera arrow, don't edit to make it face in a specific direction
			MainArrow = GameObject.CreatePrimitive (PrimitiveType.Cube);
			Destroy (MainArrow.GetComponent<BoxCollider> ());
			//Make the layer Gui so instead of rendering in the normal camera views, it renders only in the Gui
			MainArrow.layer = 10;
			MainArrow.name = "PlayerArrow";
			MainArrow.AddComponent <MainArrowFollow>();
			MainArrow.GetComponent<MainArrowFollow>().aim = true;
			MainArrow.GetComponent<Renderer> ().material = mat;
			// Arrow size tracks the map size: a BackgroundSize of 50 gives scale 1 on x and z.
			MainArrow.transform.localScale = new Vector3 (BackgroundSize / 50, MainArrow.transform.localScale.y, BackgroundSize / 50);
			texture = new Texture2D (512, 512);
			MainArrow.GetComponent<Renderer>().material.mainTexture = texture;
			Color fillColor = Color.white;
			for (int x = 0; x < texture.height;x++) {
				for(int y = 0; y < texture.width;y++) {
						texture.SetPixel(y,x,fillColor);
				}
			}
			texture.Apply();
			
			if (TargetsTagNames.Length != 0) {
				tagNames = new string[TargetsTagNames.Length];
				for (int i = 0; i < TargetsTagNames.Length; i++) {
					tagNames[i] = TargetsTagNames[i];
				}
			}
			else { tagNames = new string[]{"Player"};}
				//if there is no target, default to player
			taggedObjects = new GameObject[tagNames.Length][];
			tagEnds = new int[tagNames.Length];	
			totalSizeOfTargets = 0;
			runningTotal = 0;
			//find all active targets to be viewed by one camera
			for(int j = 0; j < tagNames.Length; j++) {
				// This first pass only counts, so Targets can be allocated at its final length
				// before the second pass fills it.
				int tempLength = GameObject.FindGameObjectsWithTag(tagNames[j]).Length;
				totalSizeOfTargets += tempLength;
			}
			if (totalSizeOfTargets != 0) {
				Targets = new GameObject[totalSizeOfTargets];
				for(int h = 0; h < tagNames.Length; h++) {
					int tempLength = GameObject.FindGameObjectsWithTag(tagNames[h]).Length;
					taggedObjects[h] = GameObject.FindGameObjectsWithTag(tagNames[h]);
					runningTotal +=tempLength;
					// Running total: tags with 2 and 3 objects give tagEnds {2, 5}, so the second
					// tag fills slots 2 to 4.
					tagEnds[h] = runningTotal;
					for(int g = 0; g <  tempLength; g++) {

						if(h == 0) {
							Targets[g] = taggedObjects[0][g];
						}
						else {
							Targets[g + tagEnds[h-1]] = taggedObjects[h][g];
						}
					}
				}
			}
			// Targets stays null when no tagged object exists, and in that case no arrows are
			// created.
			if(!createArrows && Targets != null) {
				//Create the actual arrows that will go through the target list and spawn a new arrow for them or add them, this is the main function of this script
				GameObject[] EnemyArrows = new GameObject[Targets.Length];
				for(int g = 0; g < Targets.Length; g++) {
					// The player's own car gets no enemy arrow, and its slot in the array stays
					// null.
					if(Targets[g].transform != GameObject.FindGameObjectWithTag("MainCamera").GetComponent<RCCCarCamera>().playerCar) {
						EnemyArrows[g] = GameObject.CreatePrimitive(PrimitiveType.Cube);
						Destroy(EnemyArrows[g].GetComponent<BoxCollider>());
						EnemyArrows[g].layer = 10;
						EnemyArrows[g].name = ("EnemyArrow#" + g);
						EnemyArrows[g].AddComponent <EnemyArrowsFollow>();
						EnemyArrows[g].GetComponent<EnemyArrowsFollow>().Target = Targets[g].transform;
						EnemyArrows[g].transform.localScale = new Vector3 (BackgroundSize / 50, EnemyArrows[g].transform.localScale.y, BackgroundSize / 50);
						EnemyArrows[g].GetComponent<Renderer> ().material = mat;

						texture = new Texture2D (512, 512);
						EnemyArrows[g].GetComponent<Renderer>().material.mainTexture = texture;
						Color[] ColorsArray = new Color[6];
	
						// Each palette entry fixes two channels and randomises the third, using
						// the integer Random.Range whose upper bound is exclusive; one entry is
						// picked per arrow below.
						ColorsArray[0] = new Color(1,0,Random.Range(0,255)/255f);
						ColorsArray[1] = new Color(1,Random.Range(0,255)/255f,0);
						ColorsArray[2] = new Color(0,1,Random.Range(0,255)/255f);
						ColorsArray[3] = new Color(0,Random.Range(128,255)/255f,1);
						ColorsArray[4] = new Color(Random.Range(0,255)/255f,1,0);
						ColorsArray[5] = new Color(Random.Range(128,255)/255f,0,1);

						int RColor = Random.Range(0,ColorsArray.Length);
						
						for (int x = 0; x < texture.height;x++) {
							for(int y = 0; y < texture.width;y++) {
									texture.SetPixel(y,x,ColorsArray[RColor]);
							}
						}
						texture.Apply();
					}
				}
			}
			createArrows = true;
			starting = false;
		}

		// While EditBGSize is on, the background rescales every frame so changes to BackgroundSize
		// show at runtime; the camera's orthographic size is set only in Start.
		if (EditBGSize) {
			miniMapBackground.transform.localScale = new Vector3(BackgroundSize / 5,miniMapBackground.transform.localScale.y,BackgroundSize / 5);
		}
	}
	void OnGUI () {
		
		// Drawing only on Repaint keeps the texture draws out of layout and input events.
		if (Event.current.type == EventType.Repaint) { 
			
			// x and y are tenths of screen width and height, but both sides use tenths of height,
			// which keeps the minimap square: a miniMapRadius of 3.5 on a 1080-pixel-high screen
			// gives 378 pixels.
			Graphics.DrawTexture(new Rect (Screen.width * miniMapX / 10, Screen.height * miniMapY /10, Screen.height * miniMapRadius / 10, Screen.height * miniMapRadius / 10), miniMapTexture, miniMapMaterial);
			
			// The border is drawn second over the same rect, so it lies on top of the map.
			Graphics.DrawTexture(new Rect (Screen.width * miniMapX / 10, Screen.height * miniMapY /10, Screen.height * miniMapRadius / 10, Screen.height * miniMapRadius / 10),miniMapBorder);
		}
	}// OnGUI 
}
