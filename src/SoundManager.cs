/*
 * Declares a SingleInstance singleton for sound whose Init method has an empty body.
 */
using UnityEngine;

public class SoundManager : SingleInstance<SoundManager> {

	public void Init () {
	
	}
	
}
