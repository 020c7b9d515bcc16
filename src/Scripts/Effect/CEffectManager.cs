/*
 * Holds the game's visual and sound effects and attaches them to balls. Settings per flight
 * distance and per ball type are set in the inspector. initialize must run before any show call,
 * because it instantiates one inactive copy of each prefab and records each clip's name. A show
 * call picks the first entry whose distance band or type matches, then either retriggers the
 * shared hit effect in place or clones a copy onto the ball and adds it to ball.effects. Each hide
 * call destroys everything in that list. Sounds are passed around by clip name, and common effects
 * are looked up by key.
 */
using UnityEngine;
using System.Collections.Generic;

public class CEffectManager : CSingletonMonobehaviour<CEffectManager>
{
    #region EffectData Class
    /// <summary>
    /// A keyed prefab with up to two clips, returned whole by find_common_effect.
    /// </summary>
    [System.Serializable]
    public class EffectData
    {
        [SerializeField]
        public string key;
        [SerializeField]
        public GameObject effect;
        [SerializeField]
        public AudioClip sound_clip;
        [SerializeField]
        public AudioClip sound_clip_2;
    }
    #endregion

    #region DistanceEffect Class
    /// <summary>
    /// Settings for one band of flight distance; distance_min and distance_max are both inclusive.
    /// </summary>
    [System.Serializable]
    public class DistanceEffect
    {
        [SerializeField]
        [Header("거리")]
        private int distance_min;
        [SerializeField]
        private int distance_max;

        [Header("이펙트")]
        [SerializeField]
        private GameObject hit_effect;
        [SerializeField]
        private GameObject tail_effect;
        [SerializeField]
        private GameObject trajectory_line;
        [SerializeField]
        [Header("사운드")]
        private AudioClip ball_hitting_sound;
        [SerializeField]
        private AudioClip ball_flying_sound;

        /// <summary>
        /// Inactive scene copies made by initialize. The tail and trajectory copies serve as
        /// templates that are cloned per ball, while the hit copy is shown directly.
        /// </summary>
        private GameObject ref_hit_effect;
        private GameObject ref_tail_effect;
        private GameObject ref_trajectory_line;
        /// <summary>
        /// Only clip names are kept, so callers receive names rather than AudioClip objects.
        /// </summary>
        private string ref_ball_hitting_sound;
        private string ref_ball_flying_sound;

        /// <summary>
        /// Makes the inactive copy of each assigned prefab once; unassigned prefabs and clips leave
        /// their ref fields null, and the getters pass that null on.
        /// </summary>
        public void initialize()
        {
            if (hit_effect != null)
            {
                ref_hit_effect = Instantiate<GameObject>(hit_effect);
                ref_hit_effect.SetActive(false);
            }

            if (tail_effect != null)
            {
                ref_tail_effect = Instantiate<GameObject>(tail_effect);
                ref_tail_effect.SetActive(false);
            }

            if (trajectory_line != null)
            {
                ref_trajectory_line = Instantiate<GameObject>(trajectory_line);
                ref_trajectory_line.SetActive(false);
            }

            if (ball_hitting_sound != null)
            {
                ref_ball_hitting_sound = ball_hitting_sound.name;
            }

            if (ball_flying_sound != null)
            {
                ref_ball_flying_sound = ball_flying_sound.name;
            }
        }

        public bool is_sector(float distance)
        {
            // The distance is truncated before the test, so 120.9 counts as 120 and falls in a
            // band of 0 to 120 rather than one of 121 to 200.
            int dist = (int)distance;
            return (distance_min <= dist && dist <= distance_max) ? true : false;
        }

        public GameObject get_hit_instance()
        {
            if (ref_hit_effect == null)
            {
                return null;
            }

            return ref_hit_effect;
        }

        public GameObject get_tail_instance()
        {
            if (ref_tail_effect == null)
            {
                return null;
            }

            return ref_tail_effect;
        }

        public GameObject get_trajectory_instance()
        {
            if (ref_trajectory_line == null)
            {
                return null;
            }

            return ref_trajectory_line;
        }

        public string get_ball_hitting_sound_name()
        {
            // An empty name is also reported as null.
            if (string.IsNullOrEmpty(ref_ball_hitting_sound))
            {
                return null;
            }

            return ref_ball_hitting_sound;
        }

        public string get_ball_flying_sound_name()
        {
            if (string.IsNullOrEmpty(ref_ball_flying_sound))
            {
                return null;
            }

            return ref_ball_flying_sound;
        }
    }
    #endregion

    #region MagicBallEffect Class
    /// <summary>
    /// Settings for one ball type; the first entry with a matching type is used.
    /// </summary>
    [System.Serializable]
    public class MagicBallEffect
    {
        [SerializeField]
        private CPlayManager.BALL_TYPE type;

        [Header("이펙트")]
        [SerializeField]
        private GameObject tail_effect;
        [SerializeField]
        [Header("사운드")]
        private AudioClip magic_ball_flying_sound;

        private GameObject ref_tail_effect;
        private string ref_magic_ball_flying_sound;

        /// <summary>
        /// Works like DistanceEffect.initialize, for the single tail prefab and flying clip.
        /// </summary>
        public void initialize()
        {
            if (tail_effect != null)
            {
                ref_tail_effect = Instantiate<GameObject>(tail_effect);
                ref_tail_effect.SetActive(false);
            }

            if (magic_ball_flying_sound != null)
            {
                ref_magic_ball_flying_sound = magic_ball_flying_sound.name;
            }
        }

        /// <summary>
        /// Compares only the configured type, so a second entry with the same type is never
        /// reached.
        /// </summary>
        public bool is_matched(CPlayManager.BALL_TYPE type)
        {
            return (this.type == type) ? true : false;
        }

        public GameObject get_tail_instance()
        {
            if (ref_tail_effect == null)
            {
                return null;
            }

            return ref_tail_effect;
        }

        public string get_magic_ball_flying_sound_name()
        {
            if (string.IsNullOrEmpty(ref_magic_ball_flying_sound))
            {
                return null;
            }

            return ref_magic_ball_flying_sound;
        }
    }
    #endregion

    /// <summary>
    /// Searched by find_common_effect, which compares keys exactly.
    /// </summary>
    [Header("이펙트 배열")]
    [SerializeField]
    private EffectData[] common_effects;

    [Header("투수 마구 이펙트")]
    [SerializeField]
    private GameObject pitcher_magic_ball_effect;
    
    [Header("거리별 이펙트")]
    [SerializeField]
    private List<DistanceEffect> distance_effect = new List<DistanceEffect>();

    [Header("마구 이펙트")]
    [SerializeField]
    private List<MagicBallEffect> magic_ball_effect = new List<MagicBallEffect>();


    public EffectData[]     CommonEffects { get { return common_effects; } }
    /// <summary>
    /// Set by initialize and null until it runs.
    /// </summary>
    public CPitcherMagicBallEffect ref_pitcher_magic_ball_effect { get; private set; }

    void Awake()
    {
    }

    public void initialize()
    {
        foreach (DistanceEffect d in distance_effect)
        {
            d.initialize();
        }

        foreach (MagicBallEffect m in magic_ball_effect)
        {
            m.initialize();
        }

        // Instantiates the pitcher prefab and adds a new CPitcherMagicBallEffect component to the
        // copy, so the prefab must be assigned in the inspector.
        ref_pitcher_magic_ball_effect = Instantiate<GameObject>(pitcher_magic_ball_effect).AddComponent<CPitcherMagicBallEffect>();
    }

    /// <summary>
    /// Scans the bands in list order and returns the first that contains the distance. It returns
    /// null when none does, and then every show call for that distance does nothing and the sound
    /// lookups return null.
    /// </summary>
    private DistanceEffect get_effect_by_distance(float distance)
    {
        for (int i = 0, count = distance_effect.Count; i < count; i++)
        {
            if (distance_effect[i].is_sector(distance))
            {
                return distance_effect[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Each private getter resolves the band again for its distance and passes null through when no
    /// band matches.
    /// </summary>
    private GameObject get_hit_effect(float distance)
    {
        DistanceEffect d = get_effect_by_distance(distance);
        if (d == null)
        {
            return null;
        }

        return d.get_hit_instance();
    }

    private GameObject get_tail_effect(float distance)
    {
        DistanceEffect d = get_effect_by_distance(distance);
        if (d == null)
        {
            return null;
        }

        return d.get_tail_instance();
    }

    private GameObject get_trajectory_line(float distance)
    {
        DistanceEffect d = get_effect_by_distance(distance);
        if (d == null)
        {
            return null;
        }

        return d.get_trajectory_instance();
    }

    private string get_ball_hitting_sound_name(float distance)
    {
        DistanceEffect d = get_effect_by_distance(distance);
        if (d == null)
        {
            return null;
        }

        return d.get_ball_hitting_sound_name();
    }

    private string get_ball_flying_sound_name(float distance)
    {
        DistanceEffect d = get_effect_by_distance(distance);
        if (d == null)
        {
            return null;
        }

        return d.get_ball_flying_sound_name();
    }

    public void show_hit_effect(float distance)
    {
        GameObject o = get_hit_effect(distance);
        if (o == null)
        {
            return;
        }

        // Turning the object off and on again restarts anything that starts on enable, such as
        // particle systems that play on awake. Because the single copy is reused, a new hit
        // restarts the effect even if the previous one is still playing.
        o.SetActive(false);
        o.SetActive(true);
    }

    public void show_tail_effect(float distance, CBall ball)
    {
        GameObject o = get_tail_effect(distance);
        if (o == null)
        {
            return;
        }

        // The clone starts inactive like its template, so the SetActive pair below turns it on
        // while the template stays hidden.
        o = Instantiate<GameObject>(o);
        ball.effects.Add(o);
        // Parenting the clone and zeroing its local position puts it at the ball's center, so it
        // moves with the ball.
        o.transform.parent = ball.transform;
        o.transform.localPosition = Vector3.zero;
        o.SetActive(false);
        o.SetActive(true);
    }

    public void hide_tail_effect(CBall ball)
    {
        // Destroys every effect attached to the ball, not only tail effects, because tail,
        // trajectory and magic-ball clones all share ball.effects; the other two hide methods
        // behave the same way.
        foreach (GameObject o in ball.effects)
        {
            Destroy(o);
        }
        ball.effects.Clear();
    }

    public void show_trajectory_line(float distance, CBall ball)
    {
        GameObject o = get_trajectory_line(distance);
        if (o == null)
        {
            return;
        }

        o = Instantiate<GameObject>(o);
        ball.effects.Add(o);
        o.transform.parent = ball.transform;
        o.transform.localPosition = Vector3.zero;
        o.SetActive(false);
        o.SetActive(true);
    }

    public void hide_trajectory_line(CBall ball)
    {
        foreach (GameObject o in ball.effects)
        {
            Destroy(o);
        }
        ball.effects.Clear();
    }

    /// <summary>
    /// Returns the clip name for the distance band, or null; playing it is left to the caller.
    /// </summary>
    public string get_ball_hitting_sound(float distance)
    {
        return get_ball_hitting_sound_name(distance);
    }

    public string get_ball_flying_sound(float distance)
    {
        return get_ball_flying_sound_name(distance);
    }

    #region 마구 이펙트 처리 함수
    /// <summary>
    /// Linear scan in list order; a ball type with no entry gets neither an effect nor a sound from
    /// show_magic_ball_effect.
    /// </summary>
    private MagicBallEffect get_magic_ball_effect_by_type(CPlayManager.BALL_TYPE type)
    {
        for (int i = 0, count = magic_ball_effect.Count; i < count; i++)
        {
            if (magic_ball_effect[i].is_matched(type))
            {
                return magic_ball_effect[i];
            }
        }

        return null;
    }

    private GameObject get_magic_ball_effect(CPlayManager.BALL_TYPE type)
    {
        MagicBallEffect m = get_magic_ball_effect_by_type(type);
        if (m == null)
        {
            return null;
        }

        return m.get_tail_instance();
    }

    private string get_magic_ball_flying_sound_name(CPlayManager.BALL_TYPE type)
    {
        MagicBallEffect m = get_magic_ball_effect_by_type(type);
        if (m == null)
        {
            return null;
        }

        return m.get_magic_ball_flying_sound_name();
    }

    public void show_magic_ball_effect(CPlayManager.BALL_TYPE type, CBall ball)
    {
        GameObject o = get_magic_ball_effect(type);
        if (o == null)
        {
            return;
        }

        o = Instantiate<GameObject>(o);
        ball.effects.Add(o);
        o.transform.parent = ball.transform;
        o.transform.localPosition = Vector3.zero;
        o.SetActive(false);
        o.SetActive(true);

        // Unlike the distance effects, the magic-ball flying sound is played here, by name,
        // through CSoundManager.
        string s = get_magic_ball_flying_sound_name(type);
        if (!string.IsNullOrEmpty(s))
        {
            CSingletonMonobehaviour<CSoundManager>.Instance.play(s);
        }
    }

    public void hide_magic_ball_effect(CBall ball)
    {
        foreach (GameObject o in ball.effects)
        {
            Destroy(o);
        }
        ball.effects.Clear();
    }
    #endregion

    /// <summary>
    /// Linear search by exact key; a missing key logs an error and returns null, so callers have to
    /// check the result.
    /// </summary>
    public EffectData find_common_effect(string key)
    {
        for (int i = 0; i < common_effects.Length; i++)
        {
            if (common_effects[i].key.Equals(key))
            {
                return common_effects[i];
            }
        }

        Debug.LogError("Cannot find effect. " + key);
        return null;
    }
}
