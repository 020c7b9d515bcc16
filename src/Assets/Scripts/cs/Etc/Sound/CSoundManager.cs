/*
 * Owns one AudioSource per loaded clip, each on its own child GameObject, and plays, stops and
 * queries them by clip name. Clips come from the RefSound table at initialize, or lazily from
 * sound/new the first time an unknown id is played. FX and BGM sources are also kept in separate
 * lists so that each volume setter adjusts only its own group. effect_sound is the single lookup
 * that every other method goes through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSoundManager : CSingletonMonobehaviour<CSoundManager> {

	[System.Serializable]
	private class EffectSound {
		public AudioClip clip { get; private set; }
		public AudioSource	source { get; private set; }

		/// <summary>
		/// The source's GameObject is parented to the manager, so it is destroyed along with the
		/// manager. playOnAwake is off, so nothing sounds until play is called.
		/// </summary>
		public EffectSound(AudioClip clip, bool is_loop) {
			this.clip = clip;

			GameObject obj = new GameObject("effect_sound");
			source = obj.AddComponent<AudioSource>();
			source.clip = clip;
			source.playOnAwake = false;
			source.loop = is_loop;

			obj.transform.parent = CSoundManager.Instance.transform;
		}
	}

	private Dictionary<string, EffectSound>	effect_sound;
	private List<EffectSound> fx_sound_list;
	private List<EffectSound> bgm_sound_list;
	private float effect_volume;
	private float bgm_volume;
	private string range_id;	// the sound whose play_range runs

	public float EffectVolume { get { return effect_volume; } }
	public float BgmVolume { get { return bgm_volume; } }

	private void Awake() {
		effect_sound = new Dictionary<string, EffectSound>();
		fx_sound_list = new List<EffectSound>();
		bgm_sound_list = new List<EffectSound>();
		effect_volume = 1f;
		bgm_volume = 1f;
	}

	public void initialize(List<RefSound> data) {
		initialize(data, true);
	}

	/// <summary>
	/// The volumes are applied after loading so that every table-loaded FX and BGM source picks
	/// them up. Passing sound_on false mutes both groups.
	/// </summary>
	public void initialize(List<RefSound> data, bool sound_on) {
		foreach(RefSound d in data) {
			load_sound(d.sound_type, d.clip_name, d.loop);
		}

		set_effect_volume(sound_on ? 1f : 0f);
		set_bgm_volume(sound_on ? 1f : 0f);
	}

	/// <summary>
	/// A clip absent from Resources is skipped silently, and a clip_name that is already loaded
	/// makes Dictionary.Add throw. Sounds of any type other than FX or BGM can be played, but no
	/// volume setter reaches them.
	/// </summary>
	private void load_sound(SOUND_TYPE sound_type, string clip_name, bool is_loop) {
		string strPath = string.Format("sound/{0}/{1}", sound_type.ToString(), clip_name);

		Object obj = Resources.Load(strPath);
		if( obj == null ) {
			return;
		}

		AudioClip clip = obj as AudioClip;
		effect_sound.Add(clip_name, new EffectSound(clip, is_loop));

		if( sound_type == SOUND_TYPE.FX ) {
			fx_sound_list.Add(effect_sound[clip_name]);
		}
		else if( sound_type == SOUND_TYPE.BGM ) {
			bgm_sound_list.Add(effect_sound[clip_name]);
		}
	}

	public void set_effect_volume(float vol) {
		effect_volume = vol;

		fx_sound_list.ForEach((EffectSound sound) => {
			sound.source.volume = vol;
		});
	}

	public void set_bgm_volume(float vol) {
		bgm_volume = vol;

		bgm_sound_list.ForEach((EffectSound sound) => {
			sound.source.volume = vol;
		});
	}

	public void play(string id) {
		if(!is_exist(id)) {
			string strPath = string.Format("sound/new/{0}", id);

			Object obj = Resources.Load(strPath);
			if( obj == null ) {
				return;
			}

			// A lazily loaded clip is given the current effect volume here, because
			// set_effect_volume only changed the sources that existed when it ran.
			AudioClip clip = obj as AudioClip;
			effect_sound.Add(id, new EffectSound(clip, false));
			fx_sound_list.Add(effect_sound[id]);
			effect_sound[id].source.volume = effect_volume;
			effect_sound[id].source.Play();
		}
		else {
			effect_sound[id].source.Play();
		}
	}

	public void play_range(string id, float play_length) {
		if(range_id != null) stop(range_id);
		// StopAllCoroutines cancels the previous routine_play_range before it can clear range_id,
		// and it also stops any other coroutine running on this component.
		StopAllCoroutines();
		StartCoroutine(routine_play_range(id, play_length));
	}

	IEnumerator routine_play_range(string id, float play_length) {
		range_id = id;
		play(id);
		yield return new WaitForSeconds(play_length);
		stop(id);
		range_id = null;
	}

	public void play_delayed(string id, float delay_sec) {
		if(!is_exist(id)) {
			return;
		}

		effect_sound[id].source.PlayDelayed(delay_sec);
	}

	public void pause_bgm() {
		for(int i = 0; i < bgm_sound_list.Count; i++) {
			bgm_sound_list[i].source.Pause();
		}
	}

	public void stop(string id) {
		if(!is_exist(id)) {
			return;
		}

		effect_sound[id].source.Stop();
	}

	public void stop_all() {
		foreach(var kpair in effect_sound) {
			stop(kpair.Key);
		}
	}

	public bool is_playing(string id) {
		if(!is_exist(id)) {
			return false;
		}

		return effect_sound[id].source.isPlaying;
	}

	public AudioSource get_source(string id) {
		if(!is_exist(id)) {
			return null;
		}

		return effect_sound[id].source;
	}

	public bool is_exist(string id) {
		return effect_sound.ContainsKey(id);
	}
}
