using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using XUtil;


public class CUser {
    #region private property
    static Dictionary<string, int> apb;

    /* Version */
    // 1.0 : README.txt 참조
    // 2.0 : game_tutorial, game_gacha 항목 추가
    // 3.0 : mode_classic_high_score, mode_infinite_combo_high_score, mode_100_ball_high_score 추가
    // 4.0 : rune, option_vibe 항목 추가
    // 5.0 : mode_one_out_high_score 추가
    // 6.0 : 아이템에 경험치(exp) 항목 추가 (CItemOption:compose 로직과 비슷)
    // 7.0 : trophy, trophy_total 항목 추가
    private readonly string key_version = "version";
    private readonly string key_level = "level";
    private readonly string key_exp = "exp";
    private readonly string key_gold = "gold";
    private readonly string key_rune = "rune";
    private readonly string key_trophy = "trophy";
    private readonly string key_trophy_total = "trophy_total";
    private readonly string key_nation = "nation";
    private readonly string key_freegift_count = "freegift_count";
    private readonly string key_freegift_cooldown_time = "freegift_cooldown_time";
    private readonly string key_user_mount_info = "user_mount_info";
    private readonly string key_user_inventory = "user_inventory";
    private readonly string key_user_item_container = "user_item_container";
    private readonly string key_facebook_invite_user_ids = "facebook_invite_user_ids";
    private readonly string key_facebook_item_send_time = "facebook_item_send_time";

    private readonly string key_option_camera_working = "option_camera_working";
    private readonly string key_option_sound = "option_sound";
    private readonly string key_option_low_quality = "option_low_quality";
    private readonly string key_option_vibe = "option_vibe";
    private readonly string key_best_score = "best_score";
    private readonly string key_best_homerun = "best_homerun";
    private readonly string key_best_distance = "best_distance";
    private readonly string key_best_combo = "best_combo";

    private readonly string key_total_score = "total_score";
    private readonly string key_total_homerun = "total_homerun";
    private readonly string key_total_distance = "total_distance";
    private readonly string key_total_combo = "total_combo";
    private readonly string key_total_perfect = "total_perfect";
    private readonly string key_total_great = "total_great";
    private readonly string key_total_nice = "total_nice";
    private readonly string key_total_hit_magic_ball = "total_hit_magic_ball";
    private readonly string key_total_hit_critical = "hit_critical";
    private readonly string key_game_like = "game_like";
    private readonly string key_game_tutorial = "game_tutorial";
    private readonly string key_game_gacha = "game_gacha";

    private readonly string key_mode_classic_high_score = "mode_classic_high_score";
    private readonly string key_mode_infinite_combo_high_score = "mode_infinite_combo_high_score";
    private readonly string key_mode_one_out_high_score = "mode_one_out_high_score";
    private readonly string key_mode_100_ball_high_score = "mode_100_ball_high_score";
    private readonly string key_mode_networking_high_score = "mode_networking_high_score";

    private int _level;
    private long _exp;
    private int _gold;
    private int _rune;
    private int _trophy;
    private int _trophy_total;
    private const int KEY_XOR = 0x1234567;
    #endregion

    #region public properties
    public CUser()
    {
        item_manager = new CUserItemManager();
        facebook_data = new CUserFacebookData();
    }

    public int level { 
        get { return _level ^ KEY_XOR; }         
        private set { _level = value ^ KEY_XOR; }
    }
    public long exp {
        get { return _exp ^ KEY_XOR; }
        private set { _exp = value ^ KEY_XOR; }
    }
    public int gold {
        get { return _gold ^ KEY_XOR; }
        private set { _gold = value ^ KEY_XOR; }
    }
    public int rune
    {
        get { return _rune ^ KEY_XOR; }
        private set { _rune = value ^ KEY_XOR; }
    }
    public int trophy
    {
        get { return _trophy ^ KEY_XOR; }
        private set { _trophy = value ^ KEY_XOR; }
    }
    public int trophy_total
    {
        get { return _trophy_total ^ KEY_XOR; }
        private set { _trophy_total = value ^ KEY_XOR; }
    }
    public int freegift_count { get; private set; }
    public long freegift_cooldown_time { get; private set; }
    public CUserItemManager item_manager { get; private set; }
    public CUserFacebookData facebook_data { get; private set; }

    public bool option_camera_working { get; private set; }
    public bool option_sound { get; private set; }
    public bool option_low_quality { get; private set; }
    public byte option_vibe { get; private set; }
    public int best_score { get; private set; }
    public int best_homerun { get; private set; }
    public int best_distance { get; private set; }
    public int best_combo { get; private set; }

    public int total_score { get; private set; }
    public int total_homerun { get; private set; }
    public int total_distance { get; private set; }
    public int total_combo { get; private set; }
    public int total_perfect { get; private set; }
    public int total_great { get; private set; }
    public int total_nice { get; private set; }
    public int total_hit_magic_ball { get; private set; }
    public int total_hit_critical { get; private set; }
    public int mode_classic_high_score { get; private set; }
    public int mode_infinite_combo_high_score { get; private set; }
    public int mode_one_out_high_score { get; private set; }
    public int mode_100_ball_high_score { get; private set; }
    public bool game_like { get; set; }
    public bool game_tutorial { get; set; }
    public bool game_gacha { get; set; }
    #endregion

    public void initialize(string load_data)
    {
        item_manager.clear();
        facebook_data.clear();
        rune = -1;
        mode_one_out_high_score = -1;

        trophy = 0;
        trophy_total = 0;

        if (!string.IsNullOrEmpty(load_data))
        {
            update_from_json_string(load_data);
        }
        else
        {
            // Default user data
            level = 1;
            exp = 0;
            gold = 1000;
            rune = 0;
            trophy = 0;
            trophy_total = 0;
            
            freegift_count = 0;
            freegift_cooldown_time = 0;

            // Inventory
            item_manager.set_item(101009, 1);
            item_manager.set_item(500001, 1);

            item_manager.equip(ITEM_TYPE.CHARACTER, 101009);
            item_manager.equip(ITEM_TYPE.BAT, 500001);
            
            // Option
            option_camera_working = true;
            option_sound = true;
            option_low_quality = false;
            option_vibe = 0;

            // Stadium Play Record
            best_score = 0;
            best_homerun = 0;
            best_distance = 0;
            best_combo = 0;
            
            // Total Play Record
            total_score = 0;
            total_homerun = 0;
            total_distance = 0;
            total_combo = 0;
            total_perfect = 0;
            total_great = 0;
            total_nice = 0;
            total_hit_magic_ball = 0;
            total_hit_critical = 0;

        	// Review the like
			game_like = false;
			game_tutorial = false;
			game_gacha = false;

            // Play mode high score
            mode_classic_high_score = 0;
            mode_infinite_combo_high_score = 0;
            mode_100_ball_high_score = 0;
            mode_one_out_high_score = 0;



            switch (Application.systemLanguage.ToString())
            {
                case "Korean":
                    Localization.language = "Korean";
                    break;
                case "English":
                    Localization.language = "English";
                    break;
                case "ChineseSimplified":
                    Localization.language = "ChineseSimplified";
                    break;
                case "ChineseTraditional":
                    Localization.language = "ChineseTraditional";
                    break;
                case "Japanese":
                    Localization.language = "Japanese";
                    break;
                case "Spanish":
                    Localization.language = "Spanish";
                    break;
                case "French":
                    Localization.language = "French";
                    break;
                case "Italian":
                    Localization.language = "Italian";
                    break;
                case "Portuguese":
                    Localization.language = "Portuguese";
                    break;
                case "German":
                    Localization.language = "German";
                    break;
                case "Russian":
                    Localization.language = "Russian";
                    break;
                case "Vietnamese":
                    Localization.language = "Vietnamese";
                    break;
                case "Indonesian":
                    Localization.language = "Indonesian";
                    break;
                default:
                    Localization.language = "English";
                    break;
            }

            item_manager.inventory.add(700002, 5);
			item_manager.inventory.add(700003, 5);
			item_manager.inventory.add(700001, 5);
			item_manager.inventory.add(700004, 5);
			item_manager.inventory.add(700005, 5);
        }
    }

    // Update State

    #region user's param, character, bat, stadium, coin

    public void update_level(int level)
    {
        this.level = Mathf.Min(level, RefLevel.get_max_level());
    }

    public void update_exp(long add_exp)
    {
        exp = Math.Min(exp + add_exp, RefLevel.get_max_exp());
    }

    public void update_item_level(int level)
    {
    }

    public void update_item_exp(int add_exp)
    {
        int item_char = item_manager.mount_items[ITEM_TYPE.CHARACTER];
        int item_bat = item_manager.mount_items[ITEM_TYPE.BAT];

        if (item_char != 101009)
            item_manager.item_option_container.set_option(item_char, "exp", (short)add_exp, false);

        if (item_bat != 500001)
            item_manager.item_option_container.set_option(item_bat, "exp", (short)add_exp, false);
    }

    public void update_gold(int add_gold)
    {
        gold = (int)Mathf.Min(gold + (long)add_gold, int.MaxValue);
    }

    public void update_rune(int add_rune)
    {
        rune = (int)Mathf.Min(rune + (long)add_rune, int.MaxValue);
    }

    public void update_trophy(int add_trophy)
    {
        trophy = (int)Mathf.Min(trophy + (long)add_trophy, int.MaxValue);
    }

    public void update_trophy_total(int add_trophy)
    {
        trophy_total = (int)Mathf.Min(trophy_total + (long)add_trophy, int.MaxValue);
    }

    public void update_freegift_count(int add_count)
    {
        freegift_count = (int)Mathf.Min(freegift_count + (long)add_count, 5f);
    }
    public void update_freegift_cooldown_time(long time)
    {
        freegift_cooldown_time = time;
    }
    public void update_option_camera_working(bool flag)
    {
        option_camera_working = flag;
    }
    public void update_option_sound(bool flag)
    {
        option_sound = !flag;
    }
    public void update_option_low_quality(bool flag)
    {
        option_low_quality = !flag;
    }

    public void update_option_vibe()
    {
        option_vibe += 1;
        if (option_vibe > 2)
        {
            option_vibe = 0;
        }
    }

    #endregion user's param, character, bat, stadium, cion



    #region play info
    public void update_best_score(int score)
    {
        int new_score = (int)Mathf.Min((long)score, int.MaxValue);

        if (is_best_score(new_score))
        {
            best_score = new_score;
        }
    }

    public void update_best_homerun(int homerun)
    {
        int new_homerun = (int)Mathf.Min((long)homerun, int.MaxValue);

        if (is_best_homerun(new_homerun))
        {
            best_homerun = new_homerun;
        }
    }

    public void update_best_distance(int distance)
    {
        int new_distance = Math.Min(distance, int.MaxValue);

        if (is_best_distance(new_distance))
        {
            best_distance = new_distance;
        }
    }

    public void update_best_combo(int combo, bool init = false)
    {
        if (init)
        {
            best_combo = combo;
            return;
        }

        int new_combo = (int)Mathf.Min((long)combo, int.MaxValue);

        if (is_best_combo(new_combo))
        {
            best_combo = new_combo;
        }
    }

    public void update_total_score(int add_score)
    {
        total_score = (int)Math.Min(total_score + (long)add_score, int.MaxValue);
    }

    public void update_total_homerun(int add_homerun)
    {
        total_homerun = (int)Mathf.Min(total_homerun + (long)add_homerun, int.MaxValue);
    }

    public void update_total_distance(int add_distance)
    {
        total_distance = (int)Mathf.Min(total_distance + (long)add_distance, int.MaxValue);
    }

    public void update_total_combo(int add_combo)
    {
        total_combo = (int)Mathf.Min(total_combo + (long)add_combo, int.MaxValue);
    }

    public void update_total_perfect(int add_perfect)
    {
        total_perfect = (int)Mathf.Min(total_perfect + (long)add_perfect, int.MaxValue);
    }

    public void update_total_great(int add_great)
    {
        total_great = (int)Mathf.Min(total_great + (long)add_great, int.MaxValue);
    }

    public void update_total_nice(int add_nice)
    {
        total_nice = (int)Mathf.Min(total_nice + (long)add_nice, int.MaxValue);
    }

    public void update_total_hit_magic_ball(int add_hit_magic_ball)
    {
        total_hit_magic_ball = (int)Mathf.Min(total_hit_magic_ball + (long)add_hit_magic_ball, int.MaxValue);
    }

    public void update_total_hit_critical(int add_hit_critical)
    {
        total_hit_critical = (int)Mathf.Min(total_hit_critical + (long)add_hit_critical, int.MaxValue);
    }

    public void update_mode_100_ball_best_homerun(int homerun)
    {
        int new_homerun = (int)Mathf.Min((long)homerun, int.MaxValue);

        if (is_mode_100_ball_best_homerun(new_homerun))
            mode_100_ball_high_score = new_homerun;
    }

    public void update_mode_one_out_high_score(int homerun)
    {
        int new_homerun = (int)Mathf.Min((long)homerun, int.MaxValue);

        if (is_mode_one_out_high_score(new_homerun))
            mode_one_out_high_score = new_homerun;
    }
    #endregion


    #region game save
    public bool is_best_score(int score)
    {
        return best_score < score ? true : false;
    }

    public bool is_best_homerun(int homerun)
    {
        return best_homerun < homerun ? true : false;
    }

    public bool is_best_distance(int distance)
    {
        return best_distance < distance ? true : false;
    }

    public bool is_best_combo(int combo)
    {
        return best_combo < combo ? true : false;
    }

    public bool is_mode_100_ball_best_homerun(int homerun)
    {
        return mode_100_ball_high_score < homerun ? true : false;
    }

    public bool is_mode_one_out_high_score(int homerun)
    {
        return mode_one_out_high_score < homerun ? true : false;
    }

    #endregion

    public bool is_enough_coin(int amount)
    {
        return amount <= gold ? true : false;
    }

    public bool is_enough_rune(int amount)
    {
        return amount <= rune ? true : false;
    }

	public bool is_enough_trophy(int amount)
	{
		return amount <= trophy ? true : false;
	}

    public override string ToString()
    {
        Hashtable ht = new Hashtable();
        ht.Clear();
        ht.Add(key_version, 7);
        ht.Add(key_level, level);
        ht.Add(key_exp, exp);
        ht.Add(key_gold, gold);
        ht.Add(key_rune, rune);
        ht.Add(key_trophy, trophy);
        ht.Add(key_trophy_total, trophy_total);
        ht.Add(key_freegift_count, freegift_count);
        ht.Add(key_freegift_cooldown_time, freegift_cooldown_time / 10000000L);

        Hashtable sub_ref = new Hashtable();
        sub_ref.Clear();
        foreach (KeyValuePair<ITEM_TYPE, int> pair in item_manager.mount_items)
        {
            sub_ref.Add(pair.Key, pair.Value);
        }
        ht.Add(key_user_mount_info, sub_ref);


        Hashtable sub_ref2 = new Hashtable();
        sub_ref2.Clear();
        foreach (KeyValuePair<int, short> pair in item_manager.inventory.items)
        {
			sub_ref2.Add(pair.Key, pair.Value);
        }
        ht.Add(key_user_inventory, sub_ref2);
        

        Hashtable sub_ref3 = new Hashtable();
        sub_ref3.Clear();
        foreach (KeyValuePair<int, CItemOption> pair in item_manager.item_option_container.items)
        {
            Hashtable sub_ref4 = new Hashtable();
            sub_ref4.Clear();

            sub_ref4.Add("exp", pair.Value.exp);

            sub_ref3.Add(pair.Key, sub_ref4);
        }
        ht.Add(key_user_item_container, sub_ref3);

        ht.Add(key_facebook_invite_user_ids, facebook_data.Invite_user_ids().ToArray());
        Hashtable sub_ref5 = new Hashtable();
        sub_ref5.Clear();
        foreach (KeyValuePair<string, long> pair in facebook_data.Item_send_time())
        {
            sub_ref5.Add(pair.Key, pair.Value / 10000000L);
        }
        ht.Add(key_facebook_item_send_time, sub_ref5);


        ht.Add(key_option_camera_working, option_camera_working);
        ht.Add(key_option_sound, option_sound);
        ht.Add(key_option_low_quality, option_low_quality);
        ht.Add(key_option_vibe, option_vibe);

        ht.Add(key_best_score, best_score);
        ht.Add(key_best_homerun, best_homerun);
        ht.Add(key_best_distance, best_distance);
        ht.Add(key_best_combo, best_combo);

        ht.Add(key_total_score, total_score);
        ht.Add(key_total_homerun, total_homerun);
        ht.Add(key_total_distance, total_distance);
        ht.Add(key_total_combo, total_combo);
        ht.Add(key_total_perfect, total_perfect);
        ht.Add(key_total_great, total_great);
        ht.Add(key_total_nice, total_nice);
        ht.Add(key_total_hit_magic_ball, total_hit_magic_ball);
        ht.Add(key_total_hit_critical, total_hit_critical);
        ht.Add(key_game_like, game_like);
        ht.Add(key_game_tutorial, game_tutorial);
        ht.Add(key_game_gacha, game_gacha);

        ht.Add(key_mode_classic_high_score, mode_classic_high_score);
        ht.Add(key_mode_infinite_combo_high_score, mode_infinite_combo_high_score);
        ht.Add(key_mode_one_out_high_score, mode_one_out_high_score);
        ht.Add(key_mode_100_ball_high_score, mode_100_ball_high_score);

        string json_string = MiniJSON.jsonEncode(ht);

        return json_string;
    }

    public byte[] ToBytes()
    {
        return System.Text.Encoding.Default.GetBytes(ToString());
    }

    public static string FromBytes(byte[] b)
    {
        return System.Text.Encoding.Default.GetString(b);
    }

    public void update_from_bytes(byte[] data)
    {
        string jsonString = FromBytes(data);

        update_from_json_string(jsonString);
    }

    public void update_from_json_string(string json_data)
    {
        Hashtable ht = (Hashtable)MiniJSON.jsonDecode(json_data);
        int version = int.Parse(ht[key_version].ToString());

        try
        {
            switch (version)
            {
                case 1: { load_version_1(ht); break; }
                case 2: { load_version_2(ht); break; }
                case 3: { load_version_3(ht); break; }
                case 4: { load_version_4(ht); break; }
                case 5: { load_version_5(ht); break; }
                case 6: { load_version_6(ht); break; }
                case 7: { load_version_7(ht); break; }
                default: break;
            }
        }
        catch (Exception)
        {
            PlayerPrefs.DeleteAll();

        }
    }

    #region Load data
    void load_version_1(Hashtable data)
    {
        level = int.Parse(data[key_level].ToString());
        exp = long.Parse(data[key_exp].ToString());
        gold = int.Parse(data[key_gold].ToString());
        freegift_count = int.Parse(data[key_freegift_count].ToString());
        freegift_cooldown_time = long.Parse(data[key_freegift_cooldown_time].ToString()) * 10000000L;

        // 인벤토리 : user_mount_info
        Hashtable user_mount_info = (Hashtable)data[key_user_mount_info];
        if (user_mount_info.ContainsKey(ITEM_TYPE.CHARACTER.ToString()))
        {
            item_manager.mount_items[ITEM_TYPE.CHARACTER] = int.Parse(CTableManager.get_data(user_mount_info, ITEM_TYPE.CHARACTER.ToString()).ToString());
        }
        if (user_mount_info.ContainsKey(ITEM_TYPE.BAT.ToString()))
        {
            item_manager.mount_items[ITEM_TYPE.BAT] = int.Parse(CTableManager.get_data(user_mount_info, ITEM_TYPE.BAT.ToString()).ToString());
        }

        Hashtable user_inventory = (Hashtable)data[key_user_inventory];
        foreach (DictionaryEntry pair in user_inventory)
        {
            int id = int.Parse(pair.Key.ToString());
            item_manager.inventory.items[id] = short.Parse(pair.Value.ToString());
        }

        ArrayList invite_user_ids = (ArrayList)data[key_facebook_invite_user_ids];
        foreach (string user_id in invite_user_ids)
        {
            facebook_data.add_invite_user(user_id);
        }
        Hashtable item_send_time = (Hashtable)data[key_facebook_item_send_time];
        foreach (DictionaryEntry pair in item_send_time)
        {
            string item_id = pair.Key.ToString();
            long send_time = long.Parse(pair.Value.ToString()) * 10000000L;
            facebook_data.set_send_time(item_id, send_time);
        }

        // 옵션      
        option_camera_working = bool.Parse(data[key_option_camera_working].ToString());
        option_sound = bool.Parse(data[key_option_sound].ToString());
        option_low_quality = bool.Parse(data[key_option_low_quality].ToString());

        best_score = int.Parse(data[key_best_score].ToString());
        best_homerun = int.Parse(data[key_best_homerun].ToString());
        best_distance = int.Parse(data[key_best_distance].ToString());
        best_combo = int.Parse(data[key_best_combo].ToString());

        // 누적 기록
        total_score = int.Parse(data[key_total_score].ToString());
        total_homerun = int.Parse(data[key_total_homerun].ToString());
        total_distance = int.Parse(data[key_total_distance].ToString());
        total_combo = int.Parse(data[key_total_combo].ToString());
        total_perfect = int.Parse(data[key_total_perfect].ToString());
        total_great = int.Parse(data[key_total_great].ToString());
        total_nice = int.Parse(data[key_total_nice].ToString());
        total_hit_magic_ball = int.Parse(data[key_total_hit_magic_ball].ToString());
        total_hit_critical = int.Parse(data[key_total_hit_critical].ToString());

        // 신규유저
        game_like = bool.Parse(data[key_game_like].ToString());
    }

    void load_version_2(Hashtable data)
    {
        load_version_1(data);

        //  신규유저 
        game_tutorial = bool.Parse(data[key_game_tutorial].ToString());
        game_gacha = bool.Parse(data[key_game_gacha].ToString());
    }

    void load_version_3(Hashtable data)
    {
        load_version_2(data);
        mode_classic_high_score = int.Parse(data[key_mode_classic_high_score].ToString());
        mode_infinite_combo_high_score = int.Parse(data[key_mode_infinite_combo_high_score].ToString());
        mode_100_ball_high_score = int.Parse(data[key_mode_100_ball_high_score].ToString());
    }

    void load_version_4(Hashtable data)
    {
        load_version_3(data);

        rune = int.Parse(data[key_rune].ToString());
        option_vibe = byte.Parse(data[key_option_vibe].ToString());
    }

    void load_version_5(Hashtable data)
    {
        load_version_4(data);

        mode_one_out_high_score = int.Parse(data[key_mode_one_out_high_score].ToString());
    }

    void load_version_6(Hashtable data)
    {
        load_version_5(data);

        /* item_option_container */
        Hashtable sub_ref = (Hashtable)data[key_user_item_container];
        foreach (DictionaryEntry pair in sub_ref)
        {
            int id = int.Parse(pair.Key.ToString());
            CItemOption option = new CItemOption();
            Hashtable option_data = (Hashtable)pair.Value;
            if (option_data.Contains("exp"))
            {
                option.exp = short.Parse(option_data["exp"].ToString());
            }
            item_manager.item_option_container.items[id] = option;
        }
    }

    void load_version_7(Hashtable data)
    {
        load_version_6(data);

        /* trophy */
        trophy = int.Parse(data[key_trophy].ToString());
        trophy_total = int.Parse(data[key_trophy_total].ToString());

    }
    #endregion
}
