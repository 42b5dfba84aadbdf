/*
 * Swings the object back and forth around its Y axis between 0 and maxRotationAngel, and stops
 * while the game is over.
 */
using UnityEngine;

public class SelfRotation : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    private float currentRotationAngel = 0f;                //当前旋转角度
    public float maxRotationAngel = 60f;                      //最大旋转角度
    private float rotationSpeed = 0.8f;                     //旋转速度
    private float isClockwise = 1f;                         //旋转方向,1是顺时针
    // Update is called once per frame
    void Update()
    {
        if(SingleInstance<DataModel>.Instance.gameover)
        {
            return;
        }
        if(currentRotationAngel >= maxRotationAngel && isClockwise == 1)
        {
            isClockwise = -1f;
        }else if(currentRotationAngel <=0 && isClockwise == -1)
        {
            isClockwise = 1f;
        }
       // The step is applied per frame, not per second, so the speed follows the frame rate.
       // Direction flips once the angle reaches or passes a bound, so it can overshoot by up to
       // one 0.8 step.
       gameObject.transform.Rotate(new Vector3(0f,rotationSpeed * isClockwise, 0f));
        currentRotationAngel += rotationSpeed * isClockwise;
    }
}
