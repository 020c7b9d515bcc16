/*
 * Runs the online lobby screen. Awake caches the buttons and wraps the character panel and four
 * ranking panels in small board objects. show() brings the screen up and calls refresh(), which
 * moves the camera, leaves only the play button visible, rebuilds the character preview and sends
 * four separate ranking requests. Each request's callback fills its own board whenever its
 * response arrives. The play, item and ad paths all end in on_networking_room_join, which asks
 * Photon for a random room, while cancel and back disconnect from Photon.
 */
using UnityEngine;
using System.Collections;

public class CNetworkingLobby : MonoBehaviour
{
    private Transform button_item;
    private Transform button_ad;
    private Transform button_play;

    /// <summary>
    /// Board wrappers hold the widgets each panel updates, so the fetch callbacks below only touch
    /// these objects and never search the hierarchy again.
    /// </summary>
    private CharacterBoard character;
    private RankPlayerBoard rank_player_top3;
    private RankPlayerBoard rank_player_mine;
    private RankNationBoard rank_nation_top3;
    private RankNationBoard rank_nation_mine;

    void Awake()
    {
        // Unity's FindChild returns null when the named child is absent, so a missing child makes
        // a later gameObject access in this method throw.
        button_item = transform.FindChild("button_item");
        button_ad = transform.FindChild("button_ad");
        button_play = transform.FindChild("button_play");

        character = new CharacterBoard(transform.FindChild("character"));

        // Player rankings sit under rank_p and nation rankings under rank_w. Each side has a
        // top-three board and a board around the local player, built from the same child names.
        Transform player = transform.FindChild("rank_p");
        rank_player_top3 = new RankPlayerBoard(player.FindChild("rank_world"));
        rank_player_mine = new RankPlayerBoard(player.FindChild("rank_mine"));

        Transform nation = transform.FindChild("rank_w");
        rank_nation_top3 = new RankNationBoard(nation.FindChild("rank_world"));
        rank_nation_mine = new RankNationBoard(nation.FindChild("rank_mine"));

        // The strings here match the handler method names defined below. The cancel button is not
        // cached; it is only wired up once, here.
        CUIManager.add_button_event(button_item.gameObject, this.gameObject, "on_button_item");
        CUIManager.add_button_event(button_ad.gameObject, this.gameObject, "on_button_ad");
        CUIManager.add_button_event(button_play.gameObject, this.gameObject, "on_button_play");
        CUIManager.add_button_event(transform.FindChild("button_cancel").gameObject, this.gameObject, "on_cancel");
    }

    /// <summary>
    /// Hides all three slots and shows the loading marker, then requests the top three classic-mode
    /// player rankings. The callback fills slot i from entry i and hides the marker again, so with
    /// fewer than three entries the remaining slots stay hidden from the initialize step.
    /// </summary>
    private void get_rank_player_top3()
    {
        foreach (var rank in rank_player_top3.slot) {
            rank.initialize();
        }
        rank_player_top3.show_loading(true);

        // Each entry is a Hashtable whose values are read through ToString and then parsed. A
        // missing key or a non-numeric value throws inside the callback, and the loading marker is
        // then left on.
        var request = CHKRequestMaker.get_topuser_rankings(3, SERVER_GAME_MODE.CLASSIC, (List) =>
                                                           {
                                                               for (int i = 0, size = List.Count ; i < size ; ++i) {
                                                                   var item = List[i] as Hashtable;
                                                                   int FLAG_NUMBER = int.Parse(item["flag_number"].ToString());
                                                                   long RANK       = long.Parse(item["rank"].ToString());
                                                                   string NICKNAME = item["nickname"].ToString();
                                                                   long SCORE      = long.Parse(item["score"].ToString());
                                                                   byte PLATFORM   = byte.Parse(item["platform"].ToString());
                                                                   // This overload passes no me flag, so the row keeps
                                                                   // whatever background and score colour it already
                                                                   // had.
                                                                   rank_player_top3.slot[i].refresh(FLAG_NUMBER, RANK, NICKNAME, SCORE, PLATFORM);
                                                               }
                                                               rank_player_top3.show_loading(false);
                                                           });

        // The request is only dispatched here and the method returns before the callback runs. The
        // four fetches started in refresh therefore proceed independently and may finish in any
        // order.
        CSingletonMonobehaviour<CMirotraApiManager>.Instance.send(request, false);
    }

    /// <summary>
    /// Same flow as the top-three fetch, but for the list around the local player. Each entry also
    /// carries a me flag that chooses the highlight for the player's own row.
    /// </summary>
    private void get_rank_player_mine()
    {
        foreach (var rank in rank_player_mine.slot) {
            rank.initialize();
        }
        rank_player_mine.show_loading(true);

        var request = CHKRequestMaker.get_user_rankings(SERVER_GAME_MODE.CLASSIC, (List) =>
                                                        {
                                                            for (int i = 0, size = List.Count ; i < size ; ++i) {
                                                                var item = List[i] as Hashtable;
                                                                int FLAG_NUMBER = int.Parse(item["flag_number"].ToString());
                                                                long RANK       = long.Parse(item["rank"].ToString());
                                                                string NICKNAME = item["nickname"].ToString();
                                                                long SCORE      = long.Parse(item["score"].ToString());
                                                                byte PLATFORM   = byte.Parse(item["platform"].ToString());
                                                                byte MY         = byte.Parse(item["me"].ToString());
                                                                rank_player_mine.slot[i].refresh(FLAG_NUMBER, RANK, NICKNAME, SCORE, PLATFORM, MY);

                                                                // When the entry is the local player's row, its
                                                                // score is also submitted to the networking
                                                                // leaderboard. The long score is cast to int for
                                                                // that call, so values above int.MaxValue do not
                                                                // survive the cast unchanged.
                                                                if (MY == 1) {
                                                                    CLeaderboardManager.sumbit_score(LEADERBOARD_TYPE.NETWORKING, (int)SCORE);
                                                                }
                                                            }
                                                            rank_player_mine.show_loading(false);
                                                        });
        
        CSingletonMonobehaviour<CMirotraApiManager>.Instance.send(request, false);
    }

    /// <summary>
    /// Nation version of the top-three fetch. Entries carry no nickname, so the name label shows
    /// the country name looked up from the flag number, and no platform icon is set.
    /// </summary>
    private void get_rank_nation_top3()
    {
        foreach (var rank in rank_nation_top3.slot) {
            rank.initialize();
        }
        rank_nation_top3.show_loading(true);

        var request = CHKRequestMaker.get_topflag_rankings(3, (List) =>
                                                           {
                                                               for (int i = 0, size = List.Count ; i < size ; ++i) {
                                                                   var item = List[i] as Hashtable;
                                                                   int FLAG_NUMBER = int.Parse(item["flag_number"].ToString());
                                                                   long RANK       = long.Parse(item["rank"].ToString());
                                                                   long SCORE      = long.Parse(item["score"].ToString());
                                                                   string NICKNAME = RefNationFlag.get_country_name(FLAG_NUMBER);
                                                                   rank_nation_top3.slot[i].refresh(FLAG_NUMBER, RANK, NICKNAME, SCORE);
                                                               }
                                                               rank_nation_top3.show_loading(false);
                                                           });

        CSingletonMonobehaviour<CMirotraApiManager>.Instance.send(request, false);
    }

    /// <summary>
    /// Fetches nation rankings around the local player's country. The me flag highlights the
    /// player's own nation row the same way it does on the player board.
    /// </summary>
    private void get_rank_nation_mine()
    {
        foreach (var rank in rank_nation_mine.slot) {
            rank.initialize();
        }
        rank_nation_mine.show_loading(true);

        var request = CHKRequestMaker.get_userflag_rankings((List) =>
                                                            {
                                                                for (int i = 0, size = List.Count ; i < size ; ++i) {
                                                                    var item = List[i] as Hashtable;
                                                                    int FLAG_NUMBER = int.Parse(item["flag_number"].ToString());
                                                                    long RANK       = long.Parse(item["rank"].ToString());
                                                                    long SCORE      = long.Parse(item["score"].ToString());
                                                                    byte MY         = byte.Parse(item["me"].ToString());
                                                                    string NAME     = RefNationFlag.get_country_name(FLAG_NUMBER);
                                                                    rank_nation_mine.slot[i].refresh(FLAG_NUMBER, RANK, NAME, SCORE, MY);
                                                                }
                                                                rank_nation_mine.show_loading(false);
                                                            });
        
        CSingletonMonobehaviour<CMirotraApiManager>.Instance.send(request, false);
    }

    public void refresh()
    {
        // The win animation on the play manager's hitter and the camera move to the main view
        // start before any lobby widget is touched.
        CSingletonMonobehaviour<CPlayManager>.Instance.hitter.play_animation(ANIMATION_TYPE.WIN, LOOP_TYPE.ONCE);
		CSingletonMonobehaviour<CGameManager>.Instance.camera_animation(CCameraAnimation.CAMERA_ACTION.MAIN_VIEW);

		UnityEngine.Camera.main.cullingMask = UnityEngine.LayerMask.GetMask(new string[] {""});

        // Only the play button stays active after refresh, so the item and ad handlers below fire
        // only while their buttons are shown.
        button_item.gameObject.SetActive(false);
        button_ad.gameObject.SetActive(false);
        button_play.gameObject.SetActive(true);

        character.refresh(CSingletonMonobehaviour<CApiUser>.Instance.flag_number, CSingletonMonobehaviour<CApiUser>.Instance.nickname);
        // Each fetch hides its slots first, so rows left from a previous visit disappear until
        // fresh data arrives.
        get_rank_player_top3();
        get_rank_player_mine();
        get_rank_nation_top3();
        get_rank_nation_mine();

        // The banner is requested last, after all four ranking requests have been sent.
        CSingletonMonobehaviour<CAdMobManager>.Instance.ShowBanner();
    }

    /// <summary>
    /// Static entry point. It hides every UI state and shows the lobby state, then calls refresh on
    /// the lobby component that the UI manager returns.
    /// </summary>
    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.NETWORKING_LOBBY);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CNetworkingLobby>().refresh();
    }

    /// <summary>
    /// Shared end of the play, item and ad paths. It asks Photon to join any random room and shows
    /// the loading overlay.
    /// </summary>
    private void on_networking_room_join()
    {
        PhotonNetwork.JoinRandomRoom();
        CLoading.show();
    }

    private void on_button_item()
    {
        var item_manager = CSingleton<CUserManager>.Instance.owner.item_manager;
        // Only when the inventory holds item 700005 is one consumed, the user saved through its
        // string form, and the room join started. Without that item, the click does nothing.
        if (item_manager.inventory.have(700005)) {
            item_manager.decrease_item(700005);

            CSingleton<CSaveFileManager>.Instance.save(CSingleton<CUserManager>.Instance.owner.ToString());
            on_networking_room_join();
        }
    }

    private void on_button_ad()
    {
        // When a rewarded video is ready, the static finish callback is set to the room join
        // before the ad starts, so the join runs from that callback rather than here. Otherwise
        // only the sorry popup is shown.
        if (CSingletonMonobehaviour<CVideoAdManager>.Instance.is_ready()) {
            CVideoAdManager.OnRewardedVideoFinished = on_networking_room_join;
            CSingletonMonobehaviour<CVideoAdManager>.Instance.show_video_ad();
        } else {
            CPopupSorry.show();
        }
    }

    private void on_button_play()
    {
        on_networking_room_join();
    }

    private void on_cancel()
    {
        PhotonNetwork.Disconnect();
    }

    /// <summary>
    /// The back button maps to the same Photon disconnect as cancel.
    /// </summary>
    private void on_backbutton()
    {
        on_cancel();
    }

    /// <summary>
    /// Shows the local player's flag and nickname, plus a preview model of a hitter built from the
    /// mounted character and bat.
    /// </summary>
    public class CharacterBoard
    {
        public UISprite nation;
        public UILabel user_name;

        public Transform root;
        public CCharacter my_character;

        public CharacterBoard(Transform root)
        {
            nation = root.FindChild("flag").GetComponent<UISprite>();
            user_name = root.FindChild("name").GetComponent<UILabel>();
            // root is the root_character child that the spawned model is parented to, not the
            // board transform passed in.
            this.root = root.FindChild("root_character");
        }

        /// <summary>
        /// Rebuilds the preview on every call. The previous model is destroyed, and a new hitter is
        /// created from the mounted character and bat indices, placed under root, turned, scaled
        /// and set to play its win animation. Unity defers Destroy to the end of the frame, so the
        /// old and new models briefly coexist.
        /// </summary>
        public void refresh(int nation, string user_name)
        {
            this.nation.spriteName = RefNationFlag.get_resources_name(nation);
            this.user_name.text = user_name;

            if (my_character != null) {
                GameObject.Destroy(my_character.gameObject);
            }

            var item_manager = CSingleton<CUserManager>.Instance.owner.item_manager;
            int char_idx = item_manager.mount_items[ITEM_TYPE.CHARACTER];
            int bat_idx  = item_manager.mount_items[ITEM_TYPE.BAT];
            my_character = CSingletonMonobehaviour<CCharacterManager>.Instance.create_hitter(char_idx, bat_idx);
            // The parent is set before the local position, rotation and scale, so those values are
            // measured relative to root.
            my_character.transform.parent = root;

            var pos = Vector3.zero;
            var rot = new Vector3(0.0f, -110.0f,  0.0f);
            // The base scale is 160 on each axis, multiplied by this character's table ratio when
            // one exists. For example, a ratio of 1.25 gives 200 per axis.
            var scale = new Vector3(160.0f, 160.0f,  160.0f);
            if (CSingletonMonobehaviour<CTableManager>.Instance.character_size.ContainsKey(char_idx)) {
                scale *= CSingletonMonobehaviour<CTableManager>.Instance.character_size[char_idx].ratio;
            }

            my_character.transform.localPosition = pos;
            my_character.transform.localEulerAngles = rot;
            my_character.transform.localScale = scale;

            my_character.play_animation(ANIMATION_TYPE.WIN, LOOP_TYPE.ONCE);

            // GetComponentsInChildren includes the model's own transform, so the whole hierarchy,
            // its root included, is moved to layer 5.
            foreach (Transform child in my_character.GetComponentsInChildren<Transform>()) {
                child.gameObject.layer = 5;
            }
        }
    }

    /// <summary>
    /// Holds three fixed row slots and a loading marker. The fetch callbacks index slot[i]
    /// directly, so this array size also bounds how many returned entries can be shown.
    /// </summary>
    public class RankPlayerBoard
    {
        public RankPlayerSlot[] slot;
        public Transform loading;

        public RankPlayerBoard(Transform root)
        {
            slot = new RankPlayerSlot[3];
            slot[0] = new RankPlayerSlot(root.FindChild("ranking1"));
            slot[1] = new RankPlayerSlot(root.FindChild("ranking2"));
            slot[2] = new RankPlayerSlot(root.FindChild("ranking3"));
            loading = root.FindChild("loading");
        }

        public void show_loading(bool active)
        {
            loading.gameObject.SetActive(active);
        }

        public class RankPlayerSlot
        {
            public UISprite slot;
            public UISprite grade;
            public UISprite nation;
            public UILabel rank;
            public UILabel user_name;
            public UILabel score;
            public UISprite platform;

            public RankPlayerSlot(Transform root)
            {
                // slot is the row's own sprite. initialize and refresh toggle its object to hide
                // or show the whole row, and the me flag swaps its sprite to change the
                // background.
                slot = root.GetComponent<UISprite>();
                grade = root.FindChild("grade").GetComponent<UISprite>();
                nation = root.FindChild("flag").GetComponent<UISprite>();
                rank = root.FindChild("rank").GetComponent<UILabel>();
                user_name = root.FindChild("name").GetComponent<UILabel>();
                score = root.FindChild("point").GetComponent<UILabel>();
                platform = root.FindChild("icon").GetComponent<UISprite>();
            }

            public void initialize()
            {
                slot.gameObject.SetActive(false);
            }

            /// <summary>
            /// Passes 0xFF as the me flag, which the full overload treats as leaving the background
            /// and score colour unchanged.
            /// </summary>
            public void refresh(int nation, long rank, string user_name, long score, byte platform)
            {
                refresh(nation, rank, user_name, score, platform, 0xFF);
            }

            public void refresh(int nation, long rank, string user_name, long score, byte platform, byte me)
            {
                // A me value of 1 gives the row the blue background and the first score colour.
                // Any other value except 0xFF sets the plain background and the second colour.
                if (me != 0xFF) {
                    slot.spriteName = (me == 1) ? "back_rank_blue" : "back_flag";
                    this.score.color = (me == 1) ? CMirotraUtility.hexToColor("00D2FFFF") : CMirotraUtility.hexToColor("9F9F9FFF");
                }
                this.nation.spriteName = RefNationFlag.get_resources_name(nation);
                // The tier badge name comes from the rank number at small size. MakePixelPerfect
                // then resizes the NGUI sprite to the size of its source image.
                grade.spriteName = RefNetworkTier.get_resource_name(rank, RefNetworkTier.TIRE_SIZE.SMALL);
                grade.MakePixelPerfect();
                this.rank.text = rank.ToString();
                this.user_name.text = user_name;
                // N0 adds group separators and no decimals. For example, 1234567 becomes 1,234,567
                // under an English culture.
                this.score.text = score.ToString("N0");
                // A platform value of 1 picks icon_and; every other value, including 0, picks
                // icon_ios.
                this.platform.spriteName = (platform == 1) ? "icon_and" : "icon_ios";

                slot.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same layout and loading logic as the player board. Its nested row type has no grade or
    /// platform icon, and its name label holds a country name.
    /// </summary>
    public class RankNationBoard
    {
        public RankPlayerSlot[] slot;
        public Transform loading;

        public RankNationBoard(Transform root)
        {
            slot = new RankPlayerSlot[3];
            slot[0] = new RankPlayerSlot(root.FindChild("ranking1"));
            slot[1] = new RankPlayerSlot(root.FindChild("ranking2"));
            slot[2] = new RankPlayerSlot(root.FindChild("ranking3"));
            loading = root.FindChild("loading");
        }

        public void show_loading(bool active)
        {
            loading.gameObject.SetActive(active);
        }

        public class RankPlayerSlot
        {
            public UISprite slot;
            public UISprite nation;
            public UILabel rank;
            public UILabel country_name;
            public UILabel point;

            public RankPlayerSlot(Transform root)
            {
                slot = root.GetComponent<UISprite>();
                nation = root.FindChild("flag").GetComponent<UISprite>();
                rank = root.FindChild("rank").GetComponent<UILabel>();
                country_name = root.FindChild("name").GetComponent<UILabel>();
                point = root.FindChild("point").GetComponent<UILabel>();
            }

            public void initialize()
            {
                slot.gameObject.SetActive(false);
            }

            public void refresh(int nation, long rank, string country_name, long point)
            {
                refresh(nation, rank, country_name, point, 0xFF);
            }

            /// <summary>
            /// Follows the same me-flag rule as the player row: 0xFF leaves the look unchanged, 1
            /// highlights, and any other value sets the plain style.
            /// </summary>
            public void refresh(int nation, long rank, string country_name, long point, byte me)
            {
                if (me != 0xFF) {
                    slot.spriteName = (me == 1) ? "back_rank_blue" : "back_flag";
                    this.point.color = (me == 1) ? CMirotraUtility.hexToColor("00D2FFFF") : CMirotraUtility.hexToColor("9F9F9FFF");
                }
                this.nation.spriteName = RefNationFlag.get_resources_name(nation);
                this.rank.text = rank.ToString();
                this.country_name.text = country_name;
                this.point.text = point.ToString("N0");

                slot.gameObject.SetActive(true);
            }
        }
    }

}
