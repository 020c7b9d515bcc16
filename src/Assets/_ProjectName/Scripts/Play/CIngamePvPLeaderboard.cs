using UnityEngine;
using System.Collections.Generic;

// The networked game's board of the room's players, most home runs first, with the player's own place
// and a "wait" sign while the others still play after the player's game is over.
public class CIngamePvPLeaderboard : MonoBehaviour
{
    class Slot
    {
        public Transform root;
        public UILabel rank;
        public UISprite flag;
        public UILabel name;
        public UILabel point;
        public UISprite back;

        public Slot(Transform root)
        {
            this.root = root;
            rank = root.FindChild("rank").GetComponent<UILabel>();
            flag = root.FindChild("flag").GetComponent<UISprite>();
            name = root.FindChild("name").GetComponent<UILabel>();
            point = root.FindChild("point").GetComponent<UILabel>();
            back = root.FindChild("back").GetComponent<UISprite>();
        }

        public void refresh(int rank, CPhotonNetworkPlayer player)
        {
            this.rank.text = rank.ToString();
            flag.spriteName = RefNationFlag.get_resources_name(player.profile.nation);
            name.text = player.profile.name;
            point.text = player.play_data.homerun_count.ToString();
            back.color = player.photonView.isMine ? new Color(1.0f, 0.0f, 0.0f, 0.7f) : new Color(0.0f, 0.0f, 0.0f, 0.7f);
            root.gameObject.SetActive(true);
        }
    }

    private Slot[] slots;
    private Transform wait;
    private UILabel my_rank;

    void Awake()
    {
        slots = new Slot[3];
        slots[0] = new Slot(transform.FindChild("ranking1"));
        slots[1] = new Slot(transform.FindChild("ranking2"));
        slots[2] = new Slot(transform.FindChild("ranking3"));
        wait = transform.FindChild("wait");
        my_rank = transform.FindChild("my_rank").GetComponent<UILabel>();
    }

    public void initialize()
    {
        set_visible_wait(false);
        refresh(CPhotonNetworkRoom.Instance.get_players_rank());
        update_rank_in_room(CPhotonNetworkRoom.Instance.get_my_rank());
    }

    // players: the room's players in order of rank
    public void refresh(List<CPhotonNetworkPlayer> players)
    {
        for (int i = 0; i < slots.Length; ++i)
        {
            if (i < players.Count) slots[i].refresh(i + 1, players[i]);
            else slots[i].root.gameObject.SetActive(false);
        }
    }

    public void set_visible_wait(bool is_visible)
    {
        wait.gameObject.SetActive(is_visible);
    }

    public void update_rank_in_room(int rank)
    {
        my_rank.text = rank.ToString();
    }
}
