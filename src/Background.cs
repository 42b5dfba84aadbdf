/*
 * Tints the renderer's first material once per Play call, blending the model's start and end
 * background colors at the given index.
 */
using UnityEngine;

public class Background : MonoBehaviour {

	public MeshRenderer render;

	private Color colorStart = Color.red;
	private Color colorEnd = Color.green;
	private const float CHANGE_DURATION = 10f;
	private float delta;

	void Start(){

	}

	void Update () {
		
	}

	public void Play(int index){
		colorStart = SingleInstance<DataModel>.Instance.backStartColors [index];
		colorEnd = SingleInstance<DataModel>.Instance.backEndColors [index];
		delta = CHANGE_DURATION;
		// At time 15 s, PingPong gives 5, so t is 0.5.
		float tLerp = Mathf.PingPong(Time.time, CHANGE_DURATION) / CHANGE_DURATION;
		render.materials[0].color = Color.Lerp(colorStart, colorEnd, tLerp);
	}
}
