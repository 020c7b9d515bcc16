// Easing curves from a value to another over t in [0, 1].
public static class EasingUtil
{
    public static float linear(float from, float to, float t)
    {
        return from + (to - from) * t;
    }

    public static float easeOutCubic(float from, float to, float t)
    {
        t -= 1f;
        return from + (to - from) * (t * t * t + 1f);
    }

    public static float easeOutQuint(float from, float to, float t)
    {
        t -= 1f;
        return from + (to - from) * (t * t * t * t * t + 1f);
    }

    public static float easeOutExpo(float from, float to, float t)
    {
        return from + (to - from) * (t >= 1f ? 1f : 1f - UnityEngine.Mathf.Pow(2f, -10f * t));
    }
}
