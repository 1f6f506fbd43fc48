/*
 * Bobs an object up and down in 0.6-unit steps and spins it 10 degrees per step, using a coroutine
 * that waits ArrowUpDownDuration, moves once, then starts itself again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowController : MonoBehaviour
{

    private int stepOffset;
    private int minArrowDistance;

    public int maxArrowDistance = 5;
    public float ArrowUpDownDuration = 0.1f;
    private bool movingDown = true;

    // Use this for initialization
    void Start()
    {
        stepOffset = 0;
        minArrowDistance = maxArrowDistance * -1;
        movingDown = true;
        StartCoroutine(ArrowTrans());
    }

    IEnumerator ArrowTrans()
    {
        yield return new WaitForSeconds(ArrowUpDownDuration);
        var pos = new Vector3();
        if (movingDown)
        {
            stepOffset--;
            pos = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - 0.6f, gameObject.transform.localPosition.z);
            // Direction flips only after a bound is passed. With maxArrowDistance 5, stepOffset
            // goes down to -6 and then up to 6, so each sweep after the first is 12 steps, or 7.2
            // units.
            if (stepOffset < minArrowDistance)
            {
                movingDown = false;
            }
        }
        else
        {
            stepOffset++;
            pos = new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y + 0.6f, gameObject.transform.localPosition.z);
            if (stepOffset > maxArrowDistance)
            {
                movingDown = true;
            }
        }
        gameObject.transform.localPosition = pos;
        transform.localEulerAngles += new Vector3(0, 10, 0);
        // Restarting itself keeps the cycle going one step per wait without a loop.
        StartCoroutine(ArrowTrans());
    }
}
