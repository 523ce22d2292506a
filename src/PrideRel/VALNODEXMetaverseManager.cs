/*
 * Keeps a list of metaverse definitions that survives scene loads and turns a chosen entry into a
 * Photon room name and room options. Selecting by scene name or by index stores those values,
 * ConnectToSelectedMetaverse joins or creates that room, and ConnectToHome clears the selection
 * and joins the lobby instead.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PrideRel
{
	public class VALNODEXMetaverseManager : MonoBehaviour
	{
		public List<ValnodexMetaverseDefinition> listMetaverseDefinition = new List<ValnodexMetaverseDefinition>();

		private static VALNODEXMetaverseManager instance = null;

		public int selectedMetaverse = -1;

		private string NextRoomName;

		
		private RoomOptions NextRoomOptions;

		public static VALNODEXMetaverseManager Instance
		{
			get { return instance; }
		}

		public ValnodexMetaverseDefinition MetaverseDefinition;

		/// <summary>
		/// A second instance logs an error but still replaces the static reference.
		/// </summary>
		void Awake ()
		{
			DontDestroyOnLoad( transform.gameObject );

			if ( instance != null )
			{
				Debug.LogError( "VALNODEXMetaverseManager: there is already an instance of VALNODEXMetaverseManager in this scene!" );
			}

			instance = this;
		}

		/// <summary>
		/// An unmatched name falls back to index 0, and the last match wins. With scenes A, B, A,
		/// the name "A" selects 2 and "C" selects 0.
		/// </summary>
		public void SelectMetaverse ( string sceneName )
		{
			selectedMetaverse = 0;

			for ( int i = 0; i < listMetaverseDefinition.Count; i++ )
			{
				if ( listMetaverseDefinition[i].SceneName == sceneName )
				{
					selectedMetaverse = i;
				}
			}

			SelectMetaverse( selectedMetaverse );
		}

		/// <summary>
		/// A negative index only records the selection, so the previous room name and options stay
		/// in place for ConnectToSelectedMetaverse.
		/// </summary>
		public void SelectMetaverse ( int roomIndex )
		{
			selectedMetaverse = roomIndex;

			if ( selectedMetaverse >= 0 )
			{
				NextRoomName = listMetaverseDefinition[roomIndex].MetaverseName;
				RoomOptions aRoomOptions = new RoomOptions();
				aRoomOptions.IsVisible = true;
				aRoomOptions.MaxPlayers = listMetaverseDefinition[roomIndex].MetaverseUsersMax;

				NextRoomOptions = aRoomOptions;
			}
		}

		public void ConnectToHome ()
		{
			Debug.Log( "ConnectToHome" );
			selectedMetaverse = -1;
			PhotonNetwork.JoinLobby();
		}

		public void ConnectToSelectedMetaverse ()
		{
			PhotonNetwork.JoinOrCreateRoom( NextRoomName, NextRoomOptions, TypedLobby.Default );
		}

		public ValnodexMetaverseDefinition GetSelectedMetaverseInfos ()
		{
			if ( selectedMetaverse >= 0 )
			{
				return listMetaverseDefinition[selectedMetaverse];
			}
			else
			{
				return null;
			}
		}
	}
}
