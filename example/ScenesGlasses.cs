// The host's part for the projected-AR glasses viewer: its camera rig prefab.
using PrideRel;
using UnityEngine;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        // The glasses SDK's interface and renderer, and the tracked camera that the rig turns and carries.
        static GameObject CameraCastAR()
        {
            // The shaders the SDK's renderer loads from its resources.
            foreach (string shader in new[] { "CastAR", "CastARBlit", "CastARDistortionMesh", "CastARLatency" })
            {
                EngineHost.RegisterResource("Shaders/" + shader, new Shader { name = shader });
            }
            GameObject rig = Node("ActorCameraCastAR", null, typeof(CastARInterface), typeof(CastARRenderer));
            VALNODEXCameraCastAR camera = Node("CameraCastAR", rig.transform, typeof(Camera), typeof(CastARCamera), typeof(VALNODEXCameraCastAR)).GetComponent<VALNODEXCameraCastAR>();
            // The tracking's origin is the rig, which moves and turns with the actor.
            CastARCamera glasses = camera.GetComponent<CastARCamera>();
            glasses.m_OriginTransform = rig.transform;
            glasses.m_bUseOriginTranslation = true;
            glasses.m_bUseOriginRotationY = true;
            camera.tag = "MainCamera";
            camera.m_camera = camera.GetComponent<Camera>();
            camera.dummyRotation = Node("DummyRotation", camera.transform);
            return rig;
        }
    }
}
