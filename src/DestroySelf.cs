using UnityEngine;

/// <summary>
/// Destroys its own GameObject once life seconds of frame time have passed.
/// </summary>
public class DestroySelf : MonoBehaviour {
    float delta = 0;

    public float life = 2.0f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Destruction happens on the first frame after delta reaches life; a life of 0 destroys on
        // the first Update.
        if (delta < life)
        {
            delta += Time.deltaTime;
        }
        else
        {
            GameObject.Destroy(transform.gameObject);
        }
	}
}
