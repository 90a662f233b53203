// The car-physics package's stand-in: the car camera's settings, with no camera motion.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public Transform playerCar;
    public ArenaManager arenaManager;
    public float distance = 6f, height = 2f, heightOffset = 1f;
    public float TimerTime = 30f;
    public float maxMusicsVolume = 1f, maxSoundsVolume = 5f;
    public bool enableSlowMotion;

    public GameObject Player => playerCar ? playerCar.gameObject : null;
    public RCCCarControllerV2 scriptCar => playerCar ? playerCar.GetComponent<RCCCarControllerV2>() : null;

    public void onChangeMusicVolume()
    {
        GetComponent<AudioSource>().volume = maxMusicsVolume;
    }

    public void onChangeSoundVolume()
    {
        foreach (RCCCarControllerV2 car in FindObjectsOfType<RCCCarControllerV2>())
            if (car.GetComponent<AudioSource>()) car.GetComponent<AudioSource>().volume = maxSoundsVolume;
    }

    public void isActivatedTargets(bool activated)
    {
        foreach (RCCCarControllerV2 car in FindObjectsOfType<RCCCarControllerV2>())
            car.canControl = activated;
    }
}
