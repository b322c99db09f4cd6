/*
 * Spins a wheel of equal parts about z so it stops centred on a chosen part. Spin computes an
 * absolute final angle, and the RotateWheel coroutine eases toward it along slowDownCurve, raising
 * cursorTickHandler when the part under the pointer changes and completeStopHandler at the end.
 * Finish cuts the coroutine short and snaps to the same angle.
 */
using System;
using System.Collections;
using UnityEngine;

public class WheelRotator : MonoBehaviour
{
    public Action completeStopHandler; //滚动结束回调
    
    public Action<float, bool> cursorTickHandler;
    
    public float speedMultiplier; //滚动速度倍数
    
    public AnimationCurve slowDownCurve; //减速曲线

    public float time; //滚动时间
    
    public int wheelTotalPart; //滚轮份数

    public int wheelStartPart;//滚轮起始位置
    
    public int wheelStopPart; //滚轮停留位置
    
    private bool isRotating = false; //是否滚动
    
    private int totalPart; //总份数
    
    private float targetAngle = 0; //滚轮目标角度
    
    private float forwardAngle = 7f; //向前角度，模拟弹动


    private Coroutine rotateCoroutine;

    public bool IsRotating { get { return isRotating; } }

    public void Spin(int totalCount, int currentPos, int stopPart)
    {
        totalPart = totalCount; //总份数
        float anglePerPart = 360f / totalCount; //每份的角度
        float halfAngle = anglePerPart * 0.5f; //半份的角度
        // Centre of stopPart: with 8 parts (45 each) and stopPart 3, 90 - 5 * 22.5 = -22.5,
        // wrapped to 337.5.
        float angle = FixAngle(90 - (stopPart * 2 - 1) * halfAngle);
        // speedMultiplier full turns plus the rest to the stop angle, negated: 3 turns give -(1080
        // + 22.5) = -1102.5, which is 337.5 modulo 360.
        float maxAngle = -(360f * speedMultiplier + (360 - angle)); //最终角度
        isRotating = true;
        rotateCoroutine = StartCoroutine(RotateWheel(time, maxAngle, anglePerPart));
    }

    public void Finish()
    {
        // Only acts after Spin has started a coroutine, then applies the same snap and handler as
        // a natural finish.
        if (rotateCoroutine != null)
        {
            StopCoroutine(rotateCoroutine);
            isRotating = false;
            transform.eulerAngles = new Vector3(0, 0, targetAngle);
            if (completeStopHandler != null)
            {
                completeStopHandler();
            }
        }
    }

    private IEnumerator RotateWheel(float time, float maxAngle, float anglePerTick)
    {
        float timer = 0f;
        //滚动前转盘的角度
        float startAngle = transform.eulerAngles.z;

        // maxAngle becomes the sweep relative to the start while targetAngle keeps the absolute
        // value, so the wheel ends on the same angle wherever it started.
        maxAngle = maxAngle - startAngle;

        int lastPos = CalcPos(startAngle);

        float lastAngle = FixAngle(startAngle);

        targetAngle = maxAngle + startAngle;

        while (timer < time)
        {
            // The curve value is the fraction of the sweep covered; the snap after the loop puts
            // the wheel exactly on targetAngle.
            float angle = maxAngle * slowDownCurve.Evaluate(timer / time);

            float target = angle + startAngle;

            float deltaTime = Time.deltaTime;

            transform.eulerAngles = new Vector3(0, 0, target);

            timer += deltaTime;
            
            float fixTarget = FixAngle(target);

            // Shortest angular step since last frame, in degrees per frame: from 350 to 10 it
            // gives 20, not 340.
            float speed = Mathf.Abs(Mathf.Repeat(fixTarget - lastAngle + 180f, 360f) - 180f);

            if (cursorTickHandler != null)
            {
                int pos;
                float angleOff;
                pos = CalcPos(target - 4f);


                if (lastPos != pos)
                {
                    
                    // Degrees still to turn; the handler's flag is true once less than one part
                    // remains.
                    angleOff = Mathf.Abs(maxAngle - target + startAngle);

                    cursorTickHandler(speed, angleOff < anglePerTick);

                    lastPos = pos;
                }
            }

            lastAngle = fixTarget;

            yield return 0;
        }

        transform.eulerAngles = new Vector3(0, 0, targetAngle);

        if (completeStopHandler != null)
        {
            completeStopHandler();
        }

        isRotating = false;
    }
    
    /// <summary>
    /// 匹配角度值
    /// </summary>
    /// <param name="angle">角度</param>
    /// <returns></returns>
    private float FixAngle(float angle)
    {
        // Wraps into 0..360, leaving 360 itself: 725 gives 5 and -22.5 gives 337.5.
        while (angle > 360)
        {
            angle -= 360;
        }
        while (angle < 0)
        {
            angle += 360;
        }

        return angle;
    }

    private int CalcPos(float angle)
    {
        float anglePerPart = 360f / totalPart;
        // 1-based part index: with 8 parts, angle 337.5 gives 90 - 337.5 wrapped to 112.5, then
        // 112.5 / 45 + 1 = 3.5, floored to 3.
        return Mathf.FloorToInt(FixAngle((90 - angle)) / anglePerPart + 1);
    }
}
