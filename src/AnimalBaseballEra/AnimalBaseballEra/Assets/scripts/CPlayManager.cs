/*
 * Runs a batting session from mode selection to results. It holds the Inspector tuning values,
 * owns four play-state components of which change_state keeps at most one enabled, and forwards
 * left clicks as swings to the active state. on_game_start resets the play record and enters READY
 * after 1.5 seconds. gameover then either offers a continue or runs routine_gameover, which pays
 * out gold and experience, stores best and total records, saves the owner and shows the new-record
 * or result popups. play_record, latest_homerun and will_consume_item_idx are shared by the
 * scoring, reward and hit-speed calculations.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CPlayManager : CSingletonMonobehaviour<CPlayManager>
{

    //##################################################################################################
    //
    //
    // Initialzie
    //
    //
    //##################################################################################################
    #region initialize    
    public enum PLAY_STATE : byte { READY = 0, HIT, STRIKE, GAMEOVER }
    /// <summary>
    /// throw_ball passes a member name to move_to_begin_position as a string (type.ToString()), so
    /// renaming a member changes the string the ball receives. magic, magic2 and magic3 are the
    /// three types is_magu counts.
    /// </summary>
    public enum BALL_TYPE : byte { fastball = 0, curve, slider, folk, magic, magic2, magic3 }
    public enum PLAY_TYPE : byte { BASIC = 0, CONTINUE }
    /// <summary>
    /// CRITICAL is chosen per pitch by fired_random_critical and adds the critical bonus in
    /// calculate_hit_speed.
    /// </summary>
    public enum SPECIAL_PITCHING_TYPE : byte { NONE = 0, CRITICAL }
    public enum GAME_TYPE : byte { NONE = 0, SINGLE_PLAY, MULTI_PLAYER }
    /// <summary>
    /// The mode picks the swing cooldown, which best records are stored, which pitcher object
    /// clear_resources destroys and the 0.2 reward scaling used for MODE_SPEED. NONE matches none
    /// of those branches.
    /// </summary>
    public enum GAME_MODE : byte { NONE = 0, MODE_CLASSIC, MODE_ONE_OUT, MODE_SPEED }

    [Serializable]
    public class Ball_Speed
    {
        public float min;
        public float max;
    }

    [HeaderAttribute("피칭 공식")]
    [SerializeField] private iTween.EaseType pitching_easetype;

    [SerializeField]
    [HeaderAttribute("직구 시간")]
    private Ball_Speed duration_fastball;
    [SerializeField]
    [HeaderAttribute("커브 시간")]
    private Ball_Speed duration_curve;
    [SerializeField]
    [HeaderAttribute("슬라이더 시간")]
    private Ball_Speed duration_slider;
    [SerializeField]
    [HeaderAttribute("포크 시간")]
    private Ball_Speed duration_folk;
    [SerializeField]
    [HeaderAttribute("마구 시간")]
    private Ball_Speed duration_magic;
    [SerializeField]
    [HeaderAttribute("마구2 시간")]
    private Ball_Speed duration_magic_2;
    [SerializeField]
    [HeaderAttribute("마구3 시간")]
    private Ball_Speed duration_magic_3;


    [SerializeField]
    [HeaderAttribute("볼이 사라지는 위치")]
    private float invisible_position;

    [SerializeField]
    [HeaderAttribute("카메라 워킹 (추적 뷰)")]
    private bool trace_mode = false;

    /// <summary>
    /// Holds one component per PLAY_STATE, created in Awake on this GameObject. change_state
    /// indexes this dictionary directly, so a PLAY_STATE without an entry would throw
    /// KeyNotFoundException there.
    /// </summary>
    private Dictionary<PLAY_STATE, IPlayState> states;
    /// <summary>
    /// Null until the first change_state, and on_swing ignores swings while it is null.
    /// </summary>
    private IPlayState current_play_state;
    /// <summary>
    /// Set through set_latest_homerun. When it is false, record_combo resets the combo and
    /// get_combo_plus_value gives no bonus.
    /// </summary>
    private bool latest_homerun = false;
    /// <summary>
    /// When true, the matching new-record text is shown again each time the record is beaten, not
    /// only the first time in a game. reset sets all three to true.
    /// </summary>
    private bool always_show_newrecord_best_score = false;
    private bool always_show_newrecord_longest = false;
    private bool always_show_newrecord_combo = false;
    /// <summary>
    /// Time.time before which clicks are ignored. reset puts it to 0, so the first click after a
    /// reset passes the cooldown check.
    /// </summary>
    private float next_swing_time;

    public iTween.EaseType PitchingEaseType { get { return pitching_easetype; } }


    [SerializeField]
    [HeaderAttribute("1레벨 파워 수치")]
    private float test_level_power = 100f;

    [SerializeField]
    [HeaderAttribute("1레벨 크리티컬 확률")]
    private float test_critical_ratio = 4.2f;

    /// <summary>
    /// Returned by get_speed_ratio and applied as the last factor of calculate_hit_speed.
    /// </summary>
    [HeaderAttribute("속도 배율")]
    [SerializeField]
    private float test_speed_ratio = 0.3f;

    [SerializeField]
    [HeaderAttribute("크리티컬 플러스")]
    private float test_critical_plus = 20f;

    [HeaderAttribute("마구 플러스")]
    [SerializeField]
    private float test_magu_plus = 20f;

    /// <summary>
    /// Read by set_visible_aim; when false, the aim object is deactivated and never starts
    /// following the ball.
    /// </summary>
    [HeaderAttribute("에임 표시")]
    [SerializeField]
    private bool show_aim = true;


    /// <summary>
    /// is_over_pitchingcount uses &gt;=, so with the default 20 it turns true right after the 20th
    /// pitch is counted.
    /// </summary>
    [SerializeField]
    [HeaderAttribute("피칭 개수")]
    private int max_pitching_count = 20;

    [HeaderAttribute("보너스 피칭 개수")]
    [SerializeField]
    private int max_bonus_pitching_count = 5;

    [SerializeField]
    [HeaderAttribute("홈런 거리")]
    private float homerun_distance = 120f;

    /// <summary>
    /// Half-width of fair territory in degrees for is_foul. With 45, every angle from -45 to 45
    /// inclusive is fair.
    /// </summary>
    [HeaderAttribute("홈런 각도(좌우)")]
    [SerializeField]
    private float homerun_angle = 45.0f;

    [HeaderAttribute("포수 위치")]
    [SerializeField]
    private float catcher_position = -0.3f;

    /// <summary>
    /// get_pitching_delay_time returns this for fastball, curve, slider and folk, and magic_delay
    /// for the three magic types, whatever the mode.
    /// </summary>
    [HeaderAttribute("피칭 딜레이")]
    [SerializeField]
    private float pitching_delay = 2.5f;

    [SerializeField]
    [HeaderAttribute("마구 피칭 딜레이")]
    private float magic_delay = 3f;

    [HeaderAttribute("히트 후 딜레이")]
    [SerializeField]
    private float hiting_delay = 1f;

    [HeaderAttribute("비거리 폰트 사이즈 기본값")]
    [SerializeField]
    private int font_size_default = 30;

    [HeaderAttribute("비거리 폰트 사이즈 증가수치(100미터당)")]
    [SerializeField]
    private int font_size_plus = 1;

    [HeaderAttribute("비거리 폰트 최대 사이즈")]
    [SerializeField]
    private int font_size_max = 50;


    [HeaderAttribute("카메라 워킹 지속시간")]
    [SerializeField]
    private float camera_working_duration = 1f;

    [HeaderAttribute("카메라 워킹 (고정 뷰)")]
    [SerializeField]
    private bool fixed_mode = true;

    [HeaderAttribute("레디 카운트")]
    [SerializeField]
    private int ready_count = 5;

    [SerializeField]
    [HeaderAttribute("비거리 표시 지속시간")]
    private float duration_distance_up = 1f;

    /// <summary>
    /// Swings allowed per second. Update waits 1 / value seconds between swings: 0.5 s at the
    /// default 2, and 0.4 s in MODE_SPEED with mode_100_swing_per_seconds at 2.5.
    /// </summary>
    [HeaderAttribute("스윙 속도 (sec)")]
    [SerializeField]
    private float swing_per_seconds = 2f;

    [SerializeField]
    [HeaderAttribute("Auto 가챠 뽑기 후 Delay")]
    private float delay_auto_gacha = 0.5f;

    [SerializeField]
    [HeaderAttribute("Autox10 가챠 뽑기 속도")]
    private float gacha_speed = 1f;


    [SerializeField]
    [HeaderAttribute("One Out 모드 - 피칭 개수")]
    private int mode_one_out_max_strike_count = 3;

    [SerializeField]
    [HeaderAttribute("100볼 모드 - 피칭 개수")]
    private int mode_100_ball_max_pitching_count = 100;

    [SerializeField]
    [HeaderAttribute("100볼 모드 - 보너스 피칭 개수")]
    private int mode_100_ball_max_bonus_pitching_count = 10;

    [HeaderAttribute("100볼 모드 - 피칭 딜레이")]
    [SerializeField]
    private float mode_100_ball_pitching_delay = 0.1f;

    [SerializeField]
    [HeaderAttribute("100볼 모드 - 마구 피칭 딜레이")]
    private float mode_100_ball_magic_delay = 0.1f;

    [HeaderAttribute("100볼 모드 - 히트 후 딜레이")]
    [SerializeField]
    private float mode_100_ball_hiting_delay = 0.5f;

    [SerializeField]
    [HeaderAttribute("100볼 모드 - 스윙 속도 (sec)")]
    private float mode_100_swing_per_seconds = 2.5f;

    [HeaderAttribute("100볼 모드 - 비거리 표시 지속시간")]
    [SerializeField]
    private float mode_100_duration_distance_up = 0.1f;

    public int MaxPitchingCount { get { return this.max_pitching_count; } }
    public int MaxBonusPitchingCount { get { return this.max_bonus_pitching_count; } }

    public float InvisiblePosition { get { return this.invisible_position; } }

    public float CatcherPosition { get { return this.catcher_position; } }

    public float HitingDelay { get { return this.hiting_delay; } }

    public int FontSizeDefault { get { return this.font_size_default; } }
    public int FontSizePlus { get { return this.font_size_plus; } }
    public int FontSizeMax { get { return this.font_size_max; } }

    public float CameraWorkingDuration { get { return this.camera_working_duration; } }
    public bool TraceMode { get { return this.trace_mode; } }
    public bool FixedMode { get { return this.fixed_mode; } }

    public int ReadyCount { get { return this.ready_count; } }

    public float DurationDistanceUp { get { return this.duration_distance_up; } }


    public float SwingPerSeconds { get { return this.swing_per_seconds; } }

    public float DelayAutoGacha { get { return this.delay_auto_gacha; } }
    public float GachaSpeed { get; set; }



    public int Mode_One_Out_MaxStrikeCount { get { return this.mode_one_out_max_strike_count; } }

    public int Mode_100_ball_MaxPitchingCount { get { return this.mode_100_ball_max_pitching_count; } }
    public int Mode_100_ball_MaxBonusPitchingCount { get { return this.mode_100_ball_max_bonus_pitching_count; } }

    public float Mode_100_ball_PitchingDelay { get { return this.mode_100_ball_pitching_delay; } }
    public float Mode_100_ball_MagicDelay { get { return this.mode_100_ball_magic_delay; } }
    public float Mode_100_ball_HitingDelay { get { return this.mode_100_ball_hiting_delay; } }
    public float Mode_100_SwingPerSeconds { get { return this.mode_100_swing_per_seconds; } }
    public float Mode_100_DurationDistanceUp { get { return this.mode_100_duration_distance_up; } }

    public GAME_TYPE type { get; private set; }

    public GAME_MODE mode { get; private set; }

    public PLAY_TYPE play_type { get; private set; }

    /// <summary>
    /// The ball most recently taken from the pool by throw_ball. set_visible_aim aims at it, and
    /// clear_resources and routone_continue move it to the origin before the pool is restored.
    /// </summary>
    public CBall current_ball { get; private set; }
    public CAngryGaugeManager angry_gauge_manager { get; private set; }

    public CCharacter hitter { get; private set; }
    public CCharacter pitcher { get; private set; }
    public CPitchingMachine pitching_machine { get; private set; }
    public CHitPointArea hitpoint_area { get; private set; }
    public BALL_TYPE ball_type { get; private set; }
    public SPECIAL_PITCHING_TYPE special_pitching_type { get; private set; }

    public CPlayRecord play_record { get; private set; }
    public List<ResultData> user_result_data { get; private set; }
    /// <summary>
    /// Indexes of consumables active for this game. The reward and hit-speed methods look in it for
    /// CONSUMABLE_TYPE values and for 800001 and 800002, each of which doubles a reward. Nothing in
    /// this class adds to it or clears it.
    /// </summary>
    public List<int> will_consume_item_idx { get; private set; }

    public CBonusObjectManager bonus_object_manager { get; private set; }


    /// <summary>
    /// reset clears both flags. fired_random_critical sets throw_critical, which then stays true
    /// until the next reset.
    /// </summary>
    public bool throw_magic_ball { get; set; }

    public bool throw_critical { get; set; }

    /// <summary>
    /// Update drops clicks while this is false; reset sets it back to true.
    /// </summary>
    public bool can_swing { get; set; }

    /// <summary>
    /// gameover reads this only in one-out mode; reset sets it to 0.
    /// </summary>
    public int continue_count { get; set; }

    void Awake()
    {
        // If no object named "aim" exists, hitpoint_area stays null and set_visible_aim returns at
        // once.
        GameObject aim_obj = GameObject.Find("aim");
        if (aim_obj != null)
        {
            this.hitpoint_area = aim_obj.GetComponent<CHitPointArea>();
        }

        // Each state is a component on this GameObject. All four are disabled just below, so none
        // runs until change_state enables one. bonus_object_manager is added as a component the
        // same way.
        states = new Dictionary<PLAY_STATE, IPlayState>();
        states.Add(PLAY_STATE.READY, gameObject.AddComponent<CReadyState>());
        states.Add(PLAY_STATE.HIT, gameObject.AddComponent<CHitState>());
        states.Add(PLAY_STATE.STRIKE, gameObject.AddComponent<CStrikeState>());
        states.Add(PLAY_STATE.GAMEOVER, gameObject.AddComponent<CGameOverState>());

        // Iterating the enum rather than the dictionary means every PLAY_STATE member must already
        // have an entry from the lines above.
        foreach (PLAY_STATE state in Enum.GetValues(typeof(PLAY_STATE)))
        {
            states[state].enabled = false;
        }

        play_record = new CPlayRecord();
        user_result_data = new List<ResultData>();
        latest_homerun = false;

        will_consume_item_idx = new List<int>();

        this.bonus_object_manager = this.gameObject.AddComponent<CBonusObjectManager>();
    }

    // Use this for initialization
    void Start()
    {
        // The gauge manager is created in Start rather than Awake. on_game_start and on_continue
        // read its gauge, so it is only available once this object has started.
        angry_gauge_manager = new CAngryGaugeManager();
    }

    // Update is called once per frame
    void Update()
    {
        // A left click swings only while the game is playing, can_swing is set, a hitter exists
        // and the cooldown has passed. Any other click is dropped, not queued.
        if (Input.GetMouseButtonDown(0))
        {            
            if (CGameManager.Instance.game_state == CGameManager.GAME_STATE.NOT_PLAYING)
            {
                return;
            }

            if (can_swing == false)
            {
                return;
            }

            if (hitter == null)
            {
                return;
            }

            if (next_swing_time < Time.time)
            {
                hitter.play_animation(ANIMATION_TYPE.GAME_SWING);
                CPlayManager.Instance.on_swing();
                CSoundManager.Instance.play("FX_SWING_BAT_01");

                // The cooldown is set only for the three known modes. With mode NONE,
                // next_swing_time is not moved, so later clicks are not throttled.
                if (CPlayManager.Instance.mode == GAME_MODE.MODE_CLASSIC || CPlayManager.Instance.mode == GAME_MODE.MODE_ONE_OUT)
                {
                    next_swing_time = Time.time + 1 / SwingPerSeconds;
                }
                else if (CPlayManager.Instance.mode == GAME_MODE.MODE_SPEED)
                {
                    next_swing_time = Time.time + 1 / Mode_100_SwingPerSeconds;
                }
            }
        }
    }
    #endregion

    //##################################################################################################
    //
    //
    // game state
    //
    //
    //##################################################################################################

    public void initialize()
    {
        // Clears the selections made by on_game_select_type and on_game_select_mode; it leaves the
        // play record alone.
        this.type = GAME_TYPE.NONE;
        this.mode = GAME_MODE.NONE;
    }

    public void reset()
    {
        // Each record_* call runs once with zero, which refreshes the score, homerun, distance and
        // combo displays for the new game. Because these calls go through CUIManager, the game UI
        // components are touched even before any pitch.
        play_record.reset();
        user_result_data.Clear();
        record_score(0);
        record_homerun(0);
        record_distance(0);
        record_combo(0);

        this.play_type = PLAY_TYPE.BASIC;
        this.latest_homerun = false;

        // These flags are set after the zero records above, so those calls still saw the previous
        // values.
        this.always_show_newrecord_best_score = true;
        this.always_show_newrecord_longest = true;
        this.always_show_newrecord_combo = true;

        this.throw_magic_ball = false;
        this.throw_critical = false;

        this.can_swing = true;

        next_swing_time = 0;
        

        this.continue_count = 0;

        // Stops a magic-ball effect left playing on the pitcher from the last game.
        if (CEffectManager.Instance.ref_pitcher_magic_ball_effect.is_play())
        {
            CEffectManager.Instance.ref_pitcher_magic_ball_effect.stop();
        }
    }

    public void update_hitter(CCharacter character)
    {
        this.hitter = character;
    }

    public void update_hitter_size(int hitter_idx)
    {
        // The base scale is 1.5 on every axis, multiplied by the table ratio when the character
        // has an entry. A ratio of 1.2 gives 1.8; a character missing from the table keeps 1.5.
        Vector3 scale = new Vector3(1.5f, 1.5f, 1.5f);
        if (CTableManager.Instance.character_size.ContainsKey(hitter_idx) == true)
        {
            scale *= CTableManager.Instance.character_size[hitter_idx].ratio; ;
        }
        hitter.transform.localScale = scale;
    }

    public void update_hitter_animation(ANIMATION_TYPE type)
    {
        // All three hitter routines are stopped by name before one is started, so at most one runs
        // at a time. A type other than the three listed only stops them. Starting them by string
        // is what lets StopCoroutine with a string find them.
        StopCoroutine("routine_hitter_main_idle");
        StopCoroutine("routine_hitter_main_to_game");
        StopCoroutine("routine_hitter_game_to_main");

        if ( type == ANIMATION_TYPE.MAIN_IDLE)
        {
            StartCoroutine("routine_hitter_main_idle");
        }
        else if (type == ANIMATION_TYPE.MAIN_TO_GAME)
        {
            StartCoroutine("routine_hitter_main_to_game");
        }
        else if (type == ANIMATION_TYPE.GAME_TO_MAIN)
        {
            StartCoroutine("routine_hitter_game_to_main");
        }
    }

    IEnumerator routine_hitter_main_idle()
    {
        // Loops until stopped. It plays idle, then waits one frame so the animator reports the new
        // state. It holds for five clip lengths, then plays idle variant 1 to 4 (the int
        // Random.Range excludes 5) for one clip length.
        while(true)
        {
            hitter.play_animation(ANIMATION_TYPE.IDLE);
            yield return null;
            yield return new WaitForSeconds(hitter.get_current_animator_state_info().length * 5);            
            hitter.play_animation(ANIMATION_TYPE.IDLE, UnityEngine.Random.Range(1, 5));
            yield return null;
            yield return new WaitForSeconds(hitter.get_current_animator_state_info().length);
        }
    }

    IEnumerator routine_hitter_main_to_game()
    {
        hitter.play_animation(ANIMATION_TYPE.MAIN_TO_GAME);
        yield return null;
    }

    IEnumerator routine_hitter_game_to_main()
    {
        hitter.play_animation(ANIMATION_TYPE.GAME_TO_MAIN);

        yield return null;
    }

    /// <summary>
    /// A character pitcher starts its PITCH animation at once. The machine overload below only
    /// stores the machine, and clear_resources destroys whichever of the two the mode uses.
    /// </summary>
    public void update_pitcher(CCharacter character)
    {
        this.pitcher = character;
        this.pitcher.play_animation(ANIMATION_TYPE.PITCH);
    }

    public void update_pitcher(CPitchingMachine machine)
    {
        this.pitching_machine = machine;
    }

    /// <summary>
    /// The leaving state's coroutines are stopped and the state disabled before the next one is
    /// enabled and entered, so delayed work from the old state cannot run inside the new one.
    /// Asking for the current state again restarts it through on_enter.
    /// </summary>
    public void change_state(PLAY_STATE next_state)
    {
        if (this.current_play_state != null)
        {
            this.current_play_state.StopAllCoroutines();
            this.current_play_state.enabled = false;
        }

        this.current_play_state = states[next_state];
        this.current_play_state.enabled = true;
        this.current_play_state.on_enter();

        // In multiplayer, every state change sends the current pitch, homerun and hit-quality
        // counts to the other players, each cast to byte for the RPC.
        if (type == GAME_TYPE.MULTI_PLAYER)
        {
            byte pitch_count = (byte)CPlayManager.Instance.play_record.pitch_count;
            byte homerun = (byte)CPlayManager.Instance.play_record.homerun;
            byte perfect_count = (byte)CPlayManager.Instance.play_record.hit_perfect_count;
            byte great_count = (byte)CPlayManager.Instance.play_record.hit_great_count;
            byte nice_count = (byte)CPlayManager.Instance.play_record.hit_nice_count;

            CPhotonNetworkPlayer myinfo = PhotonNetwork.player.TagObject as CPhotonNetworkPlayer;
            myinfo.PunRPC_user_playdata(pitch_count, homerun, perfect_count, great_count, nice_count);
        }
    }

    /// <summary>
    /// Gives one item experience point per homerun, or a fifth of that truncated in MODE_SPEED: 7
    /// homeruns give 1.
    /// </summary>
    private int calculate_item_exp()
    {        
        int item_exp = 0;
        if (CPlayManager.Instance.mode == GAME_MODE.MODE_SPEED)
        {
            item_exp = (int)(this.play_record.homerun * 0.2f);
        }
        else
        {
            item_exp = this.play_record.homerun;
        }
        return item_exp;
    }

    /// <summary>
    /// Takes 5 percent of the score truncated, then a fifth of that in MODE_SPEED, then doubles it
    /// when 800002 is active. Example: a score of 1234 gives 61, 12 in speed mode, and 24 with that
    /// item.
    /// </summary>
    private int calculate_exp()
    {
        int exp = (int)(this.play_record.score * 0.05f);

        if (CPlayManager.Instance.mode == GAME_MODE.MODE_SPEED)
        {
            exp = (int)(exp * 0.2f);
        }

        if (this.will_consume_item_idx.Contains(800002) == true)
        {
            exp = exp * 2;
        }

        return exp;
    }

    /// <summary>
    /// The per-homerun and per-perfect rewards come from the level matching the owner's current
    /// experience. routine_gameover calls this before update_exp, so the level from before this
    /// game's experience applies.
    /// </summary>
    public int calculate_gold()
    {
        int gold = 0;

        int homerun_gold = 0;
        int perfect_gold = 0;

        homerun_gold = this.play_record.homerun * RefLevel.get_level(CUserManager.Instance.owner.exp).homerun_reward;
        perfect_gold = this.play_record.hit_perfect_count * RefLevel.get_level(CUserManager.Instance.owner.exp).perfect_reward;

        // Example: 5 homeruns at 10 and 3 perfects at 5 give 50 and 15, cut to 10 and 3 in
        // MODE_SPEED. With 7 bonus coins and a POINT value of 50 the ratio is 1.5, so (10+3+7)*1.5
        // = 30. That becomes 60 during event time and 120 with item 800001.
        if ( CPlayManager.Instance.mode == GAME_MODE.MODE_SPEED )
        {
            homerun_gold = (int)(homerun_gold * 0.2f);
            perfect_gold = (int)(perfect_gold * 0.2f);
        }

        int bonus_gold = this.bonus_object_manager.prize_coin;

        float ratio = 1f;
        if (this.will_consume_item_idx.Contains((int)CONSUMABLE_TYPE.POINT) == true)
        {
            ratio = (100 + RefConsumable.get_value(CONSUMABLE_TYPE.POINT)) * 0.01f;
        }

        int temp_gold = (int)((homerun_gold + perfect_gold + bonus_gold) * ratio);

        gold = CLocalEventTimeManager.Instance.is_event_time() == true ? (temp_gold * 2) : temp_gold;

        if (this.will_consume_item_idx.Contains(800001) == true)
        {
            gold = gold * 2;
        }

        return gold;
    }

    /// <summary>
    /// Forwards the swing to the active state. Before the first change_state a click does nothing.
    /// </summary>
    public void on_swing()
    {
        if (this.current_play_state == null)
        {
            return;
        }

        this.current_play_state.on_swing();
    }

    /// <summary>
    /// Shows or hides the aim object according to show_aim, and when shown starts it following
    /// current_ball. current_ball must already be set by throw_ball, or reading its transform
    /// throws.
    /// </summary>
    private void set_visible_aim()
    {
        if (hitpoint_area == null)
        {
            return;
        }

        hitpoint_area.gameObject.SetActive(show_aim);
        if (show_aim == false)
        {
            return;
        }

        hitpoint_area.start_aim_motion(current_ball.transform);
    }

    public void on_pitching_began()
    {
        set_visible_aim();
    }

    public void instance_hitter()
    {
        // The hitter is built from the mounted character and bat, so mount_items must hold both
        // keys. The character index also drives the size lookup, and the main-menu idle loop
        // starts right away.
        int char_idx = CUserManager.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER];
        int bat_idx = CUserManager.Instance.owner.item_manager.mount_items[ITEM_TYPE.BAT];
        CCharacter new_hitter = CCharacterManager.Instance.create_hitter(char_idx, bat_idx);

        new_hitter.transform.position = new Vector3(-1.05f, 0.0f, 0.05f);

        CPlayManager.Instance.update_hitter(new_hitter);
        CPlayManager.Instance.update_hitter_size(char_idx);
        CPlayManager.Instance.update_hitter_animation(ANIMATION_TYPE.MAIN_IDLE);
        CGameManager.Instance.update_stadium_screen_photo();
    }

    public void instance_pitcher()
    {
        // Picks a random pitcher and places it 20 units down the z axis from the plate, facing the
        // hitter at the fixed position used in instance_hitter.
        CCharacter new_pitcher = CCharacterManager.Instance.create_random_pitcher();
        new_pitcher.transform.position = new Vector3(0.0f, 0.1f, 20.0f);        

        CPlayManager.Instance.update_pitcher(new_pitcher);
    }

    public void instance_pitching_machine()
    {
        // Loads the machine prefab from Resources on every call and adds CPitchingMachine at
        // runtime. In MODE_SPEED, clear_resources destroys it through pitching_machine.
        GameObject pitcher_obj = GameObject.Instantiate(Resources.Load<GameObject>("prefabs/bg_prop_pitching_machine001"));
        CPitchingMachine machine = pitcher_obj.AddComponent<CPitchingMachine>();

        machine.transform.position = new Vector3(0f, -0.25f, 21f);
        CPlayManager.Instance.update_pitcher(machine);        
    }

    /// <summary>
    /// Stops the main-menu hitter routines so they cannot replace game animations, re-enables the
    /// hitter component and enters READY. Both a new game and a continue reach pitching through
    /// here.
    /// </summary>
    public void start_pitching()
    {
        StopCoroutine("routine_hitter_main_idle");
        StopCoroutine("routine_hitter_main_to_game");
        StopCoroutine("routine_hitter_game_to_main");

        this.hitter.enabled = true;
        change_state(PLAY_STATE.READY);
    }

    public void increase_hit_count()
    {
        this.play_record.hit_count += 1;
    }

    public void increase_bonus_hit_count()
    {
        this.play_record.bonus_hit_count += 1;
    }

    public void increase_pitching_count()
    {
        this.play_record.pitch_count += 1;
    }

    public void increase_bonus_pitching_count()
    {
        this.play_record.bonus_pitch_count += 1;
    }

    public bool is_over_pitchingcount()
    {
        return this.play_record.pitch_count >= this.max_pitching_count;
    }

    public bool is_over_bonus_pitchingcount()
    {
        return this.play_record.bonus_pitch_count >= this.max_bonus_pitching_count;
    }

    public bool is_critical()
    {
        return special_pitching_type == SPECIAL_PITCHING_TYPE.CRITICAL;
    }

    /// <summary>
    /// Returns 0 unless this pitch is critical. Otherwise it returns test_critical_plus plus the
    /// CRITICAL_POWER value when that consumable is active: 20 + 10 = 30 percentage points in
    /// calculate_hit_speed.
    /// </summary>
    public float get_critical_plus_value()
    {
        int your_critical_power_ratio = 0;
        if (this.will_consume_item_idx.Contains((int)CONSUMABLE_TYPE.CRITICAL_POWER) == true)
        {
            your_critical_power_ratio = RefConsumable.get_value(CONSUMABLE_TYPE.CRITICAL_POWER);
        }
        float critical_plus = test_critical_plus + your_critical_power_ratio;
        return is_critical() == true ? critical_plus : 0f;
    }

    public bool is_magu()
    {
        return ball_type == BALL_TYPE.magic || ball_type == BALL_TYPE.magic2 || ball_type == BALL_TYPE.magic3;
    }

    /// <summary>
    /// Works like the critical bonus but uses ANGER_POWER and applies only to magic, magic2 and
    /// magic3 pitches.
    /// </summary>
    public float get_magu_plus_value()
    {
        int your_anger_power_ratio = 0;
        if ( this.will_consume_item_idx.Contains((int)CONSUMABLE_TYPE.ANGER_POWER) == true )
        {
            your_anger_power_ratio = RefConsumable.get_value(CONSUMABLE_TYPE.ANGER_POWER);
        }
        float magu_plus = test_magu_plus + your_anger_power_ratio;
        return is_magu() == true ? magu_plus : 0f;
    }


    public bool is_combo()
    {
        return latest_homerun;
    }

    /// <summary>
    /// Uses the current combo only while the latest hit was a homerun, capped at 100. A combo of
    /// 150 gives 100, and any combo gives 0 after a non-homerun.
    /// </summary>
    public int get_combo_plus_value()
    {
        int combo_plus = is_combo() == true ? this.play_record.combo : 0;
        return combo_plus < 100 ? combo_plus : 100;
    }

    public float get_level_power()
    {
        return RefLevel.get_level(CUserManager.Instance.owner.exp).power;
    }

    public float get_speed_ratio()
    {
        return test_speed_ratio;
    }

    /// <summary>
    /// Multiplies the base power (level power plus the mounted bat's and character's item power) by
    /// the POWER consumable percentage, the timing factor from CHittingManager, the summed
    /// critical, magic and combo percentages, and the speed ratio. Example: 100+20+30 = 150, no
    /// POWER item, factor 1.0, critical 20, combo 3, ratio 0.3 gives 150*1*1.0*1.23*0.3 = 55.35.
    /// </summary>
    public float calculate_hit_speed(CHittingManager.HIT_TIMING hit_timing)
    {
        int bat_idx = CUserManager.Instance.owner.item_manager.mount_items[ITEM_TYPE.BAT];
        int char_idx = CUserManager.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER];
        int bat_power = RefItem.get_power(bat_idx);
        int char_power = RefItem.get_power(char_idx);

        float hit_plus_value = CHittingManager.Instance.get_power(hit_timing);
        int your_power_ratio = 0;
        if ( this.will_consume_item_idx.Contains((int)CONSUMABLE_TYPE.POWER) == true )
        {
            your_power_ratio = RefConsumable.get_value(CONSUMABLE_TYPE.POWER);
        }
        float critical_plus = get_critical_plus_value();
        float magu_plus = get_magu_plus_value();
        int combo_plus = get_combo_plus_value();

        return (get_level_power() + bat_power + char_power)
                    * ((your_power_ratio + 100) * 0.01f)
                    * hit_plus_value
                    * ((critical_plus + magu_plus + combo_plus + 100) * 0.01f)
                    * get_speed_ratio();
    }


    /// <summary>
    /// Both bounds are fair: with 45, an angle of 45 is fair and 45.1 or -45.1 is foul.
    /// </summary>
    public bool is_foul(float horizon_angle)
    {
        return horizon_angle < -homerun_angle || horizon_angle > homerun_angle;
    }

    public void set_latest_homerun(bool homerun)
    {
        this.latest_homerun = homerun;
    }

    /// <summary>
    /// Each ball type draws from its own range. The trailing 1f is reached only for a byte value
    /// that matches no BALL_TYPE member.
    /// </summary>
    public float get_ball_duration()
    {
        if (ball_type == BALL_TYPE.fastball)            
        {
            return UnityEngine.Random.Range(duration_fastball.min, duration_fastball.max);
        }
        else if (ball_type == BALL_TYPE.curve)
        {
            return UnityEngine.Random.Range(duration_curve.min, duration_curve.max);
        }
        else if (ball_type == BALL_TYPE.slider)
        {
            return UnityEngine.Random.Range(duration_slider.min, duration_slider.max);
        }
        else if (ball_type == BALL_TYPE.folk)
        {
            return UnityEngine.Random.Range(duration_folk.min, duration_folk.max);
        }
        else if (ball_type == BALL_TYPE.magic)
        {
            return UnityEngine.Random.Range(duration_magic.min, duration_magic.max);
        }
        else if (ball_type == BALL_TYPE.magic2)
        {
            return UnityEngine.Random.Range(duration_magic_2.min, duration_magic_2.max);
        }
        else if (ball_type == BALL_TYPE.magic3)
        {
            return UnityEngine.Random.Range(duration_magic_3.min, duration_magic_3.max);
        }

        return 1f;
    }

    public void update_ball_type(BALL_TYPE type)
    {
        this.ball_type = type;
    }

    /// <summary>
    /// The mode_100 delays are not read here; they are only exposed through their own properties.
    /// </summary>
    public float get_pitching_delay_time()
    {
        switch (ball_type)
        {
            case BALL_TYPE.fastball: return pitching_delay;
            case BALL_TYPE.curve: return pitching_delay;
            case BALL_TYPE.slider: return pitching_delay;
            case BALL_TYPE.folk: return pitching_delay;
            case BALL_TYPE.magic: return magic_delay;
            case BALL_TYPE.magic2: return magic_delay;
            case BALL_TYPE.magic3: return magic_delay;
        }

        return 1f;
    }

    /// <summary>
    /// Clears the previous pitch's critical first. It then rolls an int from 0 to 99 (the int
    /// overload excludes 100) against the ratio in the owner's level row, indexed by level - 1, so
    /// level must be at least 1. A ratio of 4.2 passes on rolls 0 to 4, a 5 percent chance.
    /// </summary>
    public void fired_random_critical()
    {
        special_pitching_type = SPECIAL_PITCHING_TYPE.NONE;

        float roll_dice = UnityEngine.Random.Range(0, 100);
        float critical_ratio = CTableManager.Instance.levels[CUserManager.Instance.owner.level - 1].critical_ratio;
        if (roll_dice < critical_ratio)
        {
            special_pitching_type = SPECIAL_PITCHING_TYPE.CRITICAL;
            CUIManager.Instance.get_component<CGame>().text_effect.show_critical();
            throw_critical = true;
        }

    }

    public void throw_ball(float ball_duration)
    {
        // Uses the ball type stored by update_ball_type.
        throw_ball(ball_duration, ball_type);
    }

    public void throw_ball(float ball_duration, BALL_TYPE type)
    {
        // Takes a ball from the pool and starts its flight with the type's name and duration. The
        // tail, trajectory and magic effects are hidden before this type's effect is shown, so a
        // reused ball carries none of its previous pitch's effects.
        this.current_ball = CBallObjectPool.Instance.pop().GetComponent<CBall>();
        this.current_ball.move_to_begin_position(type.ToString(), ball_duration);
        this.current_ball.set_visible(true);
        CEffectManager.Instance.hide_tail_effect(current_ball);
        CEffectManager.Instance.hide_trajectory_line(current_ball);
        CEffectManager.Instance.hide_magic_ball_effect(current_ball);
        CEffectManager.Instance.show_magic_ball_effect(type, current_ball);
        CSoundManager.Instance.play("FX_PITCH_THROW");
    }

    public void on_game_select_type(GAME_TYPE type)
    {
        this.type = type;
    }

    public void on_game_select_mode(GAME_MODE mode)
    {
        // Marks the game as not playing, so Update ignores clicks until on_game_start sets
        // PLAYING.
        CGameManager.Instance.game_state = CGameManager.GAME_STATE.NOT_PLAYING;
        this.mode = mode;

        
    }

    /// <summary>
    /// Pitching starts 1.5 s later through a named coroutine, which gameexit can cancel by name.
    /// The gauge shown comes from angry_gauge_manager, created in Start.
    /// </summary>
    public void on_game_start()
    {
        CGameManager.Instance.game_state = CGameManager.GAME_STATE.PLAYING;
        CPlayManager.Instance.reset();
        StartCoroutine("routine_start_pitching", 1.5f);

        CUIManager.Instance.get_component<CGame>().update_angry_gauge(CPlayManager.Instance.angry_gauge_manager.get_gauge_ratio());
    }

    IEnumerator routine_start_pitching(float delay)
    {
        yield return new WaitForSeconds(delay);
        CPlayManager.Instance.start_pitching();
    }

    /// <summary>
    /// Unlike on_game_start, this does not reset, so the play record and play_type CONTINUE carry
    /// into the resumed game. The next gameover then goes to results, except in the one-out case
    /// handled there.
    /// </summary>
    public void on_continue()
    {
        CGameManager.Instance.game_state = CGameManager.GAME_STATE.PLAYING;        
        StartCoroutine("routine_start_continue", 1.5f);

        CSoundManager.Instance.play("FX_CONTINUE_OK");

        CUIManager.Instance.get_component<CGame>().update_angry_gauge(CPlayManager.Instance.angry_gauge_manager.get_gauge_ratio());
    }

    IEnumerator routine_start_continue(float delay)
    {
        yield return new WaitForSeconds(delay);
        CPlayManager.Instance.start_pitching();
    }

    /// <summary>
    /// Cancels every pending named routine so none fires after leaving, enters GAMEOVER, then
    /// cleans up and resets. routine_gameover is never started from here, so an exit saves no
    /// rewards or records. Single player returns to the main view with the mounted hitter resized
    /// and idling; multiplayer shows loading and leaves the Photon room.
    /// </summary>
    public void gameexit()
    {
        StopCoroutine("routone_continue");
        StopCoroutine("routine_gameover");
        StopCoroutine("routine_start_pitching");
        StopCoroutine("routine_start_continue");

        CPlayManager.Instance.change_state(PLAY_STATE.GAMEOVER);
        CGameManager.Instance.game_state = CGameManager.GAME_STATE.NOT_PLAYING;

        CPlayManager.Instance.clear_resources();
        CPlayManager.Instance.reset();

        CGameManager.Instance.reset();

        //게임 종료'YES' 할 경우에만 Main화면 보여지도록...
        if (CPlayManager.Instance.type == GAME_TYPE.SINGLE_PLAY)
        {
            CMain.show();

            int hitter_idx = CUserManager.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER];
            CPlayManager.Instance.update_hitter_size(hitter_idx);
            CPlayManager.Instance.update_hitter_animation(ANIMATION_TYPE.MAIN_IDLE);
            CGameManager.Instance.camera_animation(CCameraAnimation.CAMERA_ACTION.MAIN_VIEW);            
        }
        else if (CPlayManager.Instance.type == GAME_TYPE.MULTI_PLAYER)
        {
            CLoading.show();
            PhotonNetwork.LeaveRoom();
        }
    }

    /// <summary>
    /// In single player, a game over with play_type BASIC switches to CONTINUE and opens the
    /// continue popup after delay. A game over while CONTINUE runs routine_gameover and counts a
    /// play. In multiplayer it only reports GAMEOVER to the other players and shows the wait panel.
    /// </summary>
    public void gameover(float delay = 1f)
    {
        CPlayManager.Instance.change_state(PLAY_STATE.GAMEOVER);
        CGameManager.Instance.game_state = CGameManager.GAME_STATE.NOT_PLAYING;

        if (CPlayManager.Instance.type == GAME_TYPE.SINGLE_PLAY)
        {
            if (CPlayManager.Instance.play_type == PLAY_TYPE.BASIC)
            {
                CPlayManager.Instance.play_type = PLAY_TYPE.CONTINUE;

                StopCoroutine("routone_continue");
                StartCoroutine("routone_continue", delay);

            }
            else
            {
                //If it's one out mode and continue count is less than 1 so show continue popup!~!!
                if( CPlayManager.Instance.mode == GAME_MODE.MODE_ONE_OUT && CPlayManager.Instance.continue_count < 1 )
                {
                    CPlayManager.Instance.play_type = PLAY_TYPE.BASIC;
                    CPlayManager.Instance.gameover(0f);
                    return;
                }
                
                this.StopCoroutine("routine_gameover");                
                this.StartCoroutine("routine_gameover", delay);
                CGameManager.Instance.game_play_count += 1;
            }
        }
        else
        {
            CPhotonNetworkPlayer myinfo = PhotonNetwork.player.TagObject as CPhotonNetworkPlayer;
            if (myinfo != null)
            {
                myinfo.PunRPC_user_change_state(CPhotonNetworkPlayer.NETWORK_PLAYER_STATE.GAMEOVER);
            }


            CUIManager.Instance.get_component<CGame>().pvp.set_visible_wait(true);

            CGameManager.Instance.game_play_count += 1;
        }
    }

    /// <summary>
    /// After the delay, moves the current ball to the origin and returns all balls and "adcoin" UI
    /// objects to their pools before the continue popup opens. The play record is kept for
    /// on_continue.
    /// </summary>
    IEnumerator routone_continue(float delay)
    {        
        yield return new WaitForSeconds(delay);

        if (CPlayManager.Instance.current_ball != null)
        {
            CPlayManager.Instance.current_ball.transform.position = Vector3.zero;            
        }
        CBallObjectPool.Instance.restore_all();
        CMultipleUIObjectManager.Instance.restore_all_to_pool("adcoin");

        CPopupContinue.show();
    }

    /// <summary>
    /// All three rewards are computed before any is applied, so gold and item experience use the
    /// level from before this game's experience. Rewards, records and the save happen immediately;
    /// only cleanup and the popups wait for delay.
    /// </summary>
    public IEnumerator routine_gameover(float delay)
    {
        int gold = calculate_gold();
        int exp = calculate_exp();
        int item_exp = calculate_item_exp();

        CUserManager.Instance.owner.update_gold(gold);
        CUserManager.Instance.owner.update_exp(exp);
        CUserManager.Instance.owner.update_item_exp(item_exp);

        // The server request is always sent as CLASSIC with the homerun count and rank. Loading is
        // shown after sending and hidden by the callback. Trophies for the rank are added locally
        // without waiting for the reply.
        if (CPlayManager.Instance.type == GAME_TYPE.MULTI_PLAYER)
        {
            short homerun_count = (short)CPlayManager.Instance.play_record.homerun;
            byte rank = (byte)CPhotonNetworkRoom.Instance.get_my_rank();

            RequestParam_MultiplayResult param = new RequestParam_MultiplayResult();
            param.mode = SERVER_GAME_MODE.CLASSIC;
            param.homerun_count = homerun_count;
            param.rank = rank;

            CApiRequest request = CHKRequestMaker.save_multiplay_score(param, (win_point) => {
                CLoading.hide();
            });
            CMirotraApiManager.Instance.send(request, false);

            CLoading.show();

            int trophy = RefNetworkReward.get_trophy_amount(rank);
            CUserManager.Instance.owner.update_trophy(trophy);
            CUserManager.Instance.owner.update_trophy_total(trophy);

            CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.TROPHY_TOTAL_COUNT, CUserManager.Instance.owner.trophy_total);            

            CUIManager.Instance.get_component<CGame>().pvp.set_visible_wait(false);

            
        }

        // Only classic keeps the best score and total score. One-out and speed store homeruns in
        // their own high scores, and all three modes update best homerun, distance and combo. Mode
        // NONE skips all of these but still adds the totals below.
        if (CPlayManager.Instance.mode == GAME_MODE.MODE_CLASSIC)
        {
            CUserManager.Instance.owner.update_best_score(this.play_record.score);
            CUserManager.Instance.owner.update_best_homerun(this.play_record.homerun);
            CUserManager.Instance.owner.update_best_distance(this.play_record.distance);
            CUserManager.Instance.owner.update_best_combo(play_record.best_combo, false);
            CUserManager.Instance.owner.update_total_score(this.play_record.score);

            CLocalEventDailyMissionManager.Instance.daily_mission_data.Classic_mode_homerun = this.play_record.homerun;

        }
        else if (CPlayManager.Instance.mode == GAME_MODE.MODE_ONE_OUT)
        {
            CUserManager.Instance.owner.update_best_homerun(this.play_record.homerun);
            CUserManager.Instance.owner.update_best_distance(this.play_record.distance);
            CUserManager.Instance.owner.update_best_combo(play_record.best_combo, false);            
            CUserManager.Instance.owner.update_mode_one_out_high_score(this.play_record.homerun);

            CLocalEventDailyMissionManager.Instance.daily_mission_data.One_out_mode_homerun = this.play_record.homerun;
        }
        else if (CPlayManager.Instance.mode == GAME_MODE.MODE_SPEED)
        {
            CUserManager.Instance.owner.update_best_homerun(this.play_record.homerun);
            CUserManager.Instance.owner.update_best_distance(this.play_record.distance);
            CUserManager.Instance.owner.update_best_combo(play_record.best_combo, false);
            CUserManager.Instance.owner.update_mode_100_ball_best_homerun(this.play_record.homerun);

            CLocalEventDailyMissionManager.Instance.daily_mission_data.Speed_mode_homerun = this.play_record.homerun;
        }

        CUserManager.Instance.owner.update_total_homerun(this.play_record.homerun);
        CUserManager.Instance.owner.update_total_distance(this.play_record.distance);
        CUserManager.Instance.owner.update_total_combo(play_record.best_combo);
        CUserManager.Instance.owner.update_total_perfect(this.play_record.hit_perfect_count);
        CUserManager.Instance.owner.update_total_great(this.play_record.hit_great_count);
        CUserManager.Instance.owner.update_total_nice(this.play_record.hit_nice_count);
        CUserManager.Instance.owner.update_total_hit_magic_ball(this.play_record.hit_magic_count);
        CUserManager.Instance.owner.update_total_hit_critical(this.play_record.hit_critical_count);

        // Serializes the owner with ToString and saves that string. The daily mission counters are
        // saved separately afterwards.
        string data = CUserManager.Instance.owner.ToString();
        CSaveFileManager.Instance.save(data);

        CLocalEventDailyMissionManager.Instance.daily_mission_data.Total_homerun += this.play_record.homerun;
        CLocalEventDailyMissionManager.Instance.daily_mission_data.Total_perfect += this.play_record.hit_perfect_count;

        CLocalEventDailyMissionManager.Instance.daily_mission_data.save();

        yield return new WaitForSeconds(delay);
        clear_resources();


        // BEST_SCORE comes from new_score only in classic and from new_homerun only in speed, so
        // the list holds at most three entries, one per popup in show_new_record. Only reset
        // clears the list.
        if (this.play_record.new_score == true && CPlayManager.Instance.mode == GAME_MODE.MODE_CLASSIC )
        {
            user_result_data.Add(new ResultData(RECORD_TYPE.BEST_SCORE, play_record.score));
        }

        if (this.play_record.new_homerun == true && CPlayManager.Instance.mode == GAME_MODE.MODE_SPEED )
        {            
            user_result_data.Add(new ResultData(RECORD_TYPE.BEST_SCORE, play_record.homerun));            
        }
        
        if (this.play_record.new_distance == true)
        {
            user_result_data.Add(new ResultData(RECORD_TYPE.LONGEST, play_record.distance));
        }

        if (this.play_record.new_combo == true)
        {
            user_result_data.Add(new ResultData(RECORD_TYPE.COMBO, play_record.best_combo));
        }

        // With no new record, the result screen opens directly; otherwise the new-record popup
        // comes first. Leaderboard scores are submitted either way.
        if (user_result_data.Count == 0)
        {
            show_result();
        }
        else
        {
            show_new_record(user_result_data);
        }

        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.GAME_BEST_SCORE, CUserManager.Instance.owner.best_score);
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.GAME_LONGEST, CUserManager.Instance.owner.best_distance);
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.GAME_BEST_COMBO_COUNT, CUserManager.Instance.owner.best_combo);
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.GAME_TOTAL_HOMERUN_COUNT, CUserManager.Instance.owner.total_homerun);
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.GAME_TOTAL_LENGTH_OF_HOMERUN, CUserManager.Instance.owner.total_distance);
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.GAME_TOTAL_PERFECT_COUNT, CUserManager.Instance.owner.total_perfect);
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.GAME_TOTAL_GREAT_COUNT, CUserManager.Instance.owner.total_great);
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.GAME_TOTAL_NICE_COUNT, CUserManager.Instance.owner.total_nice);
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.GAME_TOTAL_MAGIC_BALL_COUNT, CUserManager.Instance.owner.total_hit_magic_ball);
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.GAME_TOTAL_CRITICAL_COUNT, CUserManager.Instance.owner.total_hit_critical);        
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.ONE_OUT_MODE_BEST_HOMERUN, CUserManager.Instance.owner.mode_one_out_high_score);
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.SPEED_MODE_BEST_HOMERUN, CUserManager.Instance.owner.mode_100_ball_high_score);
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.HIGHEST_PLAYER_ITEM_LEVEL, CUserManager.Instance.owner.item_manager.inventory.get_highest_level(ITEM_TYPE.CHARACTER));
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.HIGHEST_BAT_ITEM_LEVEL, CUserManager.Instance.owner.item_manager.inventory.get_highest_level(ITEM_TYPE.BAT));
        CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.HIGHEST_USER_LEVEL, CUserManager.Instance.owner.level);
                 
        CFacebookManager.Instance.submit_score(CUserManager.Instance.owner.best_score);
        
        CLocalEventDailyMissionManager.Instance.check_mission_list();        
    }

    /// <summary>
    /// Moves the current ball to the origin before every pooled ball is restored. It then destroys
    /// the pitcher character in classic and one-out, or the pitching machine in MODE_SPEED; with
    /// mode NONE it destroys neither.
    /// </summary>
    public void clear_resources()
    {
        if (CPlayManager.Instance.current_ball != null)
        {
            CPlayManager.Instance.current_ball.transform.position = Vector3.zero;
        }

        CBallObjectPool.Instance.restore_all();

        if (CPlayManager.Instance.mode == GAME_MODE.MODE_CLASSIC || CPlayManager.Instance.mode == GAME_MODE.MODE_ONE_OUT)
        {
            CCharacterManager.Instance.destroy(pitcher.gameObject);
        }
        else if (CPlayManager.Instance.mode == GAME_MODE.MODE_SPEED)
        {
            pitching_machine.destroy();
        }
        CMultipleUIObjectManager.Instance.restore_all_to_pool("adcoin");
        bonus_object_manager.hide_all();

        if (CUIManager.Instance.get_component<CGame>().text_effect)
        {
            CUIManager.Instance.get_component<CGame>().text_effect.hide_homerun_distance();
        }

        CGameManager.Instance.camera_animation_stop_all();
    }

    /// <summary>
    /// Picks the popup that matches the entry count, from one to three. The new-record sound plays
    /// whatever the count.
    /// </summary>
    private void show_new_record(List<ResultData> data)
    {
        if (data.Count == 1)
        {
            CPopupResultOne.show();
            CUIManager.Instance.get_component<CPopupResultOne>().refresh(data[0]);
        }
        else if (data.Count == 2)
        {
            CPopupResultTwo.show();
            CUIManager.Instance.get_component<CPopupResultTwo>().refresh(data[0], data[1]);
        }
        else if (data.Count == 3)
        {
            CPopupResultThree.show();
            CUIManager.Instance.get_component<CPopupResultThree>().refresh(data[0], data[1], data[2]);
        }

        CSoundManager.Instance.play("FX_RESULT_NEWRECORD");
    }


    public void show_result()
    {        
        // Stops the hit camera first. If the stored experience has reached the next level, the
        // level-up rewards are granted before the level popup opens over the result screen.
        Camera.main.GetComponent<CHitCameraWorking>().stop();

        //LevelUP Popup 보여주기...
        int user_level = CUserManager.Instance.owner.level;
        long user_exp = CUserManager.Instance.owner.exp;
        if (RefLevel.is_level_up(user_level, user_exp) == true)
        {
            CGameManager.Instance.rewards_of_level_up();
            CPopupLevel.show();
        }

        CGameResult.show();
        CSoundManager.Instance.play("FX_GAME_RESULT");

        // The mastery level-up is shown when either the mounted character or the mounted bat has
        // levelled up.
        if (RefLevelItem.is_level_up(CUserManager.Instance.owner.item_manager.mount_items[ITEM_TYPE.CHARACTER]) == true ||
            RefLevelItem.is_level_up(CUserManager.Instance.owner.item_manager.mount_items[ITEM_TYPE.BAT]) == true
            )
        {
            CUIManager.Instance.get_component<CGameResult>().show_level_up_of_item_mastery();
        }
    }

    public void record_score(float score)
    {
        // The cast truncates toward zero, so 12.9 records as 12.
        record_score((int)score);
    }

    public void record_score(int score)
    {
        // The top score and new-record text update only in classic. new_score is set in any mode
        // once the score beats the owner's best, but the result list uses it only in classic.
        this.play_record.update_score(score);

        if (CPlayManager.Instance.mode == GAME_MODE.MODE_CLASSIC)
        {
            CUIManager.Instance.get_component<CGameTop>().update_score(this.play_record.score, CPlayManager.Instance.DurationDistanceUp);
        }

        if (CUserManager.Instance.owner.is_best_score(this.play_record.score))
        {
            // The text shows the first time the best is passed in a game, or every time while
            // always_show_newrecord_best_score is true.
            if (this.play_record.new_score == false || this.always_show_newrecord_best_score == true)
            {
                if (CPlayManager.Instance.mode == GAME_MODE.MODE_CLASSIC)
                {
                    CUIManager.Instance.get_component<CGame>().text_effect.set_visible_newrecord(RECORD_TYPE.BEST_SCORE, true, CPlayManager.Instance.DurationDistanceUp);
                }
                this.play_record.new_score = true;
            }
            if ( CPlayManager.Instance.mode == GAME_MODE.MODE_CLASSIC )
            {
                CUIManager.Instance.get_component<CGameTop>().update_best_score(this.play_record.score);
            }
        }
    }

    public void record_homerun(int add_count)
    {
        // Adds add_count, so reset's zero only refreshes the display. In one-out and speed the top
        // score shows the homerun count.
        this.play_record.homerun += add_count;
        CUIManager.Instance.get_component<CGame>().update_homerun(this.play_record.homerun);

        if (CPlayManager.Instance.mode == GAME_MODE.MODE_ONE_OUT)
        {
            CUIManager.Instance.get_component<CGameTop>().update_score(this.play_record.homerun, 0);
        }

        if (CPlayManager.Instance.mode == GAME_MODE.MODE_SPEED)
        {
            CUIManager.Instance.get_component<CGameTop>().update_score(this.play_record.homerun, 0);
        }

        // One-out compares against the one-out high score. Every other mode, classic included,
        // compares against the 100-ball best homerun. In classic a win there sets new_homerun and
        // updates the CGame best homerun without any text effect.
        if (CPlayManager.Instance.mode == GAME_MODE.MODE_ONE_OUT ? CUserManager.Instance.owner.is_mode_one_out_high_score(this.play_record.homerun) : CUserManager.Instance.owner.is_mode_100_ball_best_homerun(this.play_record.homerun))
        {
            if (CPlayManager.Instance.mode == GAME_MODE.MODE_ONE_OUT)
            {
                CUIManager.Instance.get_component<CGame>().text_effect.set_visible_newrecord(RECORD_TYPE.BEST_SCORE, true, CPlayManager.Instance.DurationDistanceUp);
            }
            if (CPlayManager.Instance.mode == GAME_MODE.MODE_SPEED)
            {
                CUIManager.Instance.get_component<CGame>().text_effect.set_visible_newrecord(RECORD_TYPE.BEST_SCORE, true, CPlayManager.Instance.Mode_100_DurationDistanceUp);
            }
            this.play_record.new_homerun = true;
            CUIManager.Instance.get_component<CGame>().update_best_homerun(this.play_record.homerun);

            if (CPlayManager.Instance.mode == GAME_MODE.MODE_ONE_OUT)
            {
                CUIManager.Instance.get_component<CGameTop>().update_best_score(this.play_record.homerun);
            }

            if (CPlayManager.Instance.mode == GAME_MODE.MODE_SPEED)
            {
                CUIManager.Instance.get_component<CGameTop>().update_best_score(this.play_record.homerun);
            }
        }
        // The achievement coroutine starts on every call, including the zero call from reset.
        StartCoroutine(CAchievementManager.send_total_homerun());
    }

    public void record_distance(float distance)
    {
        record_distance((int)distance);
    }

    public void record_distance(int distance)
    {
        // The session distance only grows: a hit of 80 after one of 95 keeps 95 recorded and
        // displayed.
        if (this.play_record.distance < distance)
        {
            this.play_record.distance = distance;
        }

        CUIManager.Instance.get_component<CGame>().update_distance(this.play_record.distance);

        // A new longest needs both the owner's stored best and the session's own best beaten. The
        // text shows on the first such hit, or every time while always_show_newrecord_longest is
        // true.
        if (CUserManager.Instance.owner.is_best_distance(this.play_record.distance) && this.play_record.is_best_distance(this.play_record.distance))
        {            
            if (this.play_record.new_distance == false || this.always_show_newrecord_longest == true)
            {
                CUIManager.Instance.get_component<CGame>().text_effect.set_visible_newrecord(RECORD_TYPE.LONGEST, true, CPlayManager.Instance.DurationDistanceUp);
                this.play_record.new_distance = true;
            }

            CUIManager.Instance.get_component<CGame>().update_best_distance(this.play_record.distance);
            CGameManager.Instance.update_stadium_user_logest(play_record.distance);

            this.play_record.update_best_distance(distance);
        }
        StartCoroutine(CAchievementManager.send_best_distance());
        StartCoroutine(CAchievementManager.send_total_distance());

        
    }

    /// <summary>
    /// Reads latest_homerun, so set_latest_homerun must run before this for each hit.
    /// </summary>
    public void record_combo(int add_count)
    {
        // A non-homerun resets the combo to 0 and hides the combo text.
        if (this.latest_homerun == false)
        {
            this.play_record.combo = 0;
            CUIManager.Instance.get_component<CGame>().update_combo(this.play_record.combo);
            CUIManager.Instance.get_component<CGame>().text_effect.set_visible_newrecord(RECORD_TYPE.COMBO, false, 0f);
        }
        else
        {
            // A homerun adds add_count and raises best_combo when passed. The counter and record
            // checks start at 2: three homeruns in a row give 1, 2, 3, with the counter first
            // shown at 2.
            this.play_record.combo += add_count;

            if (this.play_record.best_combo < this.play_record.combo)
            {
                this.play_record.best_combo = this.play_record.combo;
            }

            if (this.play_record.combo >= 2)
            {
                CUIManager.Instance.get_component<CGame>().update_combo(this.play_record.combo);

                // A new best combo needs both the owner's stored best and the session's own best
                // beaten. The text shows on the first such combo, or every time while
                // always_show_newrecord_combo is true.
                if (CUserManager.Instance.owner.is_best_combo(this.play_record.best_combo) && this.play_record.is_best_combo(this.play_record.best_combo))
                {
                    if (this.play_record.new_combo == false || this.always_show_newrecord_combo == true)
                    {
                        CUIManager.Instance.get_component<CGame>().text_effect.set_visible_newrecord(RECORD_TYPE.COMBO, true, 0f);
                        this.play_record.new_combo = true;
                    }

                    CUIManager.Instance.get_component<CGame>().update_best_combo(this.play_record.best_combo);
                    this.play_record.update_best_combo(this.play_record.combo);
                }

                StartCoroutine(CAchievementManager.send_best_combo());
            }
        }
    }

    //##################################################################################################
}
