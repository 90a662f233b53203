// The car-physics package's stand-in: hands its target to the car camera on the same object.
using UnityEngine;

public class RCCCamManager : MonoBehaviour
{
    Transform currentTarget;

    public Transform target
    {
        get { return currentTarget; }
        set { currentTarget = value; GetComponent<RCCCarCamera>().playerCar = value; }
    }
}
