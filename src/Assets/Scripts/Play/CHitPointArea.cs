/*
 * Shrinks an aim marker as a ball approaches. start_aim_motion stores the ball and starts a
 * per-frame coroutine that scales the marker from 10 down to 0.5. stop cancels it.
 */
using UnityEngine;
using System.Collections;

public class CHitPointArea : MonoBehaviour 
{
    [SerializeField]
    Transform aim_transform;

    Transform ball;

    float from;
    float to;

    void Awake()
    {
        this.from = 10.0f;
        this.to = 0.5f;
        aim_transform.localScale = new Vector3(this.to, this.to, 1.0f);
    }
    public void start_aim_motion(Transform ball)
    {
        this.ball = ball;
        StartCoroutine(routine_update());
    }

    IEnumerator routine_update()
    {
        float distance = 20.0f;

        while (true)
        {
            // The fraction rises as z falls toward 0. At z = 20 it is 0 (scale 10), and at z = 10
            // it is 0.5 (scale 5.25). The loop ends once z reaches 0 or below.
            float val = 1.0f - (ball.position.z / distance);
            this.update_aim_scale(val);
            if (val >= 1.0f)
                break;

            yield return null;
        }
    }

    void update_aim_scale(float val)
    {
        float s = Mathf.Lerp(this.from, this.to, val);
        this.aim_transform.localScale = new Vector3(s, s, 1);
    }

    public void stop()
    {
        this.StopAllCoroutines();
    }
}
