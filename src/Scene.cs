/*
 * A MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;


public class Scene : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
