/*
 * Shows a gacha prize in one of three slots: character, bat or plain item. Each slot is a
 * GachaType with a root to toggle and an offset to parent the model under. set_item builds the
 * model or texture for the item's type and shows only that slot's root. CGachaManager drives the
 * dummy box, the effect and the Animation clips around it.
 */
using UnityEngine;

/// <summary>
/// gacha item을 표기하는 item view 입니다
/// gacha item을 렌더링/실행 하고자 하는 경우 인스턴스 생성 하십시오
/// </summary>
public class CGachaObject : MonoBehaviour
{
	/// <summary>
	/// Slot set up in the inspector; ref_object is the model currently shown, which set_item
	/// replaces for characters and bats.
	/// </summary>
	[System.Serializable]
	public class GachaType
	{
		public GameObject root;
		public Transform offset;
		public GameObject ref_object = null;

		public void set_visible_root(bool flag)
		{
			root.SetActive(flag);
		}
	}
	
	[SerializeField]		Transform			gacha_root	= null;
	[SerializeField]		Animation			anim			= null;
	[SerializeField]		MeshRenderer	dummy_box	= null;
	
	[SerializeField]		GachaType			character = null;
	[SerializeField]		GachaType			bat = null;
	[SerializeField]		GachaType			item = null;
	[SerializeField]		GameObject 		effect;
	
	void Awake()
	{
		// Every slot starts hidden until set_item picks one.
		character.set_visible_root(false);
		bat.set_visible_root(false);
		item.set_visible_root(false);
	}
	
	public	void set_item(int idx)
	{
		// Reads the items dictionary directly, so an idx that is not there throws.
		set_item(CSingletonMonobehaviour<CTableManager>.Instance.items[idx]);
	}

	public	void set_item(RefItem ref_item)
	{
		ITEM_TYPE type = ref_item.item_type;
		
		if (type == ITEM_TYPE.CHARACTER)
		{
			// The earlier character model is destroyed before a new one is built, so the slot
			// holds at most one model.
			if (this.character.ref_object != null)
			{
				Destroy(this.character.ref_object);
			}
			
			CCharacter character = CSingletonMonobehaviour<CCharacterManager>.Instance.create_character(ref_item.idx);
			GameObject go = character.gameObject;
			go.transform.parent = this.character.offset;
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = new Vector3(0f, 125f, 0f);
			go.transform.localScale = Vector3.one;

			Transform[] transforms = go.transform.GetComponentsInChildren<Transform>();
			for (int i = 0, max = transforms.Length; i < max; ++i)
			{
				// Every transform under the model, its root included, is moved to layer 11, as in
				// the bat branch.
				transforms[i].gameObject.layer = 11;
			}

			// Only the first Renderer found under the model gets the shader named by shader_basic;
			// any other renderers keep theirs.
			Renderer renderer_cache = go.transform.GetComponentInChildren<Renderer>();
			for (int i = 0, max = renderer_cache.materials.Length; i < max; ++i)
			{
				renderer_cache.materials[i].shader = Shader.Find(ref_item.shader_basic);
			}

			this.character.ref_object = go;
			// Turning the model off and on right after placing it runs its OnDisable and OnEnable
			// handlers once under the new parent.
			this.character.ref_object.SetActive(false);
			this.character.ref_object.SetActive(true);

			this.character.set_visible_root(true);
			this.bat.set_visible_root(false);
			this.item.set_visible_root(false);
		}
		else if (type == ITEM_TYPE.BAT)
		{
			if (this.bat.ref_object != null)
			{
				Destroy(this.bat.ref_object);
			}
			
			// Bat models load from prefabs/item/ plus resource_name, and the previous bat model is
			// destroyed first.
			GameObject go = Instantiate(Resources.Load<GameObject>(("prefabs/item/" + ref_item.resource_name)));
			go.transform.parent = this.bat.offset;
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;

			Transform[] transforms = go.transform.GetComponentsInChildren<Transform>();
			for (int i = 0, max = transforms.Length; i < max; ++i)
			{
				transforms[i].gameObject.layer = 11;
			}

			Renderer renderer_cache = go.transform.GetComponentInChildren<Renderer>();
			for (int i = 0, max = renderer_cache.materials.Length; i < max; ++i)
			{
				renderer_cache.materials[i].shader = Shader.Find(ref_item.shader_basic);
			}

			this.bat.ref_object = go;

			this.character.set_visible_root(false);
			this.bat.set_visible_root(true);
			this.item.set_visible_root(false);
		}
		else if (type == ITEM_TYPE.ITEM)
		{
			// The item slot keeps its existing ref_object and only swaps the main texture, loaded
			// from resource_name with no folder prefix; ref_object must be set in the inspector or
			// this throws.
			Texture texture = Resources.Load(ref_item.resource_name) as Texture;
			
			this.item.ref_object.GetComponent<MeshRenderer>().material.mainTexture = texture;

			this.character.set_visible_root(false);
			this.bat.set_visible_root(false);
			this.item.set_visible_root(true);
		}
	}
	
	public void set_visible_dummy(bool flag)
	{
		// The dummy box and the prize root are always opposite. When the dummy is hidden and a
		// character model exists, that model plays FACER_START; character.ref_object is kept when
		// a bat or item is shown.
		dummy_box.enabled = flag;
		
		gacha_root.gameObject.SetActive(!flag);
		
		if (!flag && this.character.ref_object != null)
		{
			this.character.ref_object.GetComponent<CCharacter>().play_animation(ANIMATION_TYPE.FACER_START);
		}
	}
	
	public void play(string anim)
	{
		// Plays the named clip on the inspector-set Animation; CGachaManager uses ui_item_mot_001
		// to ui_item_mot_004.
		this.anim.Play(anim);
	}
	
	public void set_visible_effect(bool flag)
	{
		effect.SetActive(flag);
	}
}
