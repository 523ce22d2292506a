// The host's part: what every avatar carries beside its controller (name label, head look, logo), the Vive
// viewer's rig and avatar, the desktop AR camera and its AR panel, the world's floor and the pointer's cursor sprites, built in code.
using NewtonVR;
using PrideRel;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        static void RegisterRigs()
        {
            EngineHost.RegisterPrefab("Actors/ActorCameraVive", CameraVive());
            EngineHost.RegisterPrefab("Actors/ActorBaseVive1P", AvatarVive());
            EngineHost.RegisterPrefab("Actors/ActorCameraAR", CameraAR());
            foreach (string cursor in new[] { "CursorHand", "CursorCross", "CursorDragHorizontal" })
            {
                Sprite sprite = Sprite.Create(null, new Rect(0, 0, 32, 32), Vector2.zero);
                sprite.name = cursor;
                EngineHost.RegisterResource("SpatialUI/Cursors/Sprite/" + cursor, sprite);
            }
        }

        // The ground the avatars stand on (their capsules are 2 high and centred on the spawn spots), on the
        // layer the VR teleporter lands on.
        static void Floor()
        {
            BoxCollider floor = Node("Floor", null, typeof(BoxCollider)).GetComponent<BoxCollider>();
            floor.gameObject.layer = LayerMask.NameToLayer("World");
            floor.size = new Vector3(200, 1, 200);
            floor.transform.position = new Vector3(0, -1.5f, 0);
        }

        // An avatar moves once spawned, shares where its user looks and where it is, shows its owner's name to the others,
        // wears its owner's logo; the third-person avatar's head looks where its user looks.
        static void AvatarLooks(GameObject avatar)
        {
            avatar.GetComponent<VALNODEXActorController>().CanMove = true;
            avatar.GetComponent<PhotonView>().ObservedComponents.Add(avatar.GetComponent<ActorNetwork>());
            avatar.GetComponent<PhotonView>().ObservedComponents.Add(avatar.transform);
            avatar.transform.Find("ActorName").gameObject.AddComponent<FaceToOwnerActor>();
            if (avatar.GetComponent<VALNODEXActorController3P>() != null)
            {
                ActorIK ik = avatar.AddComponent<ActorIK>();
                Set(ik, "DummyCamera", avatar.transform.Find("DummyCamera"));
                Set(ik, "DummyLookAt", avatar.transform.Find("DummyLookAt"));
            }
            SkinnedMeshRenderer body = Node("Body", avatar.transform, typeof(SkinnedMeshRenderer), typeof(ActorLogo)).GetComponent<SkinnedMeshRenderer>();
            body.sharedMaterials = new[] { new Material((Shader)null) { name = "Suit" }, new Material((Shader)null) { name = "Badge" } };
            body.GetComponent<ActorLogo>().AvatarLogo = new Material((Shader)null) { name = "AvatarLogo" };
        }

        // The room-scale rig: the headset camera and the two controllers, which the tracking moves.
        static GameObject CameraVive()
        {
            GameObject rig = Node("ActorCameraVive", null, typeof(VALNODEXCameraVive), typeof(SteamVR_ControllerManager), typeof(VALNODEXPlayer));
            VALNODEXPlayer player = rig.GetComponent<VALNODEXPlayer>();
            player.Head = Node("Camera (eye)", rig.transform, typeof(Camera), typeof(VALNODEXHead)).GetComponent<VALNODEXHead>();
            player.Head.tag = "MainCamera";
            rig.GetComponent<VALNODEXCameraVive>().cameraVive = player.Head.GetComponent<Camera>();
            player.LeftHand = Node("Controller (left)", rig.transform, typeof(VALNODEXHand)).GetComponent<VALNODEXHand>();
            player.RightHand = Node("Controller (right)", rig.transform, typeof(VALNODEXHand)).GetComponent<VALNODEXHand>();
            rig.GetComponent<SteamVR_ControllerManager>().left = player.LeftHand.gameObject;
            rig.GetComponent<SteamVR_ControllerManager>().right = player.RightHand.gameObject;
            return rig;
        }

        // The Vive avatar keeps its models, its head and hand targets and its name label under ActorAvatar, which follows
        // the headset and which its view shares; ActorAvatar's own view gives the label its owner and shares the targets,
        // which follow the owner's headset and controllers.
        static GameObject AvatarVive()
        {
            GameObject avatar = Avatar<VALNODEXActorControllerVive>("ActorBaseVive1P");
            Transform actorAvatar = Node("ActorAvatar", avatar.transform, typeof(PhotonView)).transform;
            avatar.transform.Find("ActorName").SetParent(actorAvatar, false);
            avatar.GetComponent<VALNODEXActorControllerVive>().ActorAvatar = actorAvatar;
            avatar.GetComponent<PhotonView>().ObservedComponents.Add(actorAvatar);
            foreach (string model in new[] { "ModelAvatarBase", "AstronautBase", "MercenarySoldier" })
            {
                Node(model, actorAvatar, typeof(Animator));
            }
            Transform bone = actorAvatar.Find("MercenarySoldier");
            foreach (string name in new[] { "CBH Dummy_Model", "CBH Pelvis", "CBH Spine", "CBH Spine1", "CBH Spine2", "CBH Neck", "CBH Head", "CBH Camera" })
            {
                bone = Node(name, bone).transform;
            }
            bone.localPosition = new Vector3(0, 1.7f, 0);
            foreach (string target in new[] { "LeftHandTarget", "RightHandTarget", "HeadTarget" })
            {
                actorAvatar.GetComponent<PhotonView>().ObservedComponents.Add(Node(target, actorAvatar, typeof(DynamicPositionRotation)).transform);
            }
            // The right hand's pointer with its beam, which also teleports the avatar where it points on the world.
            Transform selector = avatar.transform.Find("DummyCamera/Selector");
            selector.SetParent(Node("SelectorPlacer", actorAvatar.Find("RightHandTarget")).transform, false);
            avatar.transform.Find("DummyCamera/Beam").SetParent(selector.parent, false);
            selector.name = "InteractionSelectorRight";
            selector.gameObject.AddComponent<VALNODEXSelectorTeleporter>().ActorGameObject = avatar;
            return avatar;
        }

        // The desktop AR viewer's camera: the device camera that Vuforia drives, kept in focus, with the AR panel, a world
        // canvas a four-hundredth of a metre a unit: its line infos, its info area where a machine's bubbles open one below
        // the other under the area's toolbar (its label and its close-all toggle), the role mode toggles at its bottom left
        // corner and the language toggles down its right edge, each labelled as the scene holds them.
        static GameObject CameraAR()
        {
            GameObject rig = Node("ActorCameraAR", null, typeof(Camera), typeof(VuforiaBehaviour), typeof(VuforiaFocusMode));
            rig.tag = "MainCamera";
            PanelARController panel = Node("PanelAR", rig.transform, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster), typeof(PanelARController)).GetComponent<PanelARController>();
            panel.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            panel.transform.localScale = Vector3.one / 400;
            panel.panelInfosLigne = UI<RectTransform>("PanelInfosLigne", panel.transform).gameObject;
            PanelInfosARController infos = UI<PanelInfosARController>("PanelInfosAR", panel.transform);
            ((RectTransform)infos.transform).sizeDelta = new Vector2(300, 200);
            infos.gameObject.AddComponent<VerticalLayoutGroup>();
            panel.panelInfosAR = infos.gameObject;
            panel.panelInfosARToolbar = infos.Toolbar = UI<RectTransform>("Toolbar", infos.transform).gameObject;
            Anchor(infos.Toolbar.transform, new Vector2(0, 1), new Vector2(1, 1), new Vector2(0.5f, 0)).sizeDelta = new Vector2(0, 24);
            UI<Text>("Label", infos.Toolbar.transform);
            Toggle closeAll = UI<Toggle>("ToggleCloseAll", infos.Toolbar.transform);
            closeAll.gameObject.AddComponent<Image>();
            AnchorAt(closeAll.transform, new Vector2(1, 0.5f)).sizeDelta = new Vector2(20, 20);
            closeAll.isOn = true;
            closeAll.onValueChanged.AddPersistentListener(panel, "OnCloseAllInfos");
            ToggleGroup modes = Column(UI<ToggleGroup>("Modes", panel.transform), Vector2.zero);
            panel.ToggleModeSetter = ARToggle("ToggleModeSetter", "Setter", modes, true, panel, "OnToggleModeRegleur");
            panel.ToggleModeMaintenance = ARToggle("ToggleModeMaintenance", "Maintenance", modes, false, panel, "OnToggleModeMaintenance");
            panel.ToggleModeLogistic = ARToggle("ToggleModeLogistic", "Logistics", modes, false, panel, "OnToggleModeLogistique");
            panel.ToggleModeQuality = ARToggle("ToggleModeQuality", "Quality", modes, false, panel, "OnToggleModeQualite");
            panel.ToggleGroupLanguage = Column(UI<ToggleGroup>("Languages", panel.transform), new Vector2(1, 1));
            panel.ToggleDeutsh = ARToggle("ToggleDeutsh", "Deutsch", panel.ToggleGroupLanguage, false, null, null);
            panel.ToggleEnglish = ARToggle("ToggleEnglish", "English", panel.ToggleGroupLanguage, true, null, null);
            panel.ToggleFrench = ARToggle("ToggleFrench", "Français", panel.ToggleGroupLanguage, false, null, null);
            return rig;
        }

        // A toggle of the AR panel in its group, with its image and label, calling the panel's handler when there is one.
        static Toggle ARToggle(string name, string label, ToggleGroup group, bool on, PanelARController panel, string handler)
        {
            Toggle toggle = UI<Toggle>(name, group.transform);
            toggle.gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(120, 24);
            Stretch(UI<Text>("Label", toggle.transform).transform).GetComponent<Text>().text = label;
            toggle.isOn = on;
            toggle.group = group;
            if (handler != null)
            {
                toggle.onValueChanged.AddPersistentListener(panel, handler);
            }
            return toggle;
        }

        // A group whose toggles lie one below the other from this corner of the panel, clear of the flat panels: from a
        // top corner below the flat toolbars' row, from a bottom corner below the flat tabs hanging down the left edge.
        static ToggleGroup Column(ToggleGroup group, Vector2 corner)
        {
            RectTransform column = AnchorAt(group.transform, corner);
            column.sizeDelta = new Vector2(120, 104);
            column.anchoredPosition = new Vector2(0, corner.y * -30);
            group.gameObject.AddComponent<VerticalLayoutGroup>();
            return group;
        }
    }
}
