/*
 * Plays a timed free coin reward on the lobby: refresh shows a coin label and a spawned coin
 * effect for three seconds, then hides both, closes the MAIN_FREEGIFT UI state and switches the 3D
 * camera root off and the back camera root on. set_coin only sets the amount text and can be
 * called before or after refresh.
 */
using UnityEngine;
using System.Collections;

public class CMainFreeGift : MonoBehaviour {
	GameObject coin;
	UILabel    no;
    GameObject ui_ef_get_coin;

	private void Awake()
	{
		coin = transform.FindChild("coin").gameObject;
		no = coin.transform.FindChild("no").GetComponent<UILabel>();

        coin.SetActive(false);
        // The coin effect is loaded from Resources and created once, turned -90 degrees on Y like
        // the main UI, and kept hidden until refresh.
        ui_ef_get_coin = GameObject.Instantiate(Resources.Load<GameObject>("prefabs/ui/ui_ef_get_coin"));
        ui_ef_get_coin.transform.localEulerAngles = new Vector3(0f, -90f, 0f);
        ui_ef_get_coin.gameObject.SetActive(false);
	}

	public void refresh()
	{
        coin.SetActive(false);
        ui_ef_get_coin.SetActive(false);
        // Stopping running coroutines makes a second refresh restart the three-second timer
        // instead of running two timers that close the state early.
        StopAllCoroutines();
		StartCoroutine(routine_action());
	}
	
	public void set_coin(int coin_amount)
	{
		no.text = coin_amount.ToString();
	}
	
	IEnumerator routine_action()
	{
        ui_ef_get_coin.SetActive(true);
		coin.SetActive(true);

		// The coin and effect stay on screen for three seconds of scaled time.
		yield return new WaitForSeconds(3f);

		coin.SetActive(false);
        ui_ef_get_coin.SetActive(false);

        CSingletonMonobehaviour<CUIManager>.Instance.hide(UI_STATE.MAIN_FREEGIFT);

        CCameraRoot_UI_3D.trans.gameObject.SetActive(false);
        CCameraRoot_UI_BACK.trans.gameObject.SetActive(true);
	}
}
