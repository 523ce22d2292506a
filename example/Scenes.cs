// The host's part: the scenes and prefabs Unity would load, built in code.
using System;
using System.Reflection;
using PrideRel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Valnodex.Example
{
    public static class Scenes
    {
        public const string Home = "Home";

        // The worlds the home lobby offers.
        public static readonly string[][] Worlds =
        {
            new[] { "Metaverse", "Metaverse", "The demonstration world." },
            new[] { "Mekanisk", "MetaverseMekanisk", "The machine workshop." },
        };

        public static void Register()
        {
            EngineHost.RegisterScene(Home, BuildHome);
            EngineHost.Build(() => EngineHost.RegisterPrefab("Managers", BuildManagers()));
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
            Node("EventSystem", null, typeof(EventSystem));
            Transform canvas = Node("HomeCanvas", null, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster)).transform;

            // The panel starts before the login, which shows it: the login is added last.
            Transform loginNode = Node("Login", canvas, typeof(RectTransform)).transform;
            StartingPanelController startingPanel = UI<StartingPanelController>("StartingPanel", loginNode);
            NucleusAuthentification login = loginNode.gameObject.AddComponent<NucleusAuthentification>();
            startingPanel.NucleusInfoText = UI<Text>("NucleusInfoText", startingPanel.transform);
            startingPanel.CommentsText = UI<Text>("CommentsText", startingPanel.transform);
            startingPanel.FirstConnectGroup = Node("FirstConnectGroup", startingPanel.transform, typeof(RectTransform));
            startingPanel.VirtualKeyboard = Node("VirtualKeyboard", startingPanel.transform, typeof(RectTransform));
            UIInputField userName = UI<UIInputField>("UserName", startingPanel.FirstConnectGroup.transform);
            userName.onEndEdit.AddListener(login.OnSubmitUserName);
            UIInputField passWord = UI<UIInputField>("PassWord", startingPanel.FirstConnectGroup.transform);
            passWord.onEndEdit.AddListener(login.OnSubmitPassWord);
            login.ConnectButton = UI<Button>("Connect", startingPanel.FirstConnectGroup.transform);
            login.ConnectButton.interactable = false;
            login.ConnectButton.onClick.AddListener(login.OnConnect);

            MetaverseList metaverseList = UI<MetaverseList>("MetaverseList", canvas);
            metaverseList.grid = UI<VerticalLayoutGroup>("Grid", metaverseList.transform);
            Set(metaverseList, "cellPrefab", MetaverseCell());

            MetaverseInfos infos = UI<MetaverseInfos>("MetaverseInfos", canvas);
            infos.MetaverseName = UI<Text>("MetaverseName", infos.transform);
            infos.MetaverseDescription = UI<Text>("MetaverseDescription", infos.transform);
            infos.ActiveUser = UI<Text>("ActiveUser", infos.transform);
            infos.btnJoin = UI<Button>("Join", infos.transform);
            UI<Text>("Text", infos.btnJoin.transform);
            infos.btnJoin.onClick.AddListener(infos.onClickJoin);
            infos.lblLoading = UI<Text>("Loading", infos.transform);
            infos.barProgress = UI<Scrollbar>("Progress", infos.transform);
            infos.ConnectedUserList = UI<HomeActorsList>("ConnectedUsers", infos.transform);
            infos.ConnectedUserList.grid = UI<VerticalLayoutGroup>("Grid", infos.ConnectedUserList.transform);
            Set(infos.ConnectedUserList, "cellPrefab", ActorCell());

            UI<NucleusInfos>("NucleusInfos", canvas);
        }

        static MetaverseListCell MetaverseCell()
        {
            MetaverseListCell cell = UI<MetaverseListCell>("MetaverseCell", null);
            cell.cellBackground = UI<Image>("Background", cell.transform);
            cell.cellMetaverseSelect = UI<Button>("Select", cell.transform);
            cell.cellMetaverseName = UI<Text>("Name", cell.transform);
            cell.cellNumUsers = UI<Text>("Users", cell.transform);
            EngineHost.RegisterPrefab(null, cell.gameObject);
            return cell;
        }

        static ActorsListCell ActorCell()
        {
            ActorsListCell cell = UI<ActorsListCell>("ActorCell", null);
            cell.cellActorName = UI<Text>("Name", cell.transform);
            cell.cellActorIsTalking = UI<Image>("Talking", cell.transform);
            cell.cellFoundActor = UI<Button>("Found", cell.transform);
            cell.cellRespawnActor = UI<Button>("Respawn", cell.transform);
            EngineHost.RegisterPrefab(null, cell.gameObject);
            return cell;
        }
    }
}
