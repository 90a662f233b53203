using UnityEngine;

/// <summary>
/// Glides the camera toward one target, or through Targets in order, and switches the listed lights
/// off on arrival.
/// </summary>
public class CameraMove : MonoBehaviour {
	
	public bool OneTarget = true;
	public bool startMoving;
	public Transform Target;
	public Transform[] Targets;
	private Transform[] WorkTargets;
	private float posX;
	private float posY;
	private float posZ;
	private float rotX;
	private float rotY;
	private float rotZ;
	private float movePX;
	private float movePY;
	private float movePZ;
	private float moveRX;
	private float moveRY;
	private float moveRZ;
	private float resPX;
	private float resPY;
	private float resPZ;
	private float resRX;
	private float resRY;
	private float resRZ;
	public float speedPos;
	public float speedRot;
	private int n;//счетчик сменяемых Target
	public GameObject[] Lightings;
	private GameObject[] Lights;

	void Start () {
		n = 0;//установка количества сменяемых Target
		Lights = new GameObject[Lightings.Length];
		for (int i=0; i<Lightings.Length; i++){Lights[i] = Lightings[i];}
	}
	
	/// <summary>
	/// Each frame moves 1/speedPos of the remaining gap, so the approach slows and never lands
	/// exactly; with speedPos 10 a 5 unit gap shrinks to 4.5. The snap below ends it.
	/// </summary>
	void Update () {
		if (OneTarget == true) {//сдвиг камеры в определенную точку (true)
			if (transform.position != Target.position) {//если положение цели не равно положению сдвигаемого объекта
				resPX = Target.position.x - transform.position.x;//определение оставшегося расстояния по оси Х
				resPY = Target.position.y - transform.position.y;//определение оставшегося расстояния по оси У
				resPZ = Target.position.z - transform.position.z;//определение оставшегося расстояния по оси Z
				movePX = resPX/speedPos;//определение шага сдвига по оси Х
				movePY = resPY/speedPos;//определение шага сдвига по оси У
				movePZ = resPZ/speedPos;//определение шага сдвига по оси Z
				posX = transform.position.x + movePX;//определение новой координаты по оси Х
				posY = transform.position.y + movePY;//определение новой координаты по оси У
				posZ = transform.position.z + movePZ;//определение новой координаты по оси Z
				transform.position = new Vector3 (posX, posY, posZ);//сдвиг сдвигаемого объекта на новые координаты (по камере позиция ставится с точностью до 2 знаков, по любой другой - до 6 знаков)
				if (Mathf.Abs (transform.position.x - Target.position.x) <= 0.01f) {//снижение точности по оси Х
					if (Mathf.Abs(transform.position.y - Target.position.y) <= 0.01f) {//снижение точности по оси У
						if (Mathf.Abs(transform.position.z - Target.position.z) <= 0.01f) {//снижение точности по оси Z (если все три условия выполняются)
							transform.position = new Vector3(Target.position.x, Target.position.y, Target.position.z);//присваивание слаживаемой цели целевой позиции
						}
					}
				}
			}
			if (transform.eulerAngles != Target.eulerAngles || transform.position == Target.position) {//если угол поворота цели не равен углу поворота сдвигаемого объекта или объект уже в положении цели
				// The signed gap turns each Euler angle up or down toward the target's.
				resRX = Target.eulerAngles.x - transform.eulerAngles.x;//определение оставшегося расстояния по оси Х
				resRY = Target.eulerAngles.y - transform.eulerAngles.y;//определение оставшегося расстояния по оси У
				resRZ = Target.eulerAngles.z - transform.eulerAngles.z;//определение оставшегося расстояния по оси Z
				moveRX = resRX / speedRot;//определение шага сдвига по оси Х
				moveRY = resRY / speedRot;//определение шага сдвига по оси У
				moveRZ = resRZ / speedRot;//определение шага сдвига по оси Z
				rotX = transform.eulerAngles.x + moveRX;//определение новой координаты по оси Х
				rotY = transform.eulerAngles.y + moveRY;//определение новой координаты по оси У
				rotZ = transform.eulerAngles.z + moveRZ;//определение новой координаты по оси Z
				transform.rotation = Quaternion.Euler (rotX, rotY, rotZ);//сдвиг сдвигаемого объекта на новые координаты (по камере позиция ставится с точностью до 2 знаков, по любой другой - до 6 знаков)
				if (Mathf.Abs(transform.eulerAngles.x - Target.eulerAngles.x) < 0.01f) {//снижение точности по оси Х
					if (Mathf.Abs(transform.eulerAngles.y - Target.eulerAngles.y) < 0.01f) {//снижение точности по оси У
						if (Mathf.Abs(transform.eulerAngles.z - Target.eulerAngles.z) < 0.01f) {//снижение точности по оси Z (если все три условия выполняются)
							transform.rotation = Quaternion.Euler(Target.eulerAngles.x, Target.eulerAngles.y, Target.eulerAngles.z);//присваивание слаживаемой цели целевой позиции
							// Lights go off once the rotation lands; a camera already at the target
							// rotation turns them off when it reaches the position.
							for (int j = 0; j < Lights.Length; j++) {
								Lights[j].GetComponent <Light> ().enabled = false;
							}
						}
					}
				}
			}
		}
		else {//множественный сдвиг камеры в различные точки (false)
			// The list is copied anew every frame, so changing Targets at run time takes effect at
			// once.
			WorkTargets =  new Transform[Targets.Length];
			for (int i = 0; i < Targets.Length; i++) {
				WorkTargets [i] = Targets [i];}
			if (WorkTargets.Length != 0 && startMoving == true) {
				if (transform.position != WorkTargets[n].position) {
					resPX = WorkTargets[n].position.x - transform.position.x;
					resPY = WorkTargets[n].position.y - transform.position.y;
					resPZ = WorkTargets[n].position.z - transform.position.z;
					movePX = resPX/speedPos;
					movePY = resPY/speedPos;
					movePZ = resPZ/speedPos;
					posX = transform.position.x + movePX;
					posY = transform.position.y + movePY;
					posZ = transform.position.z + movePZ;
					transform.position = new Vector3 (posX, posY, posZ);
					if (Mathf.Abs (transform.position.x - WorkTargets[n].position.x) <= 0.01f) {
						if (Mathf.Abs(transform.position.y - WorkTargets[n].position.y) <= 0.01f) {
							if (Mathf.Abs(transform.position.z - WorkTargets[n].position.z) <= 0.01f) { 
								transform.position = new Vector3(WorkTargets[n].position.x, WorkTargets[n].position.y, WorkTargets[n].position.z);
							}
						}
					}
				}
				if (transform.eulerAngles != WorkTargets[n].eulerAngles || transform.position == WorkTargets[n].position) {
					resRX = WorkTargets[n].eulerAngles.x - transform.eulerAngles.x;
					resRY = WorkTargets[n].eulerAngles.y - transform.eulerAngles.y;
					resRZ = WorkTargets[n].eulerAngles.z - transform.eulerAngles.z;
					moveRX = resRX/speedRot;
					moveRY = resRY/speedRot;
					moveRZ = resRZ/speedRot;
					rotX = transform.eulerAngles.x + moveRX;
					rotY = transform.eulerAngles.y + moveRY;
					rotZ = transform.eulerAngles.z + moveRZ;
					transform.rotation = Quaternion.Euler (rotX, rotY, rotZ);
					// Rotation in path mode snaps within 0.1 degrees, looser than the 0.01 used
					// for the single target.
					if (Mathf.Abs(transform.eulerAngles.x - WorkTargets[n].eulerAngles.x) < 0.1f) {
						if (Mathf.Abs(transform.eulerAngles.y - WorkTargets[n].eulerAngles.y) < 0.1f) {
							if (Mathf.Abs(transform.eulerAngles.z - WorkTargets[n].eulerAngles.z) < 0.1f) {
								transform.rotation = Quaternion.Euler (WorkTargets[n].eulerAngles.x, 
								                                       WorkTargets[n].eulerAngles.y, WorkTargets[n].eulerAngles.z);
								// The next point is taken only while one remains; after the last,
								// movement stops and lights go off.
								if (WorkTargets.Length >= n + 2) {
									n++;
								} else {
									startMoving = false;
									for (int j = 0; j < Lights.Length; j++) {
										Lights[j].GetComponent <Light> ().enabled = false;
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
