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
			int index = (int)((Time.time - m_fTime) * framesPerSecond);
			index %= uvAnimationTileX * uvAnimationTileY;
			Vector2 size = new Vector2(1f / uvAnimationTileX, 1f / uvAnimationTileY);
			int column = index % uvAnimationTileX;
			int row = index / uvAnimationTileX;
			Vector2 offset = new Vector2(column * size.x, 1f - size.y - row * size.y);
			GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
			GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
		}
		else
		{
			int index = (int)((Time.time - m_fTime) * framesPerSecond);
			if (index > uvAnimationTileX * uvAnimationTileY - 1)
			{
				GetComponent<Renderer>().enabled = false;
				return;
			}
			index %= uvAnimationTileX * uvAnimationTileY;
			Vector2 size = new Vector2(1f / uvAnimationTileX, 1f / uvAnimationTileY);
			int column = index % uvAnimationTileX;
			int row = index / uvAnimationTileX;
			Vector2 offset = new Vector2(column * size.x, 1f - size.y - row * size.y);
			GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
			GetComponent<Renderer>().material.SetTextureScale("_MainTex", size);
		}
	}
}
