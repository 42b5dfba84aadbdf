/*
 * Two public handlers each write their string argument, after a fixed prefix, to Unity's error
 * log.
 */
using UnityEngine;

public class AdCallback : MonoBehaviour {

	public void VideoAdCallc(string param)
	{
		Debug.LogError("callback to unity :" + param);
	}
	public void InsertAdCallc(string param)
	{
		Debug.LogError("callback to unity :" + param);
	}
}
