/*
 * Runs a three-seat Photon room screen. Each seat tracks whether a player is assigned and draws
 * that player's flag, name, tier badge and a spawned character model. Other code fills seats with
 * set_slot and clears them with delete_slot. While is_available is true, Update reapplies each
 * seat's visibility every frame and shows the tier badge only in the room's PLAYING state. refresh
 * clears every seat and moves the camera, and on_exit clears them, stops the per-frame updates and
 * leaves the room.
 */
using UnityEngine;
using System;

public class CNetworkingRoom : MonoBehaviour
{
    [Serializable]
    public class CNetworkingRoomSlot
    {
        /// <summary>
        /// WAIT means the seat is empty and shows its waiting marker. READY means a player's data
        /// has been applied and the seat may be drawn.
        /// </summary>
        public enum SLOT_STATE : byte {
            WAIT = 0x00,
            READY,
        };

        public SLOT_STATE state;
        public Transform root;
        public Transform waiting;

        public CNetworkingTier rank;
        public UISprite flag;
        public UISprite back;
        public UISprite color;
        public UILabel name;
        public CPhotonNetworkPlayer network_player;

        private GameObject character;

        public CNetworkingRoomSlot(Transform target)
        {
            state        = SLOT_STATE.WAIT;
            root         = target;
            waiting      = root.FindChild("waiting");
            rank         = new CNetworkingTier(target.FindChild("rank"));
            flag         = root.FindChild("flag").GetComponent<UISprite>();
            back         = root.FindChild("back").GetComponent<UISprite>();
            color        = root.FindChild("color").GetComponent<UISprite>();
            name         = root.FindChild("name").GetComponent<UILabel>();
            network_player = null;
            character = null;
        }

        /// <summary>
        /// Returns the seat to its empty look and drops its player reference and any spawned model,
        /// so a later set_slot can reuse it.
        /// </summary>
        public void initialize()
        {
            state = SLOT_STATE.WAIT;
            waiting.gameObject.SetActive(true);
            rank.hide();
            flag.gameObject.SetActive(false);
            back.gameObject.SetActive(false);
            color.gameObject.SetActive(false);
            name.gameObject.SetActive(false);

            network_player = null;

            if (character != null) {
                GameObject.Destroy(character);
                character = null;
            }
        }

        /// <summary>
        /// Runs every frame from Update. Empty seats are skipped, so they keep the look initialize
        /// gave them. It reads network_player.profile in the PLAYING state, so a READY seat needs
        /// its player assigned.
        /// </summary>
        public void refresh()
        {
            if (state != SLOT_STATE.READY) return;

            waiting.gameObject.SetActive(false);
            if (CPhotonNetworkRoom.Instance.state == CPhotonNetworkRoom.NETWORK_STATE.PLAYING) {
                rank.show(network_player.profile.rank);
            }
            else {
                rank.hide();
            }
            flag.gameObject.SetActive(true);
            back.gameObject.SetActive(true);
            color.gameObject.SetActive(true);
            name.gameObject.SetActive(true);
        }

        public void set_profile(int nation, string name, bool is_mine)
        {
            flag.spriteName = RefNationFlag.get_resources_name(nation);
            this.name.text = name;
            // The local player's seat gets a red translucent back and every other seat a black
            // one, both at 0.7 alpha.
            back.color = (is_mine) ? new UnityEngine.Color(1.0f, 0.0f, 0.0f, 0.7f) : new UnityEngine.Color(0.0f, 0.0f, 0.0f, 0.7f); 
        }

        /// <summary>
        /// Spawns a hitter for the given character and bat under this seat, offset 30 up and 200
        /// forward, at a base scale of 210 times the table ratio (a ratio of 0.8 gives 168). The
        /// model is stored so initialize can destroy it.
        /// </summary>
        public void set_mount_info(int char_idx, int bat_idx)
        {
            CCharacter character = CSingletonMonobehaviour<CCharacterManager>.Instance.create_hitter(char_idx, bat_idx);
            character.transform.parent = root;

            var pos = new Vector3(0.0f, 30.0f, 200.0f);
            var rot = new Vector3(0.0f, -109.0f, 0.0f);
            var scale = new Vector3(210.0f, 210.0f, 210.0f);
            if (CSingletonMonobehaviour<CTableManager>.Instance.character_size.ContainsKey(char_idx)) {
                scale *= CSingletonMonobehaviour<CTableManager>.Instance.character_size[char_idx].ratio;
            }

            character.transform.localPosition = pos;
            character.transform.localEulerAngles = rot;
            character.transform.localScale = scale;

            character.play_animation(ANIMATION_TYPE.WIN, LOOP_TYPE.ONCE);
            // Every transform of the model, its root included, is moved to layer 5, as in the
            // lobby preview.
            foreach (var child in character.GetComponentsInChildren<Transform>()) {
                child.gameObject.layer = 5;
            }

            this.character = character.gameObject;
        }
    };

    private CNetworkingRoomSlot[] slots;
    private bool is_available;
    private Transform button_exit;

    void Awake()
    {
        slots = new CNetworkingRoomSlot[3];
        slots[0] = new CNetworkingRoomSlot(transform.FindChild("player1"));
        slots[1] = new CNetworkingRoomSlot(transform.FindChild("player2"));
        slots[2] = new CNetworkingRoomSlot(transform.FindChild("player3"));

        button_exit = transform.FindChild("button_exit");

        CUIManager.add_button_event(button_exit.gameObject, this.gameObject, "on_exit");
    }

    void Update()
    {
        // Stays off after on_exit until the next refresh sets is_available again.
        if (is_available == false) return;

        foreach (var slot in slots)
        {
            slot.refresh();
        }
    }

    public void refresh()
    {
        reset();

        is_available = true;
        set_visible_exit_button(true);

        // Limits the main camera to the Default and BG_a layers for the room view.
        UnityEngine.Camera.main.cullingMask = UnityEngine.LayerMask.GetMask(new string[] {"Default", "BG_a"});
        CSingletonMonobehaviour<CGameManager>.Instance.camera_animation(CCameraAnimation.CAMERA_ACTION.GAME_001);
    }

    public static void show()
    {
        CSingletonMonobehaviour<CUIManager>.Instance.hide_all();
        CSingletonMonobehaviour<CUIManager>.Instance.show(UI_STATE.NETWORKING_ROOM);
        CSingletonMonobehaviour<CUIManager>.Instance.get_component<CNetworkingRoom>().refresh();
    }

    /// <summary>
    /// slot_num must be 0, 1 or 2. The seat becomes READY only after its player, profile and model
    /// are applied.
    /// </summary>
    public void set_slot(int slot_num, CPhotonNetworkPlayer network_player)
    {
        slots[slot_num].network_player = network_player;

        UserProfile profile = network_player.profile;
        slots[slot_num].set_profile(profile.nation, profile.name, network_player.photonView.isMine);

        UserMountInfo mount_info = network_player.mount_info;
        slots[slot_num].set_mount_info(mount_info.mount_character, mount_info.mount_bat);

        slots[slot_num].state = CNetworkingRoomSlot.SLOT_STATE.READY;
    }

    public void delete_slot(int slot_num)
    {
        slots[slot_num].initialize();
    }

    public void set_visible_exit_button(bool is_visible)
    {
        button_exit.gameObject.SetActive(is_visible);
    }

    private void reset()
    {
        foreach (var slot in slots)
        {
            slot.initialize();
        }
    }

    private void on_exit()
    {
        // Clicks are ignored while the exit button is hidden, so set_visible_exit_button(false)
        // also blocks the back-button exit.
        if (button_exit.gameObject.activeSelf == false) return;

        CLoading.show();
        reset();

        // Stops Update from redrawing the seats that reset just cleared.
        is_available = false;

        // The local Photon player's TagObject may hold its network player. When it does, that
        // view's buffered RPCs are removed before the room is left.
        var network_player = PhotonNetwork.player.TagObject as CPhotonNetworkPlayer;
        if (network_player != null) {
            PhotonNetwork.RemoveRPCs(network_player.photonView);
        }
        PhotonNetwork.LeaveRoom();
    }

    private void on_backbutton()
    {
        on_exit();
    }
}
