// The car-physics package's stand-in: a car's settings that the game reads and writes, with no car physics.
using UnityEngine;
using UnityEngine.UI;

public class RCCCarControllerV2 : MonoBehaviour
{
    // The car camera's defaults for this car: distance, height and angle.
    public float CamSetD = 6f, CamSetH = 2f, CamSetA = 1f;
    public bool enableBar, restartDashBoard;
    public Scrollbar HealthBar;
    public float carTimeTimer;
    public bool canControl;
}
