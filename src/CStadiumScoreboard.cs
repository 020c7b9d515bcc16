using UnityEngine;

public class CStadiumScoreboard : MonoBehaviour {
	[SerializeField]
	Material screen;
	[SerializeField]
	TextMesh user_name;
	[SerializeField]
	TextMesh user_distance;
	[SerializeField]
	TextMesh bg_adv_text;

	void Awake()
	{
		user_name.gameObject.SetActive(false);
	}

	void Start()
	{
		user_name.text = string.Empty;
		user_distance.gameObject.SetActive(false);
	}

	public void set_user_photo(Texture2D photo)
	{
		screen.mainTexture = photo;
	}

	public void set_user_profile(string user_name)
	{
		if (string.IsNullOrEmpty(user_name))
		{
			this.user_name.gameObject.SetActive(false);
			return;
		}
		
		this.user_name.gameObject.SetActive(true);
		this.user_name.text = user_name;
	}

	public void set_user_logest(int distance)
	{
	}
}
