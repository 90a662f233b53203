/*
 * Plays this object's particle system whenever a collider enters its trigger.
 */
using UnityEngine;

public class Debris : MonoBehaviour {

	ParticleSystem partSystem;
	
	void Awake () {
		
		partSystem = GetComponent<ParticleSystem>();
		
	}
	
	void OnTriggerEnter () {
		
		partSystem.Play();
		
	}
	
}
