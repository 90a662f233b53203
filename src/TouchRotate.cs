using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spins every car in the showroom by a one-finger drag, and otherwise turns them and the next-car
/// platform slowly each physics step.
/// </summary>
public class TouchRotate : MonoBehaviour {
	public Transform[] Targets; // Ссылка на целевой объект
	public bool isVertical;  // Нужен ли вертикальный поворот камеры
	public bool isHorizaontal;  // Нужен ли горизонтальный поворот камеры
	public bool autorotation;
	private bool vertical;
	private bool horizontal;
	public float TouchSpeed;
	public float AutoSpeed;
	[HideInInspector]public NextCar nextCar;

	// Use this for initialization
	void Start () {
		Init ();
	}
	/// <summary>
	/// Exactly one touch drives manual rotation; zero or two and more fingers fall back to
	/// autorotation.
	/// </summary>
	void FixedUpdate () {
			if (Input.touchCount == 1)
				Touch ();
			else
				Auto ();
	}
	/// <summary>
	/// Takes the car list from the CarManager.
	/// </summary>
	void Init () {
		Targets = FindObjectOfType<CarManager>().cars;
	}
	void Touch () {
		for (int i = 0; i < Targets.Length; i++){
				// Получаем объект Touch
				Touch newTouch = Input.GetTouch(0);
				// Если состояние объекта говорит о том, что палец находится в движении
				if (Input.GetTouch(0).phase == TouchPhase.Moved) {
					// Определяем размер смещения пальца по вертикали
					float touchLengthY = new Vector3(0f, newTouch.deltaPosition.y, 0f).magnitude;
					if (touchLengthY > 0f) { 
						// Sign never returns zero in Unity, so this test always passes once the
						// length check above does.
						float isTouchUp = Mathf.Sign(newTouch.deltaPosition.y);
						if (isTouchUp > 0f || isTouchUp < 0f) { 
							vertical = true;
							horizontal = false;
						}
					}
					// Определяем размер смещения пальца по горизонтали
					float touchLengthX = new Vector3(newTouch.deltaPosition.x, 0f, 0f).magnitude;
					// The horizontal check runs after the vertical one, so when a drag moves on
					// both axes the horizontal choice wins.
					if (touchLengthX > 0f) {
						float isTouchLeftRight = Mathf.Sign(newTouch.deltaPosition.x);
						if (isTouchLeftRight > 0f || isTouchLeftRight < 0f) { 
							horizontal = true;
							vertical = false;
						}

						}

						// The drag is rotated in world space, so the car spins about world axes
						// whatever its current tilt.
						if (vertical && isVertical) {
							Targets[i].transform.Rotate(newTouch.deltaPosition.y * -1f * TouchSpeed, 0, 0, Space.World);
						}
						if (horizontal && isHorizaontal) {
							Targets[i].transform.Rotate(0, newTouch.deltaPosition.x * -1f * TouchSpeed, 0, Space.World);
						}
						  
				}
			
		}
	}
	void Auto () {
		if (autorotation) {
			foreach (Transform t in Targets) {
				t.rotation = t.rotation * Quaternion.Euler (0f, AutoSpeed, 0f);
			}
			// The platform turns about its local Z axis while cars turn about Y; nextCar must be
			// assigned before autorotation runs.
			nextCar.platform.rotation = nextCar.platform.rotation * Quaternion.Euler (0f, 0f, AutoSpeed);
		}
	}
}
