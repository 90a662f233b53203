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
	private float posA;
	private float posB;
	private float posC;
	private float rotA;
	private float rotB;
	private float rotC;
	private float movePA;
	private float movePB;
	private float movePC;
	private float moveRA;
	private float moveRB;
	private float moveRC;
	private float resPA;
	private float resPB;
	private float resPC;
	private float resRA;
	private float resRB;
	private float resRC;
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
				resPA = Target.position.x - transform.position.x;//определение оставшегося расстояния по оси Х
				resPB = Target.position.y - transform.position.y;//определение оставшегося расстояния по оси У
				resPC = Target.position.z - transform.position.z;//определение оставшегося расстояния по оси Z
				movePA = resPA/speedPos;//определение шага сдвига по оси Х
				movePB = resPB/speedPos;//определение шага сдвига по оси У
				movePC = resPC/speedPos;//определение шага сдвига по оси Z
				posA = transform.position.x + movePA;//определение новой координаты по оси Х
				posB = transform.position.y + movePB;//определение новой координаты по оси У
				posC = transform.position.z + movePC;//определение новой координаты по оси Z
				transform.position = new Vector3 (posA, posB, posC);//сдвиг сдвигаемого объекта на новые координаты (по камере позиция ставится с точностью до 2 знаков, по любой другой - до 6 знаков)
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
				resRA = Target.eulerAngles.x - transform.eulerAngles.x;//определение оставшегося расстояния по оси Х
				resRB = Target.eulerAngles.y - transform.eulerAngles.y;//определение оставшегося расстояния по оси У
				resRC = Target.eulerAngles.z - transform.eulerAngles.z;//определение оставшегося расстояния по оси Z
				moveRA = resRA / speedRot;//определение шага сдвига по оси Х
				moveRB = resRB / speedRot;//определение шага сдвига по оси У
				moveRC = resRC / speedRot;//определение шага сдвига по оси Z
				rotA = transform.eulerAngles.x + moveRA;//определение новой координаты по оси Х
				rotB = transform.eulerAngles.y + moveRB;//определение новой координаты по оси У
				rotC = transform.eulerAngles.z + moveRC;//определение новой координаты по оси Z
				transform.rotation = Quaternion.Euler (rotA, rotB, rotC);//сдвиг сдвигаемого объекта на новые координаты (по камере позиция ставится с точностью до 2 знаков, по любой другой - до 6 знаков)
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
				if (transform.position != WorkTargets[(n)].position) {
					resPA = WorkTargets[(n)].position.x - transform.position.x;
					resPB = WorkTargets[(n)].position.y - transform.position.y;
					resPC = WorkTargets[(n)].position.z - transform.position.z;
					movePA = resPA/speedPos;
					movePB = resPB/speedPos;
					movePC = resPC/speedPos;
					posA = transform.position.x + movePA;
					posB = transform.position.y + movePB;
					posC = transform.position.z + movePC;
					transform.position = new Vector3 (posA, posB, posC);
					if (Mathf.Abs (transform.position.x - WorkTargets[(n)].position.x) <= 0.01f) {
						if (Mathf.Abs(transform.position.y - WorkTargets[(n)].position.y) <= 0.01f) {
							if (Mathf.Abs(transform.position.z - WorkTargets[(n)].position.z) <= 0.01f) { 
								transform.position = new Vector3(WorkTargets[(n)].position.x, WorkTargets[(n)].position.y, WorkTargets[(n)].position.z);
							}
						}
					}
				}
				if (transform.eulerAngles != WorkTargets[(n)].eulerAngles || transform.position == WorkTargets[(n)].position) {
					resRA = WorkTargets[(n)].eulerAngles.x - transform.eulerAngles.x;
					resRB = WorkTargets[(n)].eulerAngles.y - transform.eulerAngles.y;
					resRC = WorkTargets[(n)].eulerAngles.z - transform.eulerAngles.z;
					moveRA = resRA/speedRot;
					moveRB = resRB/speedRot;
					moveRC = resRC/speedRot;
					rotA = transform.eulerAngles.x + moveRA;
					rotB = transform.eulerAngles.y + moveRB;
					rotC = transform.eulerAngles.z + moveRC;
					transform.rotation = Quaternion.Euler (rotA, rotB, rotC);
					// Rotation in path mode snaps within 0.1 degrees, looser than the 0.01 used
					// for the single target.
					if (Mathf.Abs(transform.eulerAngles.x - WorkTargets[(n)].eulerAngles.x) < 0.1f) {
						if (Mathf.Abs(transform.eulerAngles.y - WorkTargets[(n)].eulerAngles.y) < 0.1f) {
							if (Mathf.Abs(transform.eulerAngles.z - WorkTargets[(n)].eulerAngles.z) < 0.1f) {
								transform.rotation = Quaternion.Euler (WorkTargets[(n)].eulerAngles.x, 
								                                       WorkTargets[(n)].eulerAngles.y, WorkTargets[(n)].eulerAngles.z);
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
