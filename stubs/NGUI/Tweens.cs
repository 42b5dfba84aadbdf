// Small working replacement for NGUI's tweens that ScoreTemplate plays: each moves its value from
// `from` to `to` over `duration` seconds of frame time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    private float elapsed;
    private bool playing;

    /// <summary>
    /// Plays from the start; the scripts only play forward.
    /// </summary>
    public void Play(bool forward)
    {
        elapsed = 0;
        playing = true;
        Sample(0);
    }

    void Update()
    {
        if (!playing)
        {
            return;
        }
        elapsed += Time.deltaTime;
        float factor = duration > 0 ? System.Math.Min(elapsed / duration, 1f) : 1f;
        Sample(factor);
        playing = factor < 1f;
    }

    protected abstract void Sample(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    public float value = 1f;

    protected override void Sample(float factor)
    {
        value = from + (to - from) * factor;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = from + (to - from) * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float factor)
    {
        transform.localScale = from + (to - from) * factor;
    }
}
