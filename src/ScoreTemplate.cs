/*
 * Animates a floating +score popup. Play sets the text and pops the scale from 0 to 1.3 over 0.3
 * s, and at 0.36 s ScaleSelf settles it back to 1. Meanwhile alpha fades out and the popup rises
 * from y 330 to 660 over 1 s. At 1.01 s Recycle sets the recycle flag. Both delayed calls go
 * through Invoke by method name.
 */
using UnityEngine;

public class ScoreTemplate : MonoBehaviour {

    public TweenAlpha tweenAlpha;

    public TweenPosition tweenPosition;

    public TweenScale tweenScale;

    public UILabel scoreLabel;

    public bool recycle;

    void Start() {
        
    }
	
    void Update() {
	
	}

    public void Play(int score) {
        scoreLabel.text = "+" + score.ToString();
        tweenScale.from = Vector3.zero;
        tweenScale.to = new Vector3(1.3f, 1.3f, 1.3f);
        tweenScale.duration = 0.3f;
        tweenScale.Play(true);
        Invoke("ScaleSelf", 0.36f);
        tweenAlpha.from = 1f;
        tweenAlpha.to = 0f;
        tweenAlpha.duration = 1f;
        tweenAlpha.Play(true);
        tweenPosition.from = new Vector3(0, 330, 0);
        tweenPosition.to = new Vector3(0, 660, 0);
        tweenPosition.duration = 1f;
        tweenPosition.Play(true);
        Invoke("Recycle", 1.01f);
    }

    private void Recycle() {
        Reset();
    }

    private void ScaleSelf() {
        tweenScale.from = new Vector3(1.3f, 1.3f, 1.3f);
        tweenScale.to = Vector3.one;
        tweenScale.duration = 0.3f;
        tweenScale.Play(true);
    }

    public void Reset() {
        recycle = true;
    }

}
