// The host's part: the scenes and prefabs Unity would load, built in code.
using System;
using System.Linq;
using System.Reflection;
using PrideRel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        public const string Home = "Home";

        // The worlds the home lobby offers.
        public static readonly string[][] Worlds =
        {
            new[] { "Metaverse", "Metaverse", "The demonstration world." },
            new[] { "Mekanisk", "MetaverseMekanisk", "The machine workshop." },
        };

        // The spawn spots of every world, each with its view (SpawnInfos=P_n picks spot n).
        public static readonly Vector3[] SpawnPoints =
        {
            new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(20, 0, 5), new Vector3(-10, 0, 8),
        };

        // The icons of the panels, in the skin atlas.
        static readonly string[] Icons =
        {
            "ValnodexIconObjLib", "ValnodexIconSceneGraph", "ValnodexIconSelectionInspector", "ValnodexIconSpreadSheet",
            "ValnodexIconLocation", "ValnodexIconMediaLib", "ValnodexIconActors", "ValnodexIconOptions", "ValnodexIconVoIP",
        };

        public static void Register()
        {
            EngineHost.RegisterScene(Home, BuildHome);
            foreach (string[] world in Worlds)
            {
                EngineHost.RegisterScene(world[1], BuildWorld);
            }
            EngineHost.Build(() =>
            {
                EngineHost.RegisterPrefab("Managers", BuildManagers());
                EngineHost.RegisterPrefab("Actors/ActorCamera3P", Camera3P());
                EngineHost.RegisterPrefab("Actors/ActorCamera1P", Camera1P());
                EngineHost.RegisterPrefab("Actors/ActorCameraCastAR", CameraCastAR());
                EngineHost.RegisterPrefab("Actors/ActorCameraDive", CameraDive());
                EngineHost.RegisterPrefab("Actors/ActorCameraOculus", CameraOculus());
                EngineHost.RegisterPrefab("SpatialUI/BarrelDistortionCalibration", BarrelDistortionCalibration());
                EngineHost.RegisterPrefab("Actors/ActorBase3P", Avatar<VALNODEXActorController3P>("ActorBase3P"));
                EngineHost.RegisterPrefab("Actors/ActorBase1P", Avatar1P());
                RegisterRigs();
                EngineHost.RegisterPrefab("SpatialUI/PresenterFlatModePrefab", PresenterFlatMode());
                EngineHost.RegisterPrefab("SpatialUI/Components/ToolBarContainer", PanelContainer("ToolBarContainer", null));
                EngineHost.RegisterPrefab("SpatialUI/Components/WindowContainer", FloatingWindow());
                EngineHost.RegisterPrefab("SpatialUI/Components/CollapsibleTabContainer", CollapsibleTab());
                RegisterViewers360();
                RegisterGizmos();
                RegisterHoloBoard();
                // The box that a world's box dropper drops through its pool: a body with its collider.
                EngineHost.RegisterPrefab("BoxPool", Node("BoxPool", null, typeof(Rigidbody), typeof(BoxCollider)));
            });
            foreach (string cursor in new[] { "CursorDragHorizontal", "CursorDragVertical", "CursorDragBoth" })
            {
                EngineHost.RegisterResource("SpatialUI/Cursors/Native/" + cursor, new Texture2D(32, 32) { name = cursor });
            }
            foreach (string icon in Icons)
            {
                Sprite sprite = Sprite.Create(null, new Rect(0, 0, 32, 32), Vector2.zero);
                sprite.name = icon;
                EngineHost.RegisterResource("SpatialUI/Textures/NucleusSkin/" + icon, sprite);
            }
        }

        // As the scene file would set a serialized field, public or not.
        public static void Set(object target, string field, object value)
        {
            Type type = target.GetType();
            FieldInfo info = null;
            while (info == null && type != null)
            {
                info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                type = type.BaseType;
            }
            info.SetValue(target, value);
        }

        public static GameObject Node(string name, Transform parent, params Type[] components)
        {
            GameObject node = new GameObject(name, components);
            if (parent != null)
            {
                node.transform.SetParent(parent, false);
            }
            return node;
        }

        public static T UI<T>(string name, Transform parent) where T : Component
        {
            return Node(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();
        }

        // Loads the login scene, as the program starts, with the hotspot at this machine.
        public static NucleusAuthentification StartHome(bool hotspot)
        {
            Register();
            SceneManager.LoadScene(Home);
            EngineHost.Frame();
            NucleusAuthentification login = UnityEngine.Object.FindObjectOfType<NucleusAuthentification>();
            login.HotspotAddress = "127.0.0.1";
            login.ConnnectToLocalHotspot = hotspot;
            return login;
        }

        // What a user does: type into a field, click a button or toggle.
        public static void Type(InputField field, string text)
        {
            field.ActivateInputField();
            field.text = text;
            field.DeactivateInputField();
        }

        public static void Click(Component target)
        {
            ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        static GameObject BuildManagers()
        {
            GameObject managers = Node("Managers", null);
            VALNODEXMetaverseManager metaverseManager = managers.AddComponent<VALNODEXMetaverseManager>();
            managers.AddComponent<VALNODEXResourceManager>().LocalAssetMode = true;
            foreach (string[] world in Worlds)
            {
                ValnodexMetaverseDefinition definition = ScriptableObject.CreateInstance<ValnodexMetaverseDefinition>();
                definition.MetaverseName = world[0];
                definition.SceneName = world[1];
                definition.MetaverseDescription = world[2];
                metaverseManager.listMetaverseDefinition.Add(definition);
            }
            return managers;
        }

        // The login and the home lobby.
        static void BuildHome()
        {
            Node("EventSystem", null, typeof(EventSystem), typeof(VALNODEXCanvasInputModule));
            // A world canvas two metres before the rig that the home launcher places under RootHome, which looks along
            // the world's forward: 600 x 400 units, a three-hundredth of a metre a unit; the input module gives it its camera.
            Transform canvas = Node("HomeCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster)).transform;
            canvas.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            ((RectTransform)canvas).sizeDelta = new Vector2(600, 400);
            canvas.position = new Vector3(0, 0, 2);
            canvas.localScale = Vector3.one / 300;

            // A scene's objects start in the order they were made: the panel, made first, hides its fields
            // before the login, its parent, shows them for a manual login.
            StartingPanelController startingPanel = UI<StartingPanelController>("StartingPanel", null);
            Transform loginNode = Node("Login", canvas, typeof(RectTransform)).transform;
            startingPanel.transform.SetParent(Stretch(loginNode), false);
            NucleusAuthentification login = loginNode.gameObject.AddComponent<NucleusAuthentification>();
            // The panel's texts, then its fields and Connect, one below the other from its top left corner.
            Stretch(startingPanel.transform).gameObject.AddComponent<VerticalLayoutGroup>();
            startingPanel.NucleusInfoText = Row<Text>("NucleusInfoText", startingPanel.transform, 300);
            startingPanel.CommentsText = Row<Text>("CommentsText", startingPanel.transform, 300);
            startingPanel.FirstConnectGroup = Node("FirstConnectGroup", startingPanel.transform, typeof(RectTransform), typeof(VerticalLayoutGroup));
            ((RectTransform)startingPanel.FirstConnectGroup.transform).sizeDelta = new Vector2(200, 66);
            startingPanel.VirtualKeyboard = Node("VirtualKeyboard", startingPanel.transform, typeof(RectTransform));
            UIInputField userName = Row<UIInputField>("UserName", startingPanel.FirstConnectGroup.transform, 200);
            userName.onEndEdit.AddListener(login.OnSubmitUserName);
            UIInputField passWord = Row<UIInputField>("PassWord", startingPanel.FirstConnectGroup.transform, 200);
            passWord.onEndEdit.AddListener(login.OnSubmitPassWord);
            login.ConnectButton = Row<Button>("Connect", startingPanel.FirstConnectGroup.transform, 200);
            login.ConnectButton.interactable = false;
            login.ConnectButton.onClick.AddListener(login.OnConnect);

            // The worlds' list on the canvas's left half, the selected world's infos one below the other on its right half;
            // the home sends no line height, so both lists have their rows' height from the start: a headset line's (24 - 4).
            MetaverseList metaverseList = UI<MetaverseList>("MetaverseList", canvas);
            Anchor(metaverseList.transform, Vector2.zero, new Vector2(0.5f, 1), new Vector2(0.5f, 0.5f)).sizeDelta = Vector2.zero;
            metaverseList.grid = UI<VerticalLayoutGroup>("Grid", metaverseList.transform);
            Stretch(metaverseList.grid.transform);
            Set(metaverseList, "cellPrefab", Cell<MetaverseListCell>("MetaverseCell"));
            Set(metaverseList, "_cellHeight", 20);

            MetaverseInfos infos = UI<MetaverseInfos>("MetaverseInfos", canvas);
            Anchor(infos.transform, new Vector2(0.5f, 0), new Vector2(1, 1), new Vector2(0.5f, 0.5f)).sizeDelta = Vector2.zero;
            infos.gameObject.AddComponent<VerticalLayoutGroup>();
            infos.MetaverseName = Row<Text>("MetaverseName", infos.transform, 280);
            infos.MetaverseDescription = Row<Text>("MetaverseDescription", infos.transform, 280);
            infos.ActiveUser = Row<Text>("ActiveUser", infos.transform, 280);
            infos.btnJoin = Row<Button>("Join", infos.transform, 120);
            Stretch(UI<Text>("Text", infos.btnJoin.transform).transform).GetComponent<Text>().raycastTarget = false;
            infos.btnJoin.onClick.AddListener(infos.onClickJoin);
            infos.lblLoading = Row<Text>("Loading", infos.transform, 280);
            infos.barProgress = UI<Scrollbar>("Progress", infos.transform);
            infos.ConnectedUserList = UI<HomeActorsList>("ConnectedUsers", infos.transform);
            ((RectTransform)infos.ConnectedUserList.transform).sizeDelta = new Vector2(280, 150);
            infos.ConnectedUserList.grid = UI<VerticalLayoutGroup>("Grid", infos.ConnectedUserList.transform);
            Stretch(infos.ConnectedUserList.grid.transform);
            Set(infos.ConnectedUserList, "cellPrefab", Cell<ActorsListCell>("ActorCell"));
            Set(infos.ConnectedUserList, "_cellHeight", 20);

            UI<NucleusInfos>("NucleusInfos", canvas);

            // The viewer's camera and pointers, set up by the home launcher.
            Transform homeRoot = Node("HomeRoot", null, typeof(HomeLauncher)).transform;
            Node("RootHome", Node("ValnodexHome", homeRoot).transform);
            Node("HomePanels", homeRoot);
        }

        // A world: spawn spots and their views, the launcher, pointer input and the panel manager.
        static void BuildWorld()
        {
            Node("EventSystem", null, typeof(EventSystem), typeof(VALNODEXCanvasInputModule));
            Transform spots = Node("LocationListContainer", null).transform;
            Transform views = Node("ViewListContainer", null).transform;
            for (int i = 0; i < SpawnPoints.Length; i++)
            {
                LocationProperties location = Node("Location" + i, spots, typeof(LocationProperties)).GetComponent<LocationProperties>();
                location.transform.position = SpawnPoints[i];
                location.LocationName = Node("Name", location.transform, typeof(TypogenicText)).GetComponent<TypogenicText>();
                ViewProperties view = Node("View" + i, views, typeof(ViewProperties)).GetComponent<ViewProperties>();
                view.transform.position = SpawnPoints[i];
                view.spotUpDownRotation = Node("UpDown", view.transform);
                view.spotZoom = Node("Zoom", view.spotUpDownRotation.transform);
                Markers(location, view);
            }
            Node("BtnClickSound", null, typeof(AudioSource));
            // The scene graph's root, with a small machine: an arm with its gripper, and a base.
            Transform machine = Node("Machine", Node("Root", null).transform).transform;
            Node("Gripper", Node("Arm", machine).transform);
            Node("Base", machine);
            BuildLevelEditor();
            BuildMedia();
            Floor();
            PointerTargets();
            BuildPanelManager();
            Teleporters();
            Node("MetaverseLauncher", null, typeof(MetaverseLauncher));
        }

        // The panel contents and lists that SetActorObject moves into the panels.
        static void BuildPanelManager()
        {
            Transform manager = Node("VALNODEXPanelManager", null, typeof(RectTransform), typeof(VALNODEXPanelManager), typeof(HiResScreenShots)).transform;
            manager.GetComponent<VALNODEXPanelManager>().StartupConfig = ScriptableObject.CreateInstance<ValnodexStartupConfig>();
            // The options, a row each from the top of the content, below the header, with their images.
            Transform grid = Stretch(UI<VerticalLayoutGroup>("OptionsGrid", Stretch(UI<RectTransform>("ContentOptions", manager))).transform);
            Selectable[] options =
            {
                UI<Button>("LevelLoad", grid), UI<Button>("LevelSave", grid), UI<Button>("BarrelDistortion", grid),
                UI<Toggle>("ToggleFPS", UI<RectTransform>("ShowFPS", grid)), UI<Toggle>("ToggleFlyMode", UI<RectTransform>("FlyMode", grid)),
            };
            for (int i = 0; i < options.Length; i++)
            {
                options[i].gameObject.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(90, 20);
                ((RectTransform)(i < 3 ? options[i].transform : options[i].transform.parent)).sizeDelta = new Vector2(90, 22);
            }
            options[2].gameObject.SetActive(false);
            // The toolbars' icons lie side by side from the toolbar's top left corner, the content sized to them.
            foreach (string name in new[] { "ContentTools", "ContentPanelsAccess", "ContentSelectionEditModes", "ContentSelectionActions" })
            {
                IconToolbarController toolbar = UI<IconToolbarController>(name, manager);
                AnchorAt(toolbar.transform, new Vector2(0, 1)).gameObject.AddComponent<HorizontalLayoutGroup>();
                toolbar.ToolbarPanel = (RectTransform)toolbar.transform;
                Set(toolbar, "m_iconSize", 24);
                Set(toolbar, "m_iconInset", 4);
            }
            // The general toolbar's buttons: home and screenshot.
            VALNODEXPanelManager panels = manager.GetComponent<VALNODEXPanelManager>();
            Icon<Button>("BtnHome", manager.Find("ContentTools")).onClick.AddListener(panels.OnGotoHome);
            Icon<Button>("BtnScreenshot", manager.Find("ContentTools")).onClick.AddListener(panels.OnTakeScreenShoot);
            // The quick access toolbar's icons, each opening and closing its window.
            foreach (string window in new[] { "ObjectLibrary", "SceneGraph", "Inspector", "Views", "Locations", "MediaViewer", "MediaViewer360", "Actors", "Options", "VoIP" })
            {
                Icon<Toggle>("Icon" + window, manager.Find("ContentPanelsAccess")).gameObject.AddComponent<IconToggleAction>().target = window + "Window";
            }
            // Each content fills its window, as the options' does.
            foreach (string name in new[] { "ObjectLibrary", "SceneGraph", "SpreadSheet", "Views", "Locations", "MediaViewer", "MediaViewer360", "Actors", "VoIP" })
            {
                Stretch(UI<RectTransform>("Content" + name, manager));
            }
            Node("Popup_Text_Root", manager);
            BuildMediaViewer(manager);
            BuildSceneGraph(manager);

            ValnodexInspectorBrowser inspector = UI<ValnodexInspectorBrowser>("ContentInspector", manager);
            inspector.InspectorBrowser = List<InspectorList, InspectorListCell>(inspector.gameObject);
            BuildInspector(inspector);
            manager.GetComponent<VALNODEXPanelManager>().InspectorBrowser = inspector;
            // The lists' rows and the VoIP controls sit in their windows' contents, a list's grid filling its content (below
            // its toolbar where it has one); a 360 spot's row shows its content's kind in an icon slot at its left end.
            Stretch(List<ActorsList, ActorsListCell>(manager.gameObject, manager.Find("ContentActors")).grid.transform);
            List<ViewsList, ViewsListCell>(manager.gameObject, manager.Find("ContentViews"));
            Stretch(List<Viewer360SpotsList, Viewer360SpotsListCell>(manager.gameObject, manager.Find("ContentMediaViewer360"), cell =>
            {
                Transform slot = AnchorAt(UI<RectTransform>("Icon", cell.transform), new Vector2(0, 1));
                cell.cellContentImage = Stretch(UI<Image>("cellContentImage", slot).transform).GetComponent<Image>();
                cell.cellContentVideo = Stretch(UI<Image>("cellContentVideo", slot).transform).GetComponent<Image>();
            }).grid.transform);
            List<LocationsList, LocationsListCell>(manager.gameObject, manager.Find("ContentLocations"));
            List<PrimitivesList, PrimitivesListCell>(manager.gameObject);
            ListToolbars(manager);
            manager.gameObject.AddComponent<TeamSpeakClientNucleus>();
            VoIPController voip = manager.gameObject.AddComponent<VoIPController>();
            Transform voipContent = manager.Find("ContentVoIP");
            // Its switch and labels a row each from the top of its content, as the options are.
            voipContent.gameObject.AddComponent<VerticalLayoutGroup>();
            voip.enableVoIP = Row<Toggle>("EnableVoIP", voipContent, 90);
            voip.userName = Row<Text>("UserName", voipContent, 140);
            voip.serverName = Row<Text>("ServerName", voipContent, 140);
            voip.channelName = Row<Text>("ChannelName", voipContent, 140);
            manager.GetComponent<TeamSpeakClientNucleus>().pushCtrlToTalk = true;
            voip.enableVoIP.onValueChanged.AddListener(manager.GetComponent<TeamSpeakClientNucleus>().OnToggleVoIP);
        }

        // A row of a column laid one below the other, 22 high: a label letting the pointer through, or a control with its image.
        static T Row<T>(string name, Transform column, float width) where T : Component
        {
            T row = UI<T>(name, column);
            if (row is Text)
            {
                (row as Text).raycastTarget = false;
            }
            else
            {
                row.gameObject.AddComponent<Image>();
            }
            ((RectTransform)row.transform).sizeDelta = new Vector2(width, 22);
            return row;
        }

        // An icon of a toolbar, with its image, in its layout.
        static T Icon<T>(string name, Transform toolbar) where T : Component
        {
            T icon = UI<T>(name, toolbar);
            icon.gameObject.AddComponent<Image>();
            icon.gameObject.AddComponent<LayoutElement>();
            toolbar.GetComponent<IconToolbarController>().IconList.Add((RectTransform)icon.transform);
            return icon;
        }

        // A list on its owner, its grid under content (the owner when null), its cells' own parts made by parts.
        static TList List<TList, TCell>(GameObject owner, Transform content = null, Action<TCell> parts = null) where TList : UIList<TCell> where TCell : Component
        {
            TList list = owner.AddComponent<TList>();
            list.grid = UI<VerticalLayoutGroup>(typeof(TList).Name, content != null ? content : owner.transform);
            Set(list, "cellPrefab", Cell<TCell>(typeof(TCell).Name, parts));
            return list;
        }

        // A list cell prefab, a row as wide as a window's content, whose unset public component fields each get a child of
        // their type, laid as the cells' SetCellHeight expects: the background and the row's select button (with its image)
        // under the rest, over the row (a select that the base cell squares to the row's height across the row's middle);
        // the labels over the row, letting the pointer through; every other control (with its image) and image at the row's right end.
        static T Cell<T>(string name, Action<T> parts = null) where T : Component
        {
            T cell = UI<T>(name, null);
            ((RectTransform)cell.transform).sizeDelta = new Vector2(140, 16);
            if (parts != null)
            {
                parts(cell);
            }
            Func<FieldInfo, bool> under = f => f.Name == "cellBackground" || f.Name.EndsWith("Select");
            foreach (FieldInfo field in typeof(T).GetFields().OrderBy(f => under(f) ? 0 : 1))
            {
                if (typeof(Component).IsAssignableFrom(field.FieldType) && field.GetValue(cell) == null)
                {
                    Component part = Node(field.Name, cell.transform, typeof(RectTransform), field.FieldType).GetComponent(field.FieldType);
                    field.SetValue(cell, part);
                    if (part is Selectable)
                    {
                        part.gameObject.AddComponent<Image>();
                    }
                    if (part is Text)
                    {
                        ((Text)part).raycastTarget = false;
                    }
                    if (part is Button && under(field) && typeof(T).GetMethod("SetCellHeight").DeclaringType == typeof(UICell))
                    {
                        Anchor(part.transform, new Vector2(0, 0.5f), new Vector2(1, 0.5f), new Vector2(0.5f, 0.5f));
                    }
                    else if (part is Text || under(field))
                    {
                        Stretch(part.transform);
                    }
                    else
                    {
                        AnchorAt(part.transform, new Vector2(1, 1));
                    }
                }
            }
            EngineHost.RegisterPrefab(null, cell.gameObject);
            return cell;
        }

        static GameObject PresenterFlatMode()
        {
            // A world-space canvas before the camera, one canvas unit a thousandth of a metre (its Coeff).
            GameObject presenter = Node("PresenterFlatModePrefab", null, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster), typeof(PresenterFlatMode));
            presenter.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            presenter.transform.localScale = Vector3.one / presenter.GetComponent<PresenterFlatMode>().Coeff;
            // The tabs one below the other along the left edge under the toolbars, the toolbars side by side along the top, the windows over the whole view,
            // the FPS counter in the top right corner.
            Transform tabs = UI<CanvasGroup>("LeftTabPanel", presenter.transform).transform;
            Anchor(tabs, Vector2.zero, new Vector2(0, 1), new Vector2(0, 0.5f));
            Stretch(Node("Panels", tabs, typeof(RectTransform), typeof(VerticalLayoutGroup)).transform).offsetMax = new Vector2(0, -30);
            Stretch(UI<CanvasGroup>("FloatingWindows", presenter.transform).transform);
            Transform toolbars = Node("ToolBars", presenter.transform, typeof(RectTransform), typeof(CanvasGroup), typeof(HorizontalLayoutGroup)).transform;
            TopRow(toolbars).sizeDelta = new Vector2(0, 30);
            UI<RectTransform>("PopupInfos", presenter.transform);
            // The counter starts hidden, as its option starts off.
            Text fps = UI<Text>("ViewFPS", presenter.transform);
            fps.enabled = false;
            fps.gameObject.AddComponent<FPSCounter>();
            AnchorAt(fps.transform, new Vector2(1, 1)).sizeDelta = new Vector2(60, 20);
            // Its actors list fills the manager's grid in the Actors window; its views list, at the right edge, has its own.
            ActorsList actors = presenter.AddComponent<ActorsList>();
            Set(actors, "cellPrefab", Cell<ActorsListCell>("ActorsListCell"));
            // Made after the line height is told, it has its rows' height from the start: a desktop line's.
            Set(actors, "_cellHeight", 14);
            ViewsList views = List<ViewsList, ViewsListCell>(presenter);
            AnchorAt(views.grid.transform, new Vector2(1, 0.5f));
            return presenter;
        }

        // A node that fills its parent.
        static RectTransform Stretch(Transform node)
        {
            RectTransform rect = Anchor(node, Vector2.zero, new Vector2(1, 1), new Vector2(0.5f, 0.5f));
            rect.sizeDelta = Vector2.zero;
            return rect;
        }

        // A node anchored and pivoted at one point of its parent.
        static RectTransform AnchorAt(Transform node, Vector2 point)
        {
            return Anchor(node, point, point, point);
        }

        // A node along its parent's top edge, as wide as its parent, hanging down from it.
        static RectTransform TopRow(Transform node)
        {
            return Anchor(node, new Vector2(0, 1), new Vector2(1, 1), new Vector2(0.5f, 1));
        }

        // A node's anchors in its parent and its pivot.
        static RectTransform Anchor(Transform node, Vector2 min, Vector2 max, Vector2 pivot)
        {
            RectTransform rect = (RectTransform)node;
            rect.anchorMin = min;
            rect.anchorMax = max;
            rect.pivot = pivot;
            return rect;
        }

        // A window, tab or toolbar: a frame panel with its header and content.
        static GameObject PanelContainer(string name, Type pin)
        {
            GameObject container = Node(name, null, typeof(RectTransform), typeof(CanvasGroup), typeof(UICollapsible));
            ValnodexFramePanel panel = UI<ValnodexFramePanel>("FramePanel", container.transform);
            panel.InUse = true;
            // The panel fills its container, its background taking the pointer, the header its top (the panel sets its height), the content the rest;
            // the header's background takes the pointer, its title and icon let it through, its buttons sit at its right end.
            // A toolbar's header, which no line height sizes, has no height.
            Stretch(panel.transform).gameObject.AddComponent<Image>();
            RectTransform header = TopRow(UI<Image>("Header", panel.transform).transform);
            header.sizeDelta = Vector2.zero;
            Stretch(UI<Text>("Title", header).transform).GetComponent<Text>().raycastTarget = false;
            AnchorAt(UI<Image>("Icon", header).transform, new Vector2(0, 1)).GetComponent<Image>().raycastTarget = false;
            HeaderButton("ButtonClose", header, typeof(ButtonCloseWindowAction));
            if (pin != null)
            {
                HeaderButton(pin == typeof(ButtonPinWindowAction) ? "ButtonPin" : "ButtonUnPin", header, pin);
            }
            Stretch(UI<RectTransform>("Content", panel.transform));
            return container;
        }

        // A header's button at its right end, with its image and its action.
        static void HeaderButton(string name, Transform header, Type action)
        {
            GameObject button = AnchorAt(UI<Button>(name, header).transform, new Vector2(1, 1)).gameObject;
            button.AddComponent<Image>();
            button.AddComponent(action);
        }

        // A tab of the left tab bar, as wide as the bar.
        static GameObject CollapsibleTab()
        {
            GameObject tab = PanelContainer("CollapsibleTabContainer", typeof(ButtonUnPinWindowAction));
            ((RectTransform)tab.transform).sizeDelta = new Vector2(150, 200);
            return tab;
        }

        // A floating window, dragged by its header.
        static GameObject FloatingWindow()
        {
            GameObject window = PanelContainer("WindowContainer", typeof(ButtonPinWindowAction));
            // Placed from the top left corner.
            AnchorAt(window.transform, new Vector2(0, 1));
            ValnodexDragPanel drag = window.transform.Find("FramePanel/Header").gameObject.AddComponent<ValnodexDragPanel>();
            drag.TargetRectTransform = (RectTransform)window.transform;
            drag.DragTarget = ValnodexDragPanel.FlatDragTarget.Position;
            return window;
        }

        static GameObject Camera3P()
        {
            VALNODEXCamera3P rig = Node("ActorCamera3P", null, typeof(VALNODEXCamera3P)).GetComponent<VALNODEXCamera3P>();
            rig.dummyRotation = Node("DummyRotation", rig.transform);
            Node("Camera_middle", rig.dummyRotation.transform, typeof(Camera)).tag = "MainCamera";
            return rig.gameObject;
        }

        static GameObject Camera1P()
        {
            VALNODEXCamera1P rig = Node("ActorCamera1P", null, typeof(Camera), typeof(VALNODEXCamera1P)).GetComponent<VALNODEXCamera1P>();
            rig.camera1P = rig.GetComponent<Camera>();
            rig.tag = "MainCamera";
            return rig.gameObject;
        }

        // A networked avatar: its controller, its name label and its shared pointer.
        static GameObject Avatar<T>(string name) where T : VALNODEXActorController
        {
            GameObject avatar = Node(name, null, typeof(PhotonView), typeof(Rigidbody), typeof(CapsuleCollider), typeof(Animator), typeof(T), typeof(ActorNetwork));
            // The prefab keeps its body off: the world launcher switches it on for the user's own first-person avatar.
            // Its mass is what the controllers' impulses are sized for.
            avatar.GetComponent<Rigidbody>().mass = 10;
            avatar.GetComponent<Rigidbody>().isKinematic = true;
            avatar.GetComponent<Rigidbody>().useGravity = false;
            Transform dummyCamera = Node("DummyCamera", avatar.transform).transform;
            Set(avatar.GetComponent<T>(), "dummyCamera", dummyCamera);
            Set(avatar.GetComponent<T>(), "dummyLookAt", Node("DummyLookAt", avatar.transform).transform);
            ActorNetwork network = avatar.GetComponent<ActorNetwork>();
            Set(network, "dummyCamera", dummyCamera);
            Set(network, "ActorNameObject", UI<Text>("ActorName", avatar.transform).gameObject);
            avatar.transform.Find("ActorName").gameObject.AddComponent<Outline>();
            Node("Selector", avatar.transform, typeof(PhotonView), typeof(Animator), typeof(MeshRenderer), typeof(SelectorStateMachine));
            AvatarLooks(avatar);
            Pointer(avatar);
            return avatar;
        }

        // The first-person avatar also carries its three models; the camera follows the chosen one's head bone.
        static GameObject Avatar1P()
        {
            GameObject avatar = Avatar<VALNODEXActorController1P>("ActorBase1P");
            avatar.AddComponent<PhotonAnimatorView>();
            avatar.GetComponent<VALNODEXActorController1P>().ActorAvatar = avatar.transform;
            Node("ModelAvatarBase", avatar.transform, typeof(Animator));
            Node("AstronautBase", avatar.transform, typeof(Animator));
            Transform bone = Node("MercenarySoldier", avatar.transform, typeof(Animator)).transform;
            foreach (string name in new[] { "CBH Dummy_Model", "CBH Pelvis", "CBH Spine", "CBH Spine1", "CBH Spine2", "CBH Neck", "CBH Head", "CBH Camera" })
            {
                bone = Node(name, bone).transform;
            }
            bone.localPosition = new Vector3(0, 1.7f, 0);
            return avatar;
        }
    }
}
