/*
 * Holds a list of car transforms set in the Inspector and has no logic of its own.
 */
using UnityEngine;

public class CarManager : MonoBehaviour {

	public Transform[] cars;
}
