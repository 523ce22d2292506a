using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.VR;
using Valnodex.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valnodex.Tests
{
    // Each test starts from an empty engine, fresh data folders and no cached settings.
    public abstract class EngineTest : IDisposable
    {
        protected string Root;

        protected EngineTest()
        {
            Restart();
        }

        // As the program starts anew.
        protected void Restart()
        {
            EngineHost.Reset();
            PhotonServer.Reset();
            Input.ResetAll();
            VRSettings.enabled = false;
            VRSettings.loadedDeviceName = "";
            EngineHost.LogToConsole = false;
            Root = Path.Combine(Path.GetTempPath(), "valnodex-tests", Guid.NewGuid().ToString("N"));
            EngineHost.DataPath = Path.Combine(Root, "Data");
            EngineHost.PersistentDataPath = Path.Combine(Root, "Persistent");
            Directory.CreateDirectory(EngineHost.DataPath);
            Directory.CreateDirectory(EngineHost.PersistentDataPath);
            ResetSingleton(typeof(PrideRel.VALNODEXConfigManager), "instance");
            TeamSpeakServer.Reset();
            // Managers of earlier tests never unsubscribe from the level editor's static selection event.
            typeof(LE_LevelEditor.Events.LE_EventInterface).GetField("OnObjectSelectedInScene", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        // Where VALNODEXConfigManager looks for nucleus.ini: beside the folder above the data folder.
        protected string IniPath
        {
            get { return Path.Combine(EngineHost.DataPath, "..", "nucleus.ini"); }
        }

        protected static void ResetSingleton(Type type, string field)
        {
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, null);
        }

        // The login and home lobby scene, loaded as the program starts.
        protected NucleusAuthentification StartHome(bool hotspot)
        {
            NucleusAuthentification login = Scenes.StartHome(hotspot);
            EngineHost.Frames(4);
            return login;
        }

        // Logs in with saved credentials at the hotspot, then clicks a world's cell in the home lobby.
        protected MetaverseInfos SelectWorld(int index)
        {
            File.WriteAllLines(Path.Combine(EngineHost.PersistentDataPath, "NuSet.con"), new[] { "alice", "secret1" });
            StartHome(true);
            MetaverseList list = UnityEngine.Object.FindObjectOfType<MetaverseList>();
            Scenes.Click(list.grid.GetComponentsInChildren<MetaverseListCell>()[index].cellMetaverseSelect);
            EngineHost.Frames(2);
            return UnityEngine.Object.FindObjectOfType<MetaverseInfos>();
        }

        // Enters the workshop world with these settings; returns the local avatar.
        protected GameObject EnterWorkshop(params string[] settings)
        {
            File.WriteAllLines(IniPath, settings);
            MetaverseInfos infos = SelectWorld(1);
            Scenes.Click(infos.btnJoin);
            EngineHost.Frames(4);
            Assert.Equal("MetaverseMekanisk", SceneManager.GetActiveScene().name);
            Assert.Equal("Mekanisk", PhotonNetwork.room.Name);
            return PhotonView.Find(PhotonNetwork.player.ID * 1000 + 1).gameObject;
        }

        // A phone's VR support on with no device loaded: the rig draws the eyes itself and the gaze is the screen's centre.
        protected static void PhoneVR()
        {
            VRSettings.enabled = true;
            VRSettings.loadedDeviceName = "None";
        }

        // The headset's tracking turns the eye camera so that the gaze meets this point.
        protected static void LookAt(Vector3 point)
        {
            Transform eye = Camera.main.transform;
            eye.rotation = Quaternion.LookRotation(point - eye.position);
            EngineHost.Frame();
        }

        // A button pressed for a frame, then let go.
        protected static void Trigger(string button)
        {
            Input.SetButton(button, true);
            EngineHost.Frame();
            Input.SetButton(button, false);
            EngineHost.Frame();
        }

        // A mobile VR user's second selection is a trigger: an axis pulled past half, then let go.
        protected static void PullTrigger()
        {
            Input.SetAxis("Selection2L", 1);
            EngineHost.Frame();
            Input.SetAxis("Selection2L", 0);
            EngineHost.Frame();
        }

        // The mouse, on the screen over this element's centre (or this object), clicks what its ray meets.
        protected static void MouseClick(Transform target)
        {
            Vector3 mouse = Camera.main.WorldToScreenPoint(Centre(target));
            Assert.True(mouse.x >= 0 && mouse.x < Screen.width && mouse.y >= 0 && mouse.y < Screen.height, target.name + " lies off the screen at " + mouse);
            Input.SetMousePosition(mouse);
            EngineHost.Frame();
            Trigger("Selection2L");
        }

        // The centre of a UI element in the world, or the point this far from it in the element's units; a scene object's position.
        protected static Vector3 Centre(Transform element, Vector2 offset = default(Vector2))
        {
            RectTransform rect = element as RectTransform;
            return rect != null ? rect.TransformPoint(rect.rect.center + offset) : element.position;
        }

        protected static PrideRel.VALNODEXPanelManager Manager
        {
            get { return PrideRel.VALNODEXPanelManager.Instance; }
        }

        // A third-person desktop user in the workshop world, with the flat panels.
        protected GameObject EnterAsThirdPerson()
        {
            return EnterWorkshop("ActorType=ThirdPerson", "ViewerType=DesktopClassic");
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            PhotonServer.Reset();
        }
    }
}
