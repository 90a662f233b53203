/*
 * Runs the garage turntable. It shows the saved car on a platform, swaps cars by lowering one and
 * raising the next, and cycles the arena preview sprites. A call to AnimateCars stores the step
 * and sets start. FixedUpdate then repeats the call until the swap ends, and each step tells
 * UIMenuManager to refresh its car labels. UIMenuManager reads carID and arenaID from here.
 */
using UnityEngine;

public class NextCar : MonoBehaviour
{

    /// <summary>
    /// speedChange is the most distance moved per physics step; at 0 a swap never ends.
    /// </summary>
    public float speedChange, timeToKinemate;
    float timer;
    [HideInInspector]
    public int carID, arenaID;
    /// <summary>
    /// mode 0 lowers the current car, and mode 1 raises the next one.
    /// </summary>
    int deltaCarID, mode;
    public bool isTimerKinematic;
    bool start, isTimer;
    public Transform posTop, posMid, posBot, platform;
    public Transform[] cars;
    public Sprite[] arenas;
    [HideInInspector]
    public UIMenuManager UIMenuScript;

    bool isAddCar; 

    // Use this for initialization
    void Start()
    {
        cars = FindObjectOfType<CarManager>().cars;

        if (PlayerPrefs.HasKey("selectcar"))
        {
            carID = PlayerPrefs.GetInt("selectcar");
        }
        else
        {
            carID = 0;
            PlayerPrefs.SetInt("selectcar", carID);
        }

        // Cars rest 0.622 units above their platform marker.
        cars[carID].position = new Vector3(posMid.position.x, posMid.position.y + 0.622f, posMid.position.z);

        foreach (Transform t in cars)
        {
            t.GetComponent<Rigidbody>().isKinematic = true;
        }

        cars[carID].GetComponent<Rigidbody>().isKinematic = false;

        UIMenuScript.ChangeArenaIMG(arenas[arenaID]);
    }

    void FixedUpdate()
    {
        if (start)
        {
            AnimateCars(deltaCarID);
        }

        DontChangePos();
    }

    public void AnimateCars(int changeCarID)
    {
        deltaCarID = changeCarID;

        start = true;

        switch (mode)
        {
            case 0:
                platform.position = Vector3.MoveTowards(platform.position, posBot.position, speedChange);
                cars[carID].position = Vector3.MoveTowards(cars[carID].position, posBot.position, speedChange);

                if (platform.position == posBot.position)
                {
                    // Parks the outgoing car off stage at a point equal to its index, e.g. car 2
                    // at (2, 2, 2).
                    cars[carID].position = new Vector3(carID, carID, carID);
                    cars[carID].localRotation = Quaternion.identity;
                    cars[carID].GetComponent<Rigidbody>().isKinematic = true;

                    // Wraps only at the ends; any other delta is added as it is, so -3 from car 4
                    // lands on car 1.
                    if (changeCarID > 0 && carID == (cars.Length - 1))
                    {
                        carID = 0;
                    }
                    else if (changeCarID < 0 && carID == 0)
                    {
                        carID = (cars.Length - 1);
                    }
                    else
                    {
                        carID += changeCarID;
                    }

                    // Car and platform jump to posTop, and phase 1 brings them down to posMid.
                    mode = mode + 1;
                    platform.position = posTop.position;
                    cars[carID].position = new Vector3(posTop.position.x, posTop.position.y + 0.622f, posTop.position.z);
                    cars[carID].GetComponent<Rigidbody>().isKinematic = false;
                }
                break;

            case 1:
                platform.position = Vector3.MoveTowards(platform.position, posMid.position, speedChange);
                cars[carID].position = Vector3.MoveTowards(cars[carID].position, new Vector3(posMid.position.x, posMid.position.y + 0.622f, posMid.position.z), speedChange);

                // MoveTowards lands exactly on the target once it is within speedChange, so this
                // test ends the swap; clearing start stops the repeated calls.
                if (platform.position == posMid.position)
                {
                    mode = 0;
                    timer = 0;
                    isTimer = true;
                    start = false;
                }
                break;
        }

        UIMenuScript.CarStatusButton();
    }

    public void AnimateArenas(int changeArenaID)
    {
        // Same wrapping as for cars, but the sprite changes at once with no animation.
        if (changeArenaID > 0 && arenaID == (arenas.Length - 1))
        {
            arenaID = 0;
        }
        else if (changeArenaID < 0 && arenaID == 0)
        {
            arenaID = (arenas.Length - 1);
        }
        else
        {
            arenaID += changeArenaID;
        }

        UIMenuScript.ChangeArenaIMG(arenas[arenaID]);

        UIMenuScript.ArenaStatusButton();
    }

    void DontChangePos()
    {
        // Pins the shown car to posMid's x and z each physics step, so physics can move it only
        // vertically.
        cars[carID].position = new Vector3(posMid.position.x, cars[carID].position.y, posMid.position.z);

        if (isTimer && isTimerKinematic)
        {
            // Counts time since a swap ended, and only while isTimerKinematic is set.
            timer += Time.deltaTime;

            if (timer > timeToKinemate)
            {
                isTimer = false;
                cars[carID].GetComponent<Rigidbody>().isKinematic = true;
                cars[carID].GetComponent<Rigidbody>().isKinematic = false;
            }
        }
    }

    void AddPlayerCar ()
    {
        Debug.Log ("last");

    }
}
