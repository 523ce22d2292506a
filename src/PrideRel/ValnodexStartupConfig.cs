/*
 * Create-menu asset holding a reactive fly-mode flag, off by default.
 */
using UnityEngine;
using UniRx;

namespace PrideRel
{
	[CreateAssetMenu()]
	public class ValnodexStartupConfig : ScriptableObject
	{
		[Header("Actor")]
		public BoolReactiveProperty FlyMode = new BoolReactiveProperty(false);
	}
}
