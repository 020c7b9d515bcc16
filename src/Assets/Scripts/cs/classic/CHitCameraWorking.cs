using UnityEngine;
using System.Collections;

// The main camera's follow shot of a long hit: it chases the ball, then stop() puts it back.
public class CHitCameraWorking : MonoBehaviour
{
    Vector3 home_position;
    Quaternion home_rotation;
    bool working;

    public void start_camera_working(Transform ball)
    {
        stop();
        home_position = transform.position;
        home_rotation = transform.rotation;
        working = true;
        StartCoroutine(routine_follow(ball));
    }

    IEnumerator routine_follow(Transform ball)
    {
        while (ball != null && ball.gameObject.activeInHierarchy)
        {
            Vector3 behind = ball.position - ball.position.normalized * 8f + Vector3.up * 2f;
            transform.position = Vector3.Lerp(transform.position, behind, 0.1f);
            transform.LookAt(ball);
            yield return null;
        }
    }

    public void stop()
    {
        StopAllCoroutines();
        if (!working) return;
        working = false;
        transform.position = home_position;
        transform.rotation = home_rotation;
    }
}
