/*
 * Networked player object. Awake fills the profile and mounted items from the instantiation data
 * sent by CPhotonNetworkManager.OnJoinedRoom, and registers itself as its owner's TagObject. On
 * the master client, Start looks up the owner's slot in the room's peers and broadcasts it as a
 * buffered RPC, so clients that join later receive it too. Each client then puts the player in a
 * UI slot and in the room's player list, and the owning client announces READY. State changes and
 * play statistics travel by RPC to all clients, and the statistics refresh the PvP ranking
 * display.
 */
using UnityEngine;

public class CPhotonNetworkPlayer : Photon.MonoBehaviour 
{
	public  enum	NETWORK_PLAYER_STATE : byte
	{	
		NONE		= 0x00,
		READY		= 0x01,
		GAMEOVER	= 0x02,
		DISCONNECT	= 0x03
	}

	public 	UserProfile				profile;
	public 	UserMountInfo			mount_info;
	public 	UserPlayData			play_data;
	public 	int 					slot_num;
	public 	NETWORK_PLAYER_STATE	player_state;

	public	void	destroy()
	{
		Destroy( this.gameObject );
	}

	void 	Awake()
	{
		// Lets OnPhotonPlayerDisconnected reach this component from the PhotonPlayer alone.
		photonView.owner.TagObject	= this;
		
		object[] instantiationData	= photonView.instantiationData;

		// These casts must match the types packed in OnJoinedRoom; any mismatch throws
		// InvalidCastException during Awake.
		profile.rank				= (long)instantiationData[ 0 ];
		profile.nation				= (int)instantiationData[ 1 ];
		profile.name				= (string)instantiationData[ 2 ];
		mount_info.mount_character	= (int)instantiationData[ 3 ];
		mount_info.mount_bat		= (int)instantiationData[ 4 ];
	}

	void 	Start() 
	{
		if( PhotonNetwork.isMasterClient )
		{
			this.PunRPC_initialize();
		}
	}	

	public	void	PunRPC_initialize()
	{
		int	slot	= CPhotonNetworkRoom.Instance.peers.get_slot_by_idx( photonView.ownerId );

		// AllBufferedViaServer keeps the call in the room cache, so clients joining later also run
		// user_initialize. Routing it through the server gives every client, the master included,
		// the same order.
		photonView.RPC( "user_initialize", PhotonTargets.AllBufferedViaServer, slot );
	}

	[PunRPC]
	void 	user_initialize( int slot )
	{
		// A slot of -1 means no slot was found, and the player is neither placed in the UI nor
		// added to players.
		if( slot == -1 )
		{
			return;
		}

		slot_num	= slot;
		CSingletonMonobehaviour<CUIManager>.Instance.get_component< CNetworkingRoom >().set_slot( this.slot_num, this );

		CPhotonNetworkRoom.Instance.players.Add( this );

		if( photonView.isMine )
		{
			CPhotonNetworkRoom.Instance.mine	= this;
			// Only the owner sends READY, so the state is set once by the owning client and
			// broadcast to everyone.
			PunRPC_user_change_state( NETWORK_PLAYER_STATE.READY );
		}
	}
	
	public	void	PunRPC_user_change_state( NETWORK_PLAYER_STATE state )
	{
		byte	state_data	= (byte)state;

		photonView.RPC( "user_change_state", PhotonTargets.All, state_data );
	}

	[PunRPC]
	void	user_change_state( byte data )
	{
		this.player_state	= (NETWORK_PLAYER_STATE)data;
	}	

	public	void	PunRPC_user_playdata( byte pitch, byte homerun, byte perfect, byte great, byte nice )
	{
		// Each count is a byte, so values must lie in 0–255 before this call.
		photonView.RPC( "user_playdata", PhotonTargets.All, pitch, homerun, perfect, great, nice );
	}

	[PunRPC]
	void	user_playdata( byte pitch, byte homerun, byte perfect, byte great, byte nice )
	{
		this.play_data.pitch_count		= pitch;
		this.play_data.homerun_count	= homerun;
		this.play_data.hit_perfect		= perfect;
		this.play_data.hit_great		= great;
		this.play_data.hit_nice			= nice;

		// Every client recomputes the full ranking and its own rank whenever any player's data
		// arrives.
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().pvp.refresh( CPhotonNetworkRoom.Instance.get_players_rank() );
		CSingletonMonobehaviour<CUIManager>.Instance.get_component<CGame>().pvp.update_rank_in_room( CPhotonNetworkRoom.Instance.get_my_rank() );
	}
}
