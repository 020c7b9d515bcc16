using UnityEngine;
using System.Collections;

// Shakes the main camera for a moment (a home run's impact).
public class CCameraShake : MonoBehaviour
{
    [SerializeField]
    float duration = 0.3f;

    [SerializeField]
    float strength = 0.1f;

    Vector3 origin;     // where the camera stands when no shake runs
    bool shaking;

    public void begin_shake()
    {
        StopAllCoroutines();
        StartCoroutine(routine_shake(Camera.main.transform));
    }

    IEnumerator routine_shake(Transform target)
    {
        if (!shaking) origin = target.localPosition;
        shaking = true;
        float begin = Time.time;
        while (Time.time - begin < duration)
        {
            target.localPosition = origin + Random.insideUnitSphere * strength;
            yield return null;
        }
        target.localPosition = origin;
        shaking = false;
    }
}
