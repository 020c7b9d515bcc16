/*
 * Static shortcuts that forward to CSoundManager.Instance, adding only a play that does not
 * restart a running sound and a pitch setter.
 */
using UnityEngine;

public static class CSoundUtility {
	public static void play_delayed(string id, float delay_sec) {
		CSoundManager.Instance.play_delayed(id, delay_sec);
	}

	public static void play(string id) {
		CSoundManager.Instance.play(id);
	}

	public static void stop(string id) {
		CSoundManager.Instance.stop(id);
	}

	public static void stop_all() {
		CSoundManager.Instance.stop_all();
	}

	public static void play_all() {
		play("MAIN_BGM");
	}

	/// <summary>
	/// Returns early while the sound is playing, so a repeated request leaves it running instead of
	/// restarting it. An unknown id reports that it is not playing, so it gets loaded by play.
	/// </summary>
	public static void play_keep(string id) {
		if(CSoundManager.Instance.is_playing(id)) {
			return;
		}
		
		CSoundManager.Instance.play(id);
	}

	public static AudioSource get_source(string id) {
		return CSoundManager.Instance.get_source(id);
	}

	public static void set_effect_volume(float vol) {
		CSoundManager.Instance.set_effect_volume(vol);
	}

	public static void set_bgm_volume(float vol) {
		CSoundManager.Instance.set_bgm_volume(vol);
	}

	public static float get_effect_volume() {
		return CSoundManager.Instance.EffectVolume;
	}

	public static void set_speed(string id, float speed) {
		AudioSource source = get_source(id);
		if(source != null) {
			// Setting pitch on an AudioSource changes speed and pitch together; an unknown id is
			// ignored.
			source.pitch = speed;
		}
	}

	public static void pause_bgm() {
		CSoundManager.Instance.pause_bgm();
	}
}
