using UnityEngine;
using System.Collections;

// The main camera's shots: where it stands for the main screen and the game, and the home-run
// movies, which call OnHitActionFinished when they end.
public class CCameraAnimation : MonoBehaviour
{
    public enum CAMERA_ACTION : byte
    {
        MAIN_VIEW,
        GAME_001,
        GAME_002,
        HOMERUN_001,
        HONERUN_002,
        HONERUN_003,
    }

    public delegate void OnHitActionFinishedDelegate();

    public static OnHitActionFinishedDelegate OnHitActionFinished;

    // position, looking-at point and length (seconds) of each shot
    static readonly Vector3[] positions = { new Vector3(1.5f, 1.4f, 3f), new Vector3(0f, 1.6f, -4f), new Vector3(-1f, 1.8f, -4.5f), new Vector3(3f, 1f, 2f), new Vector3(-3f, 1.2f, 1f), new Vector3(0f, 3f, -6f) };
    static readonly Vector3[] targets = { new Vector3(-1f, 1f, 0f), new Vector3(0f, 1f, 18f), new Vector3(0f, 1f, 18f), new Vector3(-1f, 1f, 0f), new Vector3(-1f, 1f, 0f), new Vector3(0f, 5f, 60f) };
    static readonly float[] durations = { 0f, 0f, 0f, 2f, 1.8f, 2.6f };

    public CAMERA_ACTION current { get; private set; }

    public void initialize()
    {
        stop_all();
        play(CAMERA_ACTION.MAIN_VIEW);
    }

    public void play(CAMERA_ACTION action)
    {
        StopAllCoroutines();
        current = action;
        Transform camera = Camera.main.transform;
        camera.position = positions[(int)action];
        camera.LookAt(targets[(int)action]);
        if (durations[(int)action] > 0f) StartCoroutine(routine_movie(durations[(int)action]));
    }

    IEnumerator routine_movie(float duration)
    {
        yield return new WaitForSeconds(duration);
        play(CAMERA_ACTION.GAME_001);
        if (OnHitActionFinished != null) OnHitActionFinished();
    }

    public void stop_all()
    {
        StopAllCoroutines();
    }
}
