/*
 * Spins each target by Speed degrees per frame, not per second, about its local axis named "X",
 * "Y" or "Z" at the same index of AxisXYZ.
 */
using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
    public Transform[] Targets;
    public string[] AxisXYZ;
    public float Speed;
    Quaternion[] rotate;

    void Start()
    {
        rotate = new Quaternion[Targets.Length];
        for (int i = 0; i < rotate.Length; i++)
            rotate[i] = Quaternion.identity;
    }

    void Update()
    {
        // AxisXYZ needs at least as many entries as Targets; any other string keeps the last
        // rotation, which is identity at start.
        for (int i = 0; i < Targets.Length; i++)
        {
            if (AxisXYZ[i] == "X")
            {
                rotate[i] = Quaternion.Euler(Speed, 0, 0);
            }
            if (AxisXYZ[i] == "Y")
            {
                rotate[i] = Quaternion.Euler(0, Speed, 0);
            }
            if (AxisXYZ[i] == "Z")
            {
                rotate[i] = Quaternion.Euler(0, 0, Speed);
            }
            Targets[i].rotation *= rotate[i];
        }
    }
}
