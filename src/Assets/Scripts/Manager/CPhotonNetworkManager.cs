/*
 * Reacts to Photon connection, lobby and room callbacks by switching screens and keeping the
 * shared CPhotonNetworkRoom's peer and player lists in step. On joining a room, each client
 * instantiates its networked player and passes its rank, flag number, nickname and mounted
 * character and bat as instantiation data. The master client also creates the room scene object
 * when it creates a room, and registers peers as they arrive. A failed random join or room
 * creation immediately tries to create an unnamed three-player room. Leaving a room destroys the
 * room object and every local player object, and a full disconnect brings back the main menu view.
 */
using UnityEngine;

public class CPhotonNetworkManager : Photon.PunBehaviour 
{
	[Tooltip("PhotonNetwork 에 사용될 Player 프리팹")]
	public  GameObject  network_player;
	[Tooltip("PhotonNetwork 에 사용될 Room 프리팹")]
	public  GameObject  network_room;	
	
	public  override void   OnConnectedToMaster()
	{
		base.OnConnectedToMaster();		
	}
	
	public  override void   OnConnectedToPhoton()
	{
		base.OnConnectedToPhoton();		
	}

	public  override void   OnConnectionFail( DisconnectCause cause )
	{
		base.OnConnectionFail( cause );
	}
	
	public  override void   OnFailedToConnectToPhoton( DisconnectCause cause )
	{
		base.OnFailedToConnectToPhoton( cause );
	}

	public  override void   OnPhotonMaxCccuReached()
	{
		base.OnPhotonMaxCccuReached();

		// Hides the loading screen when the concurrent-user limit is reached, so the player is not
		// left waiting on a join that will not happen.
		CLoading.hide();
	}
	
	public  override void   OnJoinedLobby()
	{
		base.OnJoinedLobby();

		CNetworkingLobby.show();
	}

	public  override void 	OnLeftLobby()
	{
		base.OnLeftLobby();

		CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();
	}	

	public  override void   OnJoinedRoom()
	{
		base.OnJoinedRoom();

		CLoading.hide();

		CNetworkingRoom.show();

		//  태어날 때, 정보를 누겐가에게 전달해주어야 한다.
		object[] instantiationData			= new object[] 
		{
			CSingletonMonobehaviour<CApiUser>.Instance.rank,
			CSingletonMonobehaviour<CApiUser>.Instance.flag_number,
			CSingletonMonobehaviour<CApiUser>.Instance.nickname,
			CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ ITEM_TYPE.CHARACTER ],
			CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ ITEM_TYPE.BAT ]
		};

		// The array order (rank, flag number, nickname, character, bat) is what
		// CPhotonNetworkPlayer.Awake reads back by index, casting to long, int, string, int and
		// int. Changing one side without the other breaks those casts on every client.
		GameObject photon_player	= PhotonNetwork.Instantiate( this.network_player.name, Vector3.zero, Quaternion.identity, 0, instantiationData );
		
		// The master registers only its own player here; other players are added in
		// OnPhotonPlayerConnected as they join.
		if( PhotonNetwork.isMasterClient )
		{
			CPhotonNetworkRoom.Instance.peers.add( photon_player.GetPhotonView().ownerId, photon_player.GetPhotonView().owner );
		}
	}	

	public  override void   OnCreatedRoom()
	{
		base.OnCreatedRoom();

		if( PhotonNetwork.isMasterClient )
		{
			// The object belongs to the room rather than to this player; PUN allows scene objects
			// to be instantiated only by the master client, which this check enforces.
			PhotonNetwork.InstantiateSceneObject( this.network_room.name, Vector3.zero, Quaternion.identity, 0, null );
		}
	}

	public  override void   OnLeftRoom()
	{
		base.OnLeftRoom();

		// Removes the room object first, then every CPhotonNetworkPlayer in the scene, including
		// other players' copies, because a client outside a room keeps none of them.
		CPhotonNetworkRoom.Instance.destroy();

		CPhotonNetworkPlayer[] photon_players   = FindObjectsOfType<CPhotonNetworkPlayer>();

		foreach( CPhotonNetworkPlayer player in photon_players )
		{
			Destroy( player.gameObject );
		}
	}
	
	public  override void   OnPhotonJoinRoomFailed( object[] codeAndMsg )
	{
		base.OnPhotonJoinRoomFailed( codeAndMsg );
	}
	
	public  override void   OnPhotonCreateRoomFailed( object[] codeAndMsg )
	{
		base.OnPhotonCreateRoomFailed( codeAndMsg );

		RoomOptions room_option			= new RoomOptions();
		// With CleanupCacheOnLeave false, a leaving player's buffered RPCs and instantiations stay
		// in the room cache; OnPhotonPlayerDisconnected removes them explicitly with RemoveRPCs
		// and DestroyPlayerObjects when no match is running. The null name lets the server choose
		// one.
		room_option.CleanupCacheOnLeave	= false;
		room_option.IsOpen				= true;
		room_option.IsVisible			= true;
		room_option.MaxPlayers			= 3;

		PhotonNetwork.CreateRoom( null, room_option, null );
	}
	
	public  override void   OnPhotonRandomJoinFailed( object[] codeAndMsg )
	{
		base.OnPhotonRandomJoinFailed( codeAndMsg );
		
		// Uses the same options as OnPhotonCreateRoomFailed; keep the two blocks identical when
		// the room rules change.
		RoomOptions room_option			= new RoomOptions();
		room_option.CleanupCacheOnLeave	= false;
		room_option.IsOpen				= true;
		room_option.IsVisible			= true;
		room_option.MaxPlayers			= 3;
		
		PhotonNetwork.CreateRoom( null, room_option, null );
	}

	public  override void   OnPhotonInstantiate( PhotonMessageInfo info )
	{
		base.OnPhotonInstantiate( info );
	}

	public  override void   OnPhotonPlayerConnected( PhotonPlayer newPlayer )
	{
		base.OnPhotonPlayerConnected( newPlayer );
		
		if( PhotonNetwork.isMasterClient == true )
		{
			//	this.player는 master client의 정보임.
			if( CPhotonNetworkRoom.Instance.state == CPhotonNetworkRoom.NETWORK_STATE.PLAYING )
			{
				// A player who connects while a match is PLAYING is never added to peers.
				return;
			}
			
			CPhotonNetworkRoom.Instance.peers.add( newPlayer.ID, newPlayer );
		}
		else
		{
			//	this.player는 master client가 아닌 일반 player로서의 정보.
		}
	}

	public  override void   OnPhotonPlayerDisconnected( PhotonPlayer otherPlayer )
	{
		base.OnPhotonPlayerDisconnected( otherPlayer );
		
		// TagObject is set in CPhotonNetworkPlayer.Awake. A null result means no player object was
		// registered for this PhotonPlayer, and all cleanup below is skipped.
		CPhotonNetworkPlayer photon_player	= otherPlayer.TagObject as CPhotonNetworkPlayer;

		if( photon_player == null )
		{
			return;
		}
		
		CSingletonMonobehaviour<CUIManager>.Instance.get_component< CNetworkingRoom >().delete_slot( photon_player.slot_num );

		if( PhotonNetwork.isMasterClient == true )
		{
			// During a match, the player stays in peers and players and is only marked DISCONNECT
			// on every client, so the lists still include them. Outside a match, the master
			// removes them from both lists and purges their cached RPCs and network objects.
			if( CPhotonNetworkRoom.Instance.state == CPhotonNetworkRoom.NETWORK_STATE.PLAYING )
			{
				//	state is disconnect
				byte state_data	= (byte)CPhotonNetworkPlayer.NETWORK_PLAYER_STATE.DISCONNECT;

				photon_player.photonView.RPC( "user_change_state", PhotonTargets.All, state_data );
			}
			else
			{
				CPhotonNetworkRoom.Instance.peers.remove( otherPlayer.ID );
				CPhotonNetworkRoom.Instance.players.Remove( photon_player );
				
				PhotonNetwork.RemoveRPCs( otherPlayer );
				PhotonNetwork.DestroyPlayerObjects( otherPlayer );
			}			
		}
	}

	public  override void   OnPhotonPlayerPropertiesChanged( object[] playerAndUpdatedProps )
	{
		base.OnPhotonPlayerPropertiesChanged( playerAndUpdatedProps );
	}

	public  override void   OnMasterClientSwitched( PhotonPlayer newMasterClient )
	{
		base.OnMasterClientSwitched( newMasterClient );
	}

	public  override void   OnDisconnectedFromPhoton()
	{
		base.OnDisconnectedFromPhoton();

		CMain.show();

		// Resets the main-screen hitter to the locally mounted character and its idle animation
		// before the camera returns to the main view.
		int character_idx	= CSingleton<CUserManager>.Instance.owner.item_manager.mount_items[ ITEM_TYPE.CHARACTER ];
		CSingletonMonobehaviour<CPlayManager>.Instance.update_hitter_size( character_idx );
		CSingletonMonobehaviour<CPlayManager>.Instance.update_hitter_animation( ANIMATION_TYPE.MAIN_IDLE );

		CSingletonMonobehaviour<CGameManager>.Instance.camera_animation( CCameraAnimation.CAMERA_ACTION.MAIN_VIEW );

		CSingletonMonobehaviour<CAdMobManager>.Instance.HideBanner();
	}			
}
