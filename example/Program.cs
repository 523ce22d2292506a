// Starts the program as Unity would: the login scene, frames, a user typing and clicking.
using System;
using System.Collections.Generic;
using System.IO;
using PrideRel;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Valnodex.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Each run starts from an empty folder under the system temp path. The recursive
            // delete removes the settings, data and persistent files left by an earlier run, so
            // none of them can change this run.
            string root = Path.Combine(Path.GetTempPath(), "valnodex-example");
            if (Directory.Exists(root))
            {
                Directory.Delete(root, true);
            }
            // Data and Persistent sit side by side under the root. The settings file is written to
            // the root itself, which is why the settings line further down reaches it as the Data
            // folder plus "..".
            EngineHost.DataPath = Path.Combine(root, "Data");
            EngineHost.PersistentDataPath = Path.Combine(root, "Persistent");
            // Both folders exist before the settings are written and before any scene is started.
            Directory.CreateDirectory(EngineHost.DataPath);
            Directory.CreateDirectory(EngineHost.PersistentDataPath);
            // The error summary at the end reads EngineHost.LogLines rather than the console.
            EngineHost.LogToConsole = false;
            // A third-person desktop user, written before the settings are first read.
            File.WriteAllLines(Path.Combine(root, "nucleus.ini"), new[] { "Language=en", "ActorType=ThirdPerson", "ViewerType=DesktopClassic", "AccountType=Normal" });

            // First the cloud, whose sign-in service refuses this machine.
            NucleusAuthentification login = Scenes.StartHome(false);
            // The voice server the VoIP window's client connects to (StartWithVoIP is on by default).
            TeamSpeakServer.Start("localhost", 9987, "secret", "Valnodex voice", "Channel_1");
            // Another user is already in the first world.
            PhotonServer.AddRemotePlayer("bob", Scenes.Worlds[0][0]);
            // The voice server and the remote player are set up before any frame runs, so the
            // scene's first frames already see both of them.
            EngineHost.Frames(3);

            Console.WriteLine("settings: " + Path.GetFullPath(Path.Combine(EngineHost.DataPath, "..", "nucleus.ini")));
            Console.WriteLine("viewer: " + VALNODEXConfigManager.Instance.viewerType + ", actor: " + VALNODEXConfigManager.Instance.actorType);
            Console.WriteLine("language: " + LanguageManager.Instance.CurrentlyLoadedCulture.englishName);
            // The panel is looked up under the login object. Its two texts are printed once before
            // any input and again after the cloud attempt.
            StartingPanelController panel = login.GetComponentInChildren<StartingPanelController>();
            Console.WriteLine("login panel: " + panel.NucleusInfoText.text + " / " + panel.CommentsText.text);

            // The code expects at least two input fields, in this order: user name, then password.
            // Fewer fields throw IndexOutOfRangeException on the second Type call.
            InputField[] fields = panel.FirstConnectGroup.GetComponentsInChildren<InputField>();
            Scenes.Type(fields[0], "alice");
            // The state of the Connect button is printed after each field, so the output shows
            // what each field changes.
            Console.WriteLine("Connect enabled after the user name: " + login.ConnectButton.interactable);
            Scenes.Type(fields[1], "secret1");
            Console.WriteLine("Connect enabled after the password: " + login.ConnectButton.interactable);
            Scenes.Click(login.ConnectButton);
            EngineHost.Frames(3);
            Console.WriteLine("cloud sign-in: connected " + PhotonNetwork.connected + ", panel says: " + panel.CommentsText.text);

            // Then the local hotspot, which needs no sign-in.
            login.ConnnectToLocalHotspot = true;
            // The same Connect button is clicked again, but with ConnnectToLocalHotspot set, so
            // this click takes the hotspot path.
            Scenes.Click(login.ConnectButton);
            EngineHost.Frames(5);
            Console.WriteLine("hotspot: connected " + PhotonNetwork.connected + ", in lobby " + PhotonNetwork.insideLobby + ", as " + PhotonNetwork.player.NickName);
            MetaverseList list = UnityEngine.Object.FindObjectOfType<MetaverseList>();
            Console.WriteLine("next: " + (list != null ? "the home lobby, " + list.grid.transform.childCount + " worlds" : "scene " + SceneManager.GetActiveScene().name));
            foreach (MetaverseListCell cell in list.grid.GetComponentsInChildren<MetaverseListCell>())
            {
                Console.WriteLine("  " + cell.cellMetaverseName.text + " " + cell.cellNumUsers.text);
            }

            // The home lobby: select a world, see its details and who is in it, join it.
            Scenes.Click(list.grid.GetComponentsInChildren<MetaverseListCell>()[0].cellMetaverseSelect);
            EngineHost.Frames(2);
            MetaverseInfos infos = UnityEngine.Object.FindObjectOfType<MetaverseInfos>();
            Console.WriteLine("selected: " + infos.MetaverseName.text + " (" + infos.MetaverseDescription.text + "), " + infos.ActiveUser.text);
            foreach (ActorsListCell cell in infos.ConnectedUserList.grid.GetComponentsInChildren<ActorsListCell>())
            {
                Console.WriteLine("  " + cell.cellActorName.text);
            }
            Scenes.Click(infos.btnJoin);
            EngineHost.Frames(5);
            Console.WriteLine("joined: " + PhotonNetwork.room.Name + " in scene " + SceneManager.GetActiveScene().name + " with " + PhotonNetwork.playerList.Length + " users");
            // PUN hands each player view IDs from ID × 1000 onward, so this is the player's first
            // view. For example, player 2 gives view 2001.
            GameObject avatar = PhotonView.Find(PhotonNetwork.player.ID * 1000 + 1).gameObject;
            Console.WriteLine("avatar: " + avatar.name + " at " + avatar.transform.position + ", camera " + Camera.main.name + " under " + Camera.main.transform.root.name);
            Console.WriteLine("panels: " + string.Join(", ", VALNODEXPanelManager.Instance.FramePanelsList.ConvertAll(p => p.PanelName + " " + p.Type)));
            // From the same panel list as the line above, only the panels whose state is Opened
            // are kept.
            Console.WriteLine("panels open: " + string.Join(", ", VALNODEXPanelManager.Instance.FramePanelsList.FindAll(p => p.State == PanelState.Opened).ConvertAll(p => p.PanelName + " " + p.Type)));
            VoIPController voip = VALNODEXPanelManager.Instance.GetComponent<VoIPController>();
            Console.WriteLine("voice: " + voip.userName.text + " on " + voip.serverName.text + " in " + voip.channelName.text);
            // Only log lines that begin with "Error: " or "Exception: " are counted; warnings and
            // other lines are left out.
            List<string> errors = EngineHost.LogLines.FindAll(l => l.StartsWith("Error: ") || l.StartsWith("Exception: "));
            Console.WriteLine("errors logged: " + errors.Count);
            errors.ForEach(l => Console.WriteLine("  " + l));
        }
    }
}
