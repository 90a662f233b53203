/*
 * Holds a Cost value set for each car object and has no logic of its own.
 */
using UnityEngine;

public class CarInfo : MonoBehaviour {

	public int Cost;
}
