/*
 * Entering this state stops the CHitCameraWorking component on the main camera, and swings are
 * ignored.
 */
using UnityEngine;

public class CGameOverState : MonoBehaviour, IPlayState 
{
    void IPlayState.on_enter()
    {
		Camera.main.GetComponent<CHitCameraWorking> ().stop ();
    }
    void IPlayState.on_swing()
    {
    }
}
