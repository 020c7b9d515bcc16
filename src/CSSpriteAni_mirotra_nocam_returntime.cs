using UnityEngine;

public class CSSpriteAni_mirotra_nocam_returntime : MonoBehaviour
{
	public int uvAnimationTileX = 24;

	public int uvAnimationTileY = 1;

	public float framesPerSecond = 10f;

	private float m_init_time;

	public float m_begin_time;

	private int m_nIndex;

	private float m_fTime;

	private Camera gui_cam;

	private Vector3 original_position;

	public bool m_bLoop = true;

	private void Awake()
	{
		gui_cam = Camera.main;
		original_position = base.gameObject.transform.position;
	}

	private System.Collections.IEnumerator Start()
	{
		GetComponent<Renderer>().enabled = false;
		yield return new WaitForSeconds(m_begin_time);
		m_fTime = Time.time;
		m_init_time = Time.time;
		GetComponent<Renderer>().enabled = true;
		calc_frame();
		play();
	}

	private void OnEnable()
	{
		StartCoroutine(pre_start());
	}

	private System.Collections.IEnumerator pre_start()
	{
		GetComponent<Renderer>().enabled = false;
		yield return new WaitForSeconds(m_begin_time);
		m_fTime = Time.time;
		play();
	}

	private System.Collections.IEnumerator play_loop()
	{
		while (true)
		{
			calc_frame();
			yield return 0;
		}
	}

	public void play()
	{
		base.gameObject.transform.position = original_position;
		GetComponent<Renderer>().enabled = true;
		StopAllCoroutines();
		StartCoroutine(play_loop());
	}

	public void stop()
	{
		Vector3 position = original_position;
		position.y = 10000f;
		base.gameObject.transform.position = position;
		GetComponent<Renderer>().enabled = false;
		StopAllCoroutines();
	}

	private void calc_frame()
	{
		if (m_bLoop)
		{
			int num = (int)((Time.time - m_fTime) * framesPerSecond);
			num %= uvAnimationTileX * uvAnimationTileY;
			Vector2 vector = new Vector2(1f / (float)uvAnimationTileX, 1f / (float)uvAnimationTileY);
			int num2 = num % uvAnimationTileX;
			int num3 = num / uvAnimationTileX;
			Vector2 value = new Vector2((float)num2 * vector.x, 1f - vector.y - (float)num3 * vector.y);
			GetComponent<Renderer>().material.SetTextureOffset("_MainTex", value);
			GetComponent<Renderer>().material.SetTextureScale("_MainTex", vector);
		}
		else
		{
			int num4 = (int)((Time.time - m_fTime) * framesPerSecond);
			if (num4 > uvAnimationTileX * uvAnimationTileY - 1)
			{
				GetComponent<Renderer>().enabled = false;
				return;
			}
			num4 %= uvAnimationTileX * uvAnimationTileY;
			Vector2 vector2 = new Vector2(1f / (float)uvAnimationTileX, 1f / (float)uvAnimationTileY);
			int num5 = num4 % uvAnimationTileX;
			int num6 = num4 / uvAnimationTileX;
			Vector2 value2 = new Vector2((float)num5 * vector2.x, 1f - vector2.y - (float)num6 * vector2.y);
			GetComponent<Renderer>().material.SetTextureOffset("_MainTex", value2);
			GetComponent<Renderer>().material.SetTextureScale("_MainTex", vector2);
		}
	}
}
