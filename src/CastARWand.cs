/*
 * Tracks a wand on one player's accessory port and moves this GameObject to its tip. Each Update
 * calls CastARTrackingUpdate, which reads wand results from CastARInterface. The sensor pose is
 * rescaled by the configured world scale, then combined with the world rotation and translation
 * and with chosen parts of an optional origin transform. The tip offset and rotation are applied,
 * and button and stick states are latched for the Get* queries. All members are virtual, so
 * subclasses can replace tracking or input handling.
 */
using UnityEngine;

using CastAR;






public class CastARWand : MonoBehaviour
	{
		public int m_nPlayerIndex;
		
		[Tooltip("Tracking transform origin to inherit. This will probably be the same as the players CastARCamera origin")]
		public UnityEngine.Transform m_OriginTransform;
		public bool m_bUseOriginTranslation;
		public bool m_bUseOriginRotationX;
		public bool m_bUseOriginRotationY;
		public bool m_bUseOriginRotationZ;
		
		/// <summary>
		/// Bit masks of wand buttons from the last tracking update: held, newly pressed, and newly
		/// released.
		/// </summary>
		protected uint		m_Buttons;
		protected uint		m_ButtonsDown;
		protected uint		m_ButtonsUp;

		public ECastARVIBPeripheralPorts	m_nAccessoryPort = ECastARVIBPeripheralPorts.CASTAR_VIB_PERIPHERAL_PORT_A;
		[Tooltip("Disable this when you want to derive the wand and drive its position with physics")]
		public bool m_bDoUpdateTransform = true;
		[Tooltip("Offset relative to wand tip (in wand coordinates)")]
		public Vector3 m_vTipPositionOffset = Vector3.zero;
		[Tooltip("Tip rotation. Primarily used to counter the ~35 degree tilt of the tracking sensor")]
		public Vector3 m_vTipRotationOffset = Vector3.zero;
		protected Vector3 m_TrackingPosition = Vector3.zero;
		protected Quaternion m_TrackingOrientation = Quaternion.identity;
		protected Vector3 m_vTipPosition = Vector3.zero;
		protected Quaternion m_qTipOrientation = Quaternion.identity;
		protected Vector2 m_AnalogStick = Vector2.zero;
		
		protected TCastARTrackingParms	m_TrackingParms;
		protected TCastARTrackingResults m_TrackingResults;
		protected TCastARWandResults	m_WandResults;

		// matrix of the primary pose tracking sensor
		protected Matrix4x4 m_CachedPoseMatrix = Matrix4x4.identity;

		public UnityEngine.Matrix4x4 							m_PoseMatrix 				= Matrix4x4.identity;
		public UnityEngine.Matrix4x4 							m_PoseMatrixInv 			= Matrix4x4.identity;

		public UnityEngine.Matrix4x4 							m_OriginInheritanceTransform 		= Matrix4x4.identity;
		public UnityEngine.Matrix4x4 							m_OriginInheritanceTransformInv 	= Matrix4x4.identity;
		
		public float										m_flWorldScale	= 1.0f;
		public UnityEngine.Vector3							m_vWorldTranslation	= Vector3.zero;
		public UnityEngine.Vector3							m_vWorldRotation	= Vector3.zero;
		public UnityEngine.Matrix4x4 						m_WorldMatrix		= Matrix4x4.identity;
			
		public UnityEngine.Vector3							m_vWandPosition		= Vector3.zero;
		public UnityEngine.Quaternion						m_qWandOrientation	= Quaternion.identity;

		public virtual void Awake()
		{
			//set tracking origin as ourselves to start
			m_TrackingPosition = transform.position;
			// Before the first successful tracking update, the tip is taken to be the object's
			// starting position.
			m_vTipPosition = transform.position;
		}
		
		public virtual void Update()
		{		
			CastARTrackingUpdate();
		}
		
		/// <summary>
		/// When there is no interface or the peripheral is invalid, the method returns at once, and
		/// every field, button masks included, keeps its value from the last update.
		/// </summary>
		public virtual void CastARTrackingUpdate()
		{
			CastARInterface castar = CastARInterface.Instance;
			if ( castar == null )
				return;
			
			//////////////////////////////////////////////////////////////////////////
			if ( !castar.IsPeripheralValid( m_nPlayerIndex, m_nAccessoryPort ) )
				return;
			
			// The pose is refreshed only when the call succeeds and reports valid common results;
			// otherwise the previous pose is reused. The rest of the method still runs.
			bool	bResult = castar.GetWandResults( m_nPlayerIndex, m_nAccessoryPort, ref m_TrackingParms, ref m_TrackingResults, ref m_WandResults );

			if ( bResult && m_TrackingResults.m_bCommonResultsValid )
				m_CachedPoseMatrix		= m_TrackingResults.m_CommonResults.m_PoseMatrix.AsMatrix4x4();
			
			// Apply only the pieces of the parent that we care about
			m_OriginInheritanceTransform 
				= Matrix4x4.identity;
			
			m_OriginInheritanceTransformInv
				= Matrix4x4.identity;
			
			if ( m_OriginTransform != null )
			{
				// Only the selected parts of the origin are inherited: translation when enabled,
				// and each Euler axis on its own. Rotation is applied first, then translation. The
				// inverse is what multiplies the pose below.
				Vector3 originTranslation = new Vector3(0.0f, 0.0f, 0.0f);
				Vector3 originAngles = new Vector3(0.0f, 0.0f, 0.0f);
				
				if ( m_bUseOriginTranslation == true )
				{
					originTranslation = m_OriginTransform.position;
				}
				
				Vector3 euler = m_OriginTransform.rotation.eulerAngles;
				if ( m_bUseOriginRotationX == true )
				{
					originAngles.x = euler.x;
				}
				if ( m_bUseOriginRotationY == true )
				{
					originAngles.y = euler.y;
				}
				if ( m_bUseOriginRotationZ == true )
				{
					originAngles.z = euler.z;
				}
					
				m_OriginInheritanceTransform 
					= Matrix4x4.TRS( originTranslation, Quaternion.identity, Vector3.one ) 
					* Matrix4x4.TRS( Vector3.zero, Quaternion.Euler(originAngles), Vector3.one );
				
					m_OriginInheritanceTransformInv = m_OriginInheritanceTransform.inverse;
			}
			
			//////////////////////////////////////////////////////////////////////////
			//get the world transform interface
			m_flWorldScale			= castar.m_Config.m_flWorldScale;
			m_vWorldTranslation		= castar.m_Config.m_vWorldTranslation;
			m_vWorldRotation		= castar.m_Config.m_vWorldRotation;			
			
			//calc a world matrix
			//the rotation and translation need to use different order/handed matrix calcs
			//so we break them apart and combine
			UnityEngine.Matrix4x4 rotation_mat = UnityEngine.Matrix4x4.TRS( UnityEngine.Vector3.zero, UnityEngine.Quaternion.Euler(m_vWorldRotation), UnityEngine.Vector3.one );
			UnityEngine.Matrix4x4 translation_mat = UnityEngine.Matrix4x4.TRS( m_vWorldTranslation, Quaternion.identity, Vector3.one );
			// Rotation times translation means the translation is applied first and then rotated.
			m_WorldMatrix = rotation_mat * translation_mat;
			
			//calculate the post transforms
			UnityEngine.Matrix4x4 pose_matrix = m_CachedPoseMatrix;
			// Only the translation column is divided by the world scale. For example, with scale
			// 2, a tracked x of 0.5 becomes 0.25. A scale of zero is not allowed.
			pose_matrix.m03 /= m_flWorldScale;
			pose_matrix.m13 /= m_flWorldScale;
			pose_matrix.m23 /= m_flWorldScale;
			
			//apply to pose			
			m_PoseMatrix			= pose_matrix * m_WorldMatrix * m_OriginInheritanceTransformInv;
			// m_PoseMatrix is used as a world-to-wand transform, so its inverse yields the wand's
			// world position and axes.
			m_PoseMatrixInv			= m_PoseMatrix.inverse;
			
			// Now apply per-obj offsets
			m_vWandPosition = m_PoseMatrixInv.MultiplyPoint(Vector3.zero);
			m_qWandOrientation = Quaternion.LookRotation( m_PoseMatrixInv.MultiplyVector(Vector3.forward), m_PoseMatrixInv.MultiplyVector(Vector3.up));
			
			// Calculate tip position here
			m_vTipPosition = m_vWandPosition + m_qWandOrientation * m_vTipPositionOffset;
			// The tip offset is rotated by the wand's orientation into wand space, and the tip
			// rotation offset is applied after the wand orientation.
			m_qTipOrientation = m_qWandOrientation * Quaternion.Euler(m_vTipRotationOffset);

			//apply to driven obj
			if ( m_bDoUpdateTransform )
			{
				// The transform is written only when m_bDoUpdateTransform is set, so the Get*
				// direction queries follow the tip only in that case.
				transform.position = m_vTipPosition;
				transform.rotation = m_qTipOrientation;
			}
			
			//store off toggle alue and up/down states
			//////////////////////////////////////////////////////////////////////////
			m_AnalogStick		= new Vector2( m_WandResults.m_nJoystickX, m_WandResults.m_nJoystickY );
			
			// Pressed means held and toggled; released means toggled but not held. For example,
			// current 0b01 and toggled 0b11 give down 0b01 and up 0b10.
			m_Buttons			= m_WandResults.m_nCurrentButtons;
			m_ButtonsDown		= m_WandResults.m_nCurrentButtons  & m_WandResults.m_nToggledButtons ;
			m_ButtonsUp			= ~m_WandResults.m_nCurrentButtons & m_WandResults.m_nToggledButtons ;
		}
		
		public virtual Vector2 GetAnalogStick()
		{
			return m_AnalogStick;
		}
		
		public virtual bool	GetButton( CastAR.ECastARWandButtons button )
		{
			// Returns true if any bit of the button's mask is held.
			if ( (m_Buttons & (uint)button) == 0 )
				return false;
				
			return true;
		}

		public virtual bool GetButtonDown( CastAR.ECastARWandButtons button )
		{
			if ( (m_ButtonsDown & (uint)button) == 0 )
				return false;
				
			return true;
		}

		public virtual bool GetButtonUp( CastAR.ECastARWandButtons button )
		{
			if ( (m_ButtonsUp & (uint)button) == 0 )
				return false;
				
			return true;
		}
		
		/// <summary>
		/// The direction queries read the transform, not the tracking fields.
		/// </summary>
		public virtual Vector3 GetForward()
		{
			return transform.forward;
		}
		
		public virtual Vector3 GetUp()
		{
			return transform.up;	
		}
		
		public virtual Vector3 GetRight()
		{
			return transform.right;
		}
	}
