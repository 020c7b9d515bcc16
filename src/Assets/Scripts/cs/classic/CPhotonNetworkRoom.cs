/*
 * The master client coordinates the room's match flow. In WAITING, each Update checks that at
 * least PlayerCount players exist and that each one's CPhotonNetworkPlayer tag is READY, then
 * sends game_start to all. In PLAYING, it sends game_over once every player who is not
 * disconnected reports GAMEOVER. game_start closes the room, switches to PLAYING and, after
 * DelayStartTime, shows the start screen and sets the camera layers. A three-slot peer table is
 * streamed from the master to the others only while WAITING. Rankings sort the players list by
 * homeruns, then perfect, great and nice hits, then owner id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CPhotonNetworkRoom : Photon.PunBehaviour
{
    // [member]
    private static CPhotonNetworkRoom instance;
    public NETWORK_STATE state;

    public CPhotonNetworkPeer peers;
    public List<CPhotonNetworkPlayer> players;
    /// <summary>
    /// get_my_rank looks up this entry in players.
    /// </summary>
    public CPhotonNetworkPlayer mine;

    // [인 게임]
    [SerializeField, Header("플레이 최소 인원")]
    private int player_count = 3;
    [SerializeField, Header("자동 시작 전 대기시간")]
    private float delay_start_time = 3;
    /// <summary>
    /// Both flags are recomputed from scratch on each master Update.
    /// </summary>
    private bool is_all_ready;
    private bool is_all_gameover;

    // [property]
    public int PlayerCount { get { return player_count; } }
    public float DelayStartTime { get { return delay_start_time; } }
    public static CPhotonNetworkRoom Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<CPhotonNetworkRoom>();
            }
            return instance;
        }
    }

    // [class]
    [System.Serializable]
    public class CPeerSlot
    {
        /// <summary>
        /// An empty slot always has idx -1 and a null owner, and remove returns a slot to that
        /// state.
        /// </summary>
        public CPeerSlot()
        {
            this.empty = true;
            this.idx = -1;
            this.owner = null;
        }
        public void add(int idx, PhotonPlayer owner)
        {
            this.empty = false;
            this.idx = idx;
            this.owner = owner;
        }
        public void remove()
        {
            this.empty = true;
            this.idx = -1;
            this.owner = null;
        }

        public bool empty;
        public int idx;
        public PhotonPlayer owner;
    }
    [System.Serializable]
    public class CPhotonNetworkPeer
    {
        public CPeerSlot[] slots = new CPeerSlot[3];

        public CPhotonNetworkPeer()
        {
            
        }
        public void initialize()
        {
            foreach(CPeerSlot slot in slots)
            {
                slot.remove();
            }
        }
        /// <summary>
        /// Each player's slot_num indexes the array directly, and that slot receives the view's
        /// ownerId and owner. Slots without a matching player are left unchanged.
        /// </summary>
        public void refresh()
        {
            CPhotonNetworkPlayer[] players = FindObjectsOfType<CPhotonNetworkPlayer>();
            foreach(var player in players)
            {
                this.slots[player.slot_num].add(player.photonView.ownerId, player.photonView.owner);
            }
        }
        /// <summary>
        /// This fills the first empty slot. When all three are taken, the call does nothing.
        /// </summary>
        public void add(int idx, PhotonPlayer owner)
        {
            for(int i = 0; i < 3; ++i)
            {
                if(slots[i].empty)
                {
                    slots[i].add(idx, owner);
                    break;
                }
            }
        }
        /// <summary>
        /// This clears the first slot whose idx matches. Because empty slots hold idx -1,
        /// remove(-1) clears the first empty slot.
        /// </summary>
        public void remove(int idx)
        {
            for (int i = 0; i < 3; ++i)
            {
                if (slots[i].idx == idx)
                {
                    slots[i].remove();
                    break;
                }
            }
        }
        /// <summary>
        /// There is no break, so this returns the last matching slot, or -1 when none matches. For
        /// example, idx 7 stored only in slot 2 returns 2.
        /// </summary>
        public int get_slot_by_idx(int idx)
        {
            int result = -1;
            for (int i = 0; i < 3; ++i)
            {
                if (slots[i].idx == idx)
                {
                    result = i;
                }
            }
            return result;
        }
    }

    // [enum]
    public enum NETWORK_STATE : byte
    {
        NONE,
        WAITING,
        PLAYING,
        GAMEOVER
    }

    public void destroy()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// The state passes through NONE, and then refresh sets it to WAITING.
    /// </summary>
    void Awake()
    {
        this.state = NETWORK_STATE.NONE;
        this.peers.initialize();
        this.players = new List<CPhotonNetworkPlayer>();
        this.refresh();
    }
    /// <summary>
    /// This resets to a fresh waiting round: no players, no local entry and both flags false.
    /// </summary>
    public void refresh()
    {
        this.state = NETWORK_STATE.WAITING;
        this.players.Clear();
        this.mine = null;

        is_all_ready = false;
        is_all_gameover = false;
    }
    void Update()
    {
        // Only the master client decides when the match starts and ends.
        if(PhotonNetwork.isMasterClient == false)
        {
            return;
        }

        switch(state)
        {
            case NETWORK_STATE.WAITING:
                // With PlayerCount 3, two players in the room make this return early.
                if(PhotonNetwork.playerList.Length < PlayerCount)
                {
                    return;
                }
                
                is_all_ready = true;
                foreach(var p in PhotonNetwork.playerList)
                {
                    // A player without a CPhotonNetworkPlayer tag ends the check at once. A player
                    // who is not READY only clears the flag, and the loop keeps going.
                    var player = p.TagObject as CPhotonNetworkPlayer;
                    if (player == null)
                    {
                        is_all_ready = false;
                        break;
                    }
                    if(player.player_state != CPhotonNetworkPlayer.NETWORK_PLAYER_STATE.READY)
                    {
                        is_all_ready = false;
                    }
                }
                if(is_all_ready)
                {
                    photonView.RPC("game_start", PhotonTargets.All);
                }
                break;

            case NETWORK_STATE.PLAYING:
                // Disconnected players are skipped, so if every player is disconnected the flag
                // stays true.
                is_all_gameover = true;
                foreach (var p in PhotonNetwork.playerList)
                {
                    var player = p.TagObject as CPhotonNetworkPlayer;
                    if(player.player_state == CPhotonNetworkPlayer.NETWORK_PLAYER_STATE.DISCONNECT)
                    {
                        continue;
                    }
                    
                    if (player.player_state != CPhotonNetworkPlayer.NETWORK_PLAYER_STATE.GAMEOVER)
                    {
                        is_all_gameover = false;
                    }
                }
                if (is_all_gameover)
                {
                    photonView.RPC("game_over", PhotonTargets.All);
                }
                break;
        }
        
    }
    
    [PunRPC]
    void game_start()
    {
        if(PhotonNetwork.isMasterClient)
        {
            PhotonNetwork.room.IsOpen = false;
        }
        this.state = NETWORK_STATE.PLAYING;

        CUIManager.Instance.get_component<CNetworkingRoom>().set_visible_exit_button(false);

        // The coroutine is started and stopped by name so that a repeated game_start restarts the
        // countdown instead of running two.
        StopCoroutine("routine_game_start");
        StartCoroutine("routine_game_start", DelayStartTime);
    }
    IEnumerator routine_game_start(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        CMainStart.show();

        // From now on the main camera renders only these named layers.
        Camera.main.cullingMask = LayerMask.GetMask(
            "Default", 
            "TransparentFX", 
            "Ignore Raycast", 
            "Water", 
            "ball", 
            "Char", 
            "BG_a", 
            "homerun", 
            "fense",
            "adballoon"
            );
    }
    [PunRPC]
    void game_over()
    {
        state = NETWORK_STATE.GAMEOVER;

        StartCoroutine(CSingletonMonobehaviour<CPlayManager>.Instance.routine_gameover(0));
    }
    /// <summary>
    /// This sorts players in place and returns that same list, so get_my_rank reflects this order
    /// after it is called.
    /// </summary>
    public List<CPhotonNetworkPlayer> get_players_rank()
    {
        sort();
        return this.players;
    }
    public int get_my_rank()
    {
        // FindIndex gives -1 when mine is absent, so the rank is then 0. Otherwise it is
        // one-based, so the first entry is rank 1.
        int rank = this.players.FindIndex(x => x == this.mine) + 1;
        return rank;
    }
    void sort()
    {
        // Counts are compared descending, so more homeruns rank first. For example, A and B both
        // have 5 homeruns, but A has 3 perfect hits to B's 2, so A ranks first. A full tie falls
        // back to the ascending ownerId.
        this.players.Sort((x, y) =>
        {
            int result = y.play_data.homerun_count.CompareTo(x.play_data.homerun_count);
            if(result == 0)
            {
                result = y.play_data.hit_perfect.CompareTo(x.play_data.hit_perfect);
                if(result == 0)
                {
                    result = y.play_data.hit_great.CompareTo(x.play_data.hit_great);
                    if(result == 0)
                    {
                        result = y.play_data.hit_nice.CompareTo(x.play_data.hit_nice);
                        if(result == 0)
                        {
                            result = x.photonView.ownerId.CompareTo(y.photonView.ownerId);
                        }
                    }
                }
            }
            return result;
        });
    }

    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The slot table is synced only while waiting for players.
        if(Instance.state != NETWORK_STATE.WAITING)
        {
            return;
        }

        if (stream.isWriting)
        {
            // The master writes all nine fields in a fixed order, and receivers must read them in
            // exactly the same order.
            if (PhotonNetwork.isMasterClient)
            {
                stream.Serialize(ref this.peers.slots[0].empty);
                stream.Serialize(ref this.peers.slots[0].idx);
                stream.Serialize(ref this.peers.slots[0].owner);
                stream.Serialize(ref this.peers.slots[1].empty);
                stream.Serialize(ref this.peers.slots[1].idx);
                stream.Serialize(ref this.peers.slots[1].owner);
                stream.Serialize(ref this.peers.slots[2].empty);
                stream.Serialize(ref this.peers.slots[2].idx);
                stream.Serialize(ref this.peers.slots[2].owner);
            }
        }
        else
        {
            // The master never overwrites its own table from the stream.
            if (PhotonNetwork.isMasterClient)
            {
                return;
            }
            stream.Serialize(ref this.peers.slots[0].empty);
            stream.Serialize(ref this.peers.slots[0].idx);
            stream.Serialize(ref this.peers.slots[0].owner);
            stream.Serialize(ref this.peers.slots[1].empty);
            stream.Serialize(ref this.peers.slots[1].idx);
            stream.Serialize(ref this.peers.slots[1].owner);
            stream.Serialize(ref this.peers.slots[2].empty);
            stream.Serialize(ref this.peers.slots[2].idx);
            stream.Serialize(ref this.peers.slots[2].owner);
        }
    }
}
