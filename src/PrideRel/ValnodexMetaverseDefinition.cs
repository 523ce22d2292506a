/*
 * Asset holding a metaverse's name, description, scene name and user cap, ten by default.
 */
using UnityEngine;

namespace PrideRel
{
	public class ValnodexMetaverseDefinition : ScriptableObject
	{
		[Header("General")]
		public string MetaverseName = string.Empty;
		public byte MetaverseUsersMax = 10;

		public string SceneName = string.Empty;

		public string MetaverseDescription = string.Empty;
		
	}
}
