/*
 * Builds a machine scene by hand and tests its role-filtered info entries, their bubbles and
 * connection lines, the localized titles and values, the PDF section and the Vuforia-backed AR
 * panel. Open writes the viewer type and registers Build as the scene's builder. Build creates
 * three entries whose role flags come from Roles, each with an icon toggle that opens its bubble,
 * and adds a VR panel with mode and language toggles. Its fields keep references to these objects
 * so each test can click them and read their state. With the DesktopAR viewer, the AR rig supplies
 * the panel reached through PanelARController.Instance.
 */
using System;
using System.Globalization;
using System.IO;
using Paroxe.PdfRenderer;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Valnodex.Example;
using Vuforia;
using Xunit;

namespace Valnodex.Tests
{
    // A machine's information panels, as its scene holds them: tagged entries (icon and info bubble) with
    // titles, values and a PDF, and the VR panel; in AR the desktop AR rig with its AR panel.
    public class MachinePanelTests : EngineTest
    {
        // Which roles show each entry: setter, maintenance, logistic, quality.
        static readonly bool[][] Roles = { new[] { true, false, true, true }, new[] { true, true, false, false }, new[] { false, false, false, true } };
        /// <summary>
        /// Title keys of entries 0 to 2, in order; the first resolves to Production in English.
        /// </summary>
        static readonly string[] Titles = { "Qubes.Info.Production", "Qubes.Info.Servicing", "Qubes.Info.Inspection" };

        /// <summary>
        /// Build fills these on every load of the scene, so after a reload they point at the new
        /// objects.
        /// </summary>
        GroupViewModeController machine;
        Toggle[] icons = new Toggle[3];
        GameObject[] bubbles = new GameObject[3];
        InfoPdfController pdf;
        PanelVRController vr;
        MachineValuesController03 values;

        /// <summary>
        /// Registering the builder, rather than building once, makes every later load of the
        /// Machine scene, including the reloads inside tests, rebuild it and refill the fields.
        /// </summary>
        void Open(string viewer)
        {
            File.WriteAllLines(IniPath, new[] { "ViewerType=" + viewer });
            Scenes.Register();
            EngineHost.RegisterScene("Machine", () =>
            {
                Build();
                if (viewer == "DesktopAR")
                {
                    // The AR rig from Resources supplies the AR panel and the camera that the AR
                    // tests reach through PanelARController.Instance and Camera.main.
                    UnityEngine.Object.Instantiate(Resources.Load("Actors/ActorCameraAR"));
                }
                else
                {
                    // Tagged MainCamera so Camera.main finds it outside AR.
                    Scenes.Node("Camera", null, typeof(Camera)).tag = "MainCamera";
                }
            });
            SceneManager.LoadScene("Machine");
            EngineHost.Frames(3);
        }

        void Build()
        {
            // The canvas carries a ConnectionManager, whose connection list the line test counts.
            Transform canvas = Scenes.Node("Machine", null, typeof(RectTransform), typeof(Canvas), typeof(ConnectionManager)).transform;
            machine = canvas.gameObject.AddComponent<GroupViewModeController>();
            values = canvas.gameObject.AddComponent<MachineValuesController03>();
            EntryViewModeController[] entries = new EntryViewModeController[3];
            for (int i = 0; i < 3; i++)
            {
                entries[i] = Scenes.UI<EntryViewModeController>("Entry" + i, canvas);
                // Flag names follow the Roles column order, so entry i gets Roles[i][r] for role
                // r; entry 1, for example, is shown to setter and maintenance only.
                string[] flags = { "IsRegleurMode", "IsMaintenanceMode", "IsLogistiqueMode", "IsQualiteMode" };
                for (int r = 0; r < 4; r++)
                {
                    Scenes.Set(entries[i], flags[r], Roles[i][r]);
                }
                icons[i] = Scenes.UI<Toggle>("Icon", entries[i].transform);
                // The icon's Image serves as its target graphic, and its color is what the role
                // test reads at the end.
                icons[i].targetGraphic = icons[i].gameObject.AddComponent<Image>();
                bubbles[i] = Scenes.UI<Image>("Bubble", entries[i].transform).gameObject;
                ((RectTransform)bubbles[i].transform).sizeDelta = new Vector2(300, 120);
                InfoTitleController title = Scenes.UI<InfoTitleController>("Title", bubbles[i].transform);
                title.TitleKeyValue = Titles[i];
                title.TitleComponent = title.gameObject.AddComponent<Text>();
                PanelControllerInfos infos = entries[i].gameObject.AddComponent<PanelControllerInfos>();
                InfosMachineController lines = entries[i].gameObject.AddComponent<InfosMachineController>();
                // Both controllers share the same one-icon and one-bubble arrays; the icon's
                // toggle calls OnToggleInfo on the lines controller, whose PanelAR is this entry's
                // infos controller.
                infos.IconPanel = lines.IconPanel = new[] { icons[i].gameObject };
                infos.InfosPanel = lines.InfosPanel = new[] { bubbles[i] };
                lines.PanelAR = infos;
                icons[i].onValueChanged.AddListener(lines.OnToggleInfo);
            }
            Scenes.Set(machine, "TagEntries", entries);
            // Speed has constant 4800 and coefficient 100 with one decimal, which the value test
            // expects between 4500 and 5100; Rate has coefficient 0, which keeps it at 102, shown
            // with two decimals.
            Value("Speed", "Qubes.Info.Speed", PrideRel.NumberFormat.Decimal1, "m/min", 4800, 100);
            Value("Rate", "Qubes.Info.Rate", PrideRel.NumberFormat.Decimal2, "Qubes.Unit.UnitsPerMinute", 102, 0);
            pdf = Scenes.UI<InfoPdfController>("Manual", bubbles[0].transform);
            // This LayoutElement is where the PDF section's preferred height, 48 in AR, is read.
            pdf.gameObject.AddComponent<LayoutElement>();
            pdf.Header = Scenes.UI<Button>("Header", pdf.transform).gameObject;
            pdf.ButtonImage = pdf.Header.AddComponent<Image>();
            pdf.Header.GetComponent<Button>().onClick.AddListener(pdf.OnTogglePdf);
            pdf.TitleComponent = Scenes.UI<Text>("Title", pdf.Header.transform);
            pdf.TitleKeyValue = "Qubes.Doc.Manual";
            pdf.TitleDocValue = "Qubes.Doc.ManualFile";
            pdf.PdfDoc = Scenes.UI<PDFViewer>("PdfDoc", pdf.transform).gameObject;
            // Two separate sprites, so reference checks on the button image tell opened from
            // closed.
            pdf.PdfOpened = Sprite.Create(null, new Rect(0, 0, 32, 32), Vector2.zero);
            pdf.PdfClosed = Sprite.Create(null, new Rect(0, 0, 32, 32), Vector2.zero);
            // Of these texts the value test reads Info01Value as a whole number from 0 to 30 and
            // Maintenance02Value as one digit with two decimals.
            values.Info01Value = Scenes.UI<Text>("Countdown", bubbles[1].transform);
            values.Maintenance01Value = Scenes.UI<Text>("Electrical", bubbles[1].transform);
            values.Maintenance02Value = Scenes.UI<Text>("Mechanical", bubbles[1].transform);

            // The VR panel sits outside the canvas; in AR the role test expects it inactive.
            vr = Scenes.UI<PanelVRController>("PanelVR", null);
            Menu(vr, vr.transform);
        }

        /// <summary>
        /// Adds a value under the first bubble with its label key, number format, unit (a key or
        /// plain text, since both are used), constant and one coefficient for all three coefficient
        /// fields. The label, data and unit texts are named so that paths such as Speed/Label find
        /// them.
        /// </summary>
        void Value(string name, string label, PrideRel.NumberFormat format, string unit, float constant, float coeff)
        {
            InfoValueController value = Scenes.UI<InfoValueController>(name, bubbles[0].transform);
            value.LabelKeyValue = label;
            value.DataDecimalDigits = format;
            value.UnitValue = unit;
            value.Constant = constant;
            value.Coeff_01 = value.Coeff_02 = value.Coeff_03 = coeff;
            value.LabelComponent = Scenes.UI<Text>("Label", value.transform);
            value.DataComponent = Scenes.UI<Text>("Data", value.transform);
            value.UnitComponent = Scenes.UI<Text>("Unit", value.transform);
        }

        // The mode and language toggles of a panel, their handlers wired as the scene's UI events are.
        static void Menu(MonoBehaviour panel, Transform parent)
        {
            // The mode toggles share a group, so one is on at a time; Setter starts on.
            ToggleGroup modes = Scenes.UI<ToggleGroup>("Modes", parent);
            string[] names = { "Setter", "Maintenance", "Logistic", "Quality" };
            string[] handlers = { "Regleur", "Maintenance", "Logistique", "Qualite" };
            for (int i = 0; i < 4; i++)
            {
                Toggle mode = Toggle("ToggleMode" + names[i], parent, modes, i == 0);
                // The handler is bound by name, OnToggleMode plus the handler word, on the panel's
                // own type; if that method is missing, CreateDelegate throws and the scene build
                // fails.
                mode.onValueChanged.AddListener((UnityAction<bool>)Delegate.CreateDelegate(typeof(UnityAction<bool>), panel, "OnToggleMode" + handlers[i]));
                // The toggle's name doubles as the panel member it is assigned to, for example
                // ToggleModeSetter.
                Scenes.Set(panel, mode.name, mode);
            }
            ToggleGroup languages = Scenes.UI<ToggleGroup>("Languages", parent);
            Scenes.Set(panel, "ToggleGroupLanguage", languages);
            // English starts on, matching the English labels the tests expect before any language
            // click.
            foreach (string language in new[] { "ToggleDeutsh", "ToggleEnglish", "ToggleFrench" })
            {
                Scenes.Set(panel, language, Toggle(language, parent, languages, language == "ToggleEnglish"));
            }
        }

        static Toggle Toggle(string name, Transform parent, ToggleGroup group, bool on)
        {
            Toggle toggle = Scenes.UI<Toggle>(name, parent);
            Scenes.UI<Text>("Label", toggle.transform);
            // Group and starting state go into Toggle's serialized fields m_Group and m_IsOn, as a
            // saved scene holds them, rather than through the isOn property.
            Scenes.Set(toggle, "m_Group", group);
            Scenes.Set(toggle, "m_IsOn", on);
            return toggle;
        }

        static Text Label(Component owner)
        {
            return owner.GetComponentInChildren<Text>();
        }

        /// <summary>
        /// The path is relative to the owner, for example Speed/Label under a bubble.
        /// </summary>
        static Text Label(GameObject owner, string path)
        {
            return owner.transform.Find(path).GetComponent<Text>();
        }

        /// <summary>
        /// Runs one frame after the click so the handlers' effects are visible to the next assert.
        /// </summary>
        void Click(Component target)
        {
            Scenes.Click(target);
            EngineHost.Frame();
        }

        [Fact]
        public void EachRoleModeShowsItsEntriesAndLabelsTheToolbarInTheCurrentLanguage()
        {
            // The language manager must outlive the first Machine scene so that the panel built by
            // the reload at the end can still be relabelled.
            SmartLocalization.LanguageManager.SetDontDestroyOnLoad();
            Open("DesktopAR");
            PanelARController panel = PanelARController.Instance;
            Assert.False(vr.gameObject.activeSelf);
            Click(icons[0]);
            Click(panel.ToggleFrench);
            Assert.Equal("Régleur", Label(panel.panelInfosARToolbar, "Label").text);
            Assert.Equal("Logistique", Label(panel.ToggleModeLogistic).text);

            // Modes in click order, each with its Roles column: maintenance 1, logistic 2, quality
            // 3, setter 0.
            Toggle[] modes = { panel.ToggleModeMaintenance, panel.ToggleModeLogistic, panel.ToggleModeQuality, panel.ToggleModeSetter };
            string[] labels = { "Maintenance", "Logistique", "Qualité", "Régleur" };
            int[] roles = { 1, 2, 3, 0 };
            for (int m = 0; m < 4; m++)
            {
                // Opens a visible entry's bubble so the toolbar is showing; the following mode
                // click must then hide every bubble and the toolbar.
                Array.Find(icons, icon => icon.gameObject.activeInHierarchy).isOn = true;
                EngineHost.Frame();
                Assert.True(panel.panelInfosARToolbar.activeSelf);
                Click(modes[m]);
                for (int i = 0; i < 3; i++)
                {
                    // Visibility follows Roles: maintenance shows only entry 1, logistic only
                    // entry 0, quality entries 0 and 2, and setter entries 0 and 1.
                    Assert.Equal(Roles[i][roles[m]], icons[i].gameObject.activeInHierarchy);
                    Assert.False(bubbles[i].activeSelf);
                }
                Assert.Equal(labels[m], Label(panel.panelInfosARToolbar, "Label").text);
                Assert.False(panel.panelInfosARToolbar.activeSelf);
            }
            // Entry 1's icon, which the setter sees, ends with a green Image.
            Assert.Equal(Color.green, icons[1].GetComponent<Image>().color);

            // The scene loaded anew, as a world left and entered again (the login keeps the language manager): the destroyed
            // panel is no longer relabelled.
            SceneManager.LoadScene("Machine");
            EngineHost.Frames(3);
            Click(PanelARController.Instance.ToggleEnglish);
            Assert.Equal("Logistics", Label(PanelARController.Instance.ToggleModeLogistic).text);
            Assert.Equal("Logistique", Label(panel.ToggleModeLogistic).text);
        }

        // A desktop AR user in a world that holds the machine clicks the rig's AR panel with the mouse: a language change
        // with no bubble open relabels the hidden toolbar, a role mode shows its bubbles, which open in the panel, and the
        // toolbar's close-all toggle closes them.
        [Fact]
        public void ADesktopArUserChangesLanguageAndOpensABubbleInTheArPanel()
        {
            // Builds the machine into the second world's scene when that scene loads; the handler
            // is removed in finally so later scene loads in the run do not get it.
            Action<Scene, LoadSceneMode> machineInWorld = (scene, mode) =>
            {
                if (scene.name == "MetaverseMekanisk")
                {
                    EngineHost.Build(Build);
                }
            };
            SceneManager.sceneLoaded += machineInWorld;
            try
            {
                File.WriteAllLines(IniPath, new[] { "ActorType=ThirdPerson", "ViewerType=DesktopAR" });
                // SelectWorld(1) picks the second row; clicking Join and waiting four frames loads
                // its world scene, which runs the handler.
                Scenes.Click(SelectWorld(1).btnJoin);
                EngineHost.Frames(4);
            }
            finally
            {
                SceneManager.sceneLoaded -= machineInWorld;
            }
            PanelARController panel = PanelARController.Instance;
            Assert.Equal("Logistics", Label(panel.ToggleModeLogistic).text);

            // Each toggle is clicked, not its neighbour's label or a flat toolbar's icon over the panel.
            MouseClick(panel.ToggleDeutsh.transform);
            Assert.Equal("Logistik", Label(panel.ToggleModeLogistic).text);
            MouseClick(panel.ToggleEnglish.transform);
            Assert.Equal("Logistics", Label(panel.ToggleModeLogistic).text);
            MouseClick(panel.ToggleModeMaintenance.transform);
            Assert.True(panel.ToggleModeMaintenance.isOn);
            MouseClick(panel.ToggleModeSetter.transform);
            Assert.True(panel.ToggleModeSetter.isOn);
            Assert.False(panel.ToggleModeMaintenance.isOn);

            MouseClick(panel.ToggleFrench.transform);
            Assert.Equal("Logistique", Label(panel.ToggleModeLogistic).text);
            // The true argument is needed because the toolbar is inactive at this point.
            Assert.Equal("Régleur", panel.panelInfosARToolbar.GetComponentInChildren<Text>(true).text);
            MouseClick(panel.ToggleModeQuality.transform);
            Assert.True(panel.ToggleModeQuality.isOn);
            Assert.False(panel.ToggleModeSetter.isOn);
            Click(icons[2]);
            // Opening the icon moves its bubble under the AR panel's info area.
            Assert.Same(panel.panelInfosAR.transform, bubbles[2].transform.parent);
            Assert.True(panel.panelInfosARToolbar.activeSelf);
            Assert.Equal("Qualité", Label(panel.panelInfosARToolbar, "Label").text);
            Assert.Equal("Contrôle", Label(bubbles[2], "Title").text);
            // None of the handlers logged an exception during these clicks.
            Assert.DoesNotContain(EngineHost.LogLines, l => l.StartsWith("Exception: "));

            // The toolbar's close-all toggle closes the open bubble.
            MouseClick(panel.panelInfosARToolbar.transform.Find("ToggleCloseAll"));
            Assert.False(bubbles[2].activeSelf);
            Assert.False(panel.panelInfosARToolbar.activeSelf);

            // Two bubbles that the setter sees open one below the other under the toolbar.
            MouseClick(panel.ToggleModeSetter.transform);
            Click(icons[0]);
            Click(icons[1]);
            // Toolbar, then bubble 0, then bubble 1, in stacking order.
            RectTransform[] open = { (RectTransform)panel.panelInfosARToolbar.transform, (RectTransform)bubbles[0].transform, (RectTransform)bubbles[1].transform };
            for (int i = 1; i < open.Length; i++)
            {
                // This is the previous rect's bottom edge in world space; it must meet the next
                // rect's top edge within 1e-4, so each bubble starts exactly where the rect above
                // it ends.
                Vector3 above = open[i - 1].TransformPoint(new Vector2(0, open[i - 1].rect.yMin));
                Assert.True(Vector3.Distance(above, open[i].TransformPoint(new Vector2(0, open[i].rect.yMax))) < 1e-4f, open[i].name + " is not right below " + above);
            }
        }

        [Fact]
        public void AnInfoToggleDrawsALineBetweenIconAndBubbleAndRemovesItWhenOff()
        {
            Open("DesktopAR");
            PanelARController panel = PanelARController.Instance;

            Click(icons[0]);
            Click(icons[2]);
            Assert.Same(panel.panelInfosAR.transform, bubbles[0].transform.parent);
            // The preferred height equals the 120 height the bubble was given in Build.
            Assert.Equal(120, bubbles[0].GetComponent<LayoutElement>().preferredHeight);
            // One line per open bubble: entries 0 and 2 give two.
            Assert.Equal(2, ConnectionManager.Connections.Count);
            Connection line = ConnectionManager.FindConnection((RectTransform)icons[0].transform, (RectTransform)bubbles[0].transform);
            // The icon's end is polar with inset 2; the bubble's end enters from the west at
            // position -1 with inset 4.
            Assert.Equal(ConnectionPoint.ConnectionDirection.Polar, line.points[0].direction);
            Assert.Equal(2, line.points[0].inset);
            Assert.Equal(ConnectionPoint.ConnectionDirection.West, line.points[1].direction);
            Assert.Equal(-1, line.points[1].position);
            Assert.Equal(4, line.points[1].inset);

            Click(icons[0]);
            Assert.False(bubbles[0].activeSelf);
            // Closing entry 0 removes only its own line; entry 2's line and the toolbar remain.
            Assert.Null(ConnectionManager.FindConnection((RectTransform)icons[0].transform, (RectTransform)bubbles[0].transform));
            Assert.Single(ConnectionManager.Connections);
            Assert.True(panel.panelInfosARToolbar.activeSelf);
            // Called directly with false, OnCloseAllInfos closes the remaining bubble, and after
            // one frame no lines are left.
            panel.OnCloseAllInfos(false);
            EngineHost.Frame();
            Assert.Empty(ConnectionManager.Connections);
            Assert.False(bubbles[2].activeSelf);
        }

        [Fact]
        public void ALanguageToggleRelabelsTitlesValuesAndThePdfsFile()
        {
            // As in the role-mode test, the language manager must outlive the reload at the end.
            SmartLocalization.LanguageManager.SetDontDestroyOnLoad();
            Open("DesktopClassic");
            PDFViewer viewer = pdf.PdfDoc.GetComponent<PDFViewer>();
            Click(icons[0]);
            Assert.Equal("Production", Label(bubbles[0], "Title").text);
            Assert.Equal("Real speed", Label(bubbles[0], "Speed/Label").text);
            Assert.Equal("units/min", Label(bubbles[0], "Rate/Unit").text);
            Assert.Equal("Operating manual", pdf.TitleComponent.text);
            Assert.Equal("Manual_en.pdf", viewer.FileName);
            // Outside AR the document shows inside the bubble with its header hidden; AR does the
            // reverse, as the PDF test checks.
            Assert.True(pdf.PdfDoc.activeSelf);
            Assert.False(pdf.Header.activeSelf);

            // One toggle relabels the title, the value label and unit, the PDF title and file
            // name, and the panel's own mode labels.
            Click(vr.ToggleDeutsh);
            Assert.Equal("Produktion", Label(bubbles[0], "Title").text);
            Assert.Equal("Ist-Geschwindigkeit", Label(bubbles[0], "Speed/Label").text);
            Assert.Equal("Stück/min", Label(bubbles[0], "Rate/Unit").text);
            Assert.Equal("Betriebsanleitung", pdf.TitleComponent.text);
            Assert.Equal("Manual_de.pdf", viewer.FileName);
            Assert.Equal("Wartung", Label(vr.ToggleModeMaintenance).text);

            // Maintenance hides entry 0 and shows entry 1, as Roles gives.
            Click(vr.ToggleModeMaintenance);
            Assert.False(icons[0].gameObject.activeInHierarchy);
            Assert.True(icons[1].gameObject.activeInHierarchy);

            // The scene loaded anew: the destroyed panel, title, value and PDF are no longer relabelled.
            Text[] texts = { Label(vr.ToggleModeMaintenance), Label(bubbles[0], "Title"), Label(bubbles[0], "Speed/Label"), pdf.TitleComponent };
            SceneManager.LoadScene("Machine");
            EngineHost.Frames(3);
            // vr now refers to the rebuilt panel, because Build refilled the fields on load.
            Click(vr.ToggleEnglish);
            Assert.Equal("Maintenance", Label(vr.ToggleModeMaintenance).text);
            Assert.Equal(new[] { "Wartung", "Produktion", "Ist-Geschwindigkeit", "Betriebsanleitung" }, Array.ConvertAll(texts, t => t.text));
        }

        [Fact]
        public void AValueShowsItsSimulatedValueInItsNumberFormatWithItsUnit()
        {
            Open("DesktopClassic");
            Click(icons[0]);

            // Parsed in the current culture, the culture the text is formatted in; the pattern
            // accepts either decimal mark.
            float speed = float.Parse(Label(bubbles[0], "Speed/Data").text, CultureInfo.CurrentCulture);
            Assert.InRange(speed, 4500, 5100);
            Assert.Matches(@"^\d+[.,]\d$", Label(bubbles[0], "Speed/Data").text);
            Assert.Equal("m/min", Label(bubbles[0], "Speed/Unit").text);
            // Coefficient 0 leaves the constant, so 102 is formatted as F2, for example 102.00 or
            // 102,00 depending on culture.
            Assert.Equal(102.ToString("F2"), Label(bubbles[0], "Rate/Data").text);
            Assert.InRange(int.Parse(values.Info01Value.text), 0, 30);
            Assert.Matches(@"^\d[.,]\d\d$", values.Maintenance02Value.text);
        }

        [Fact]
        public void ThePdfOpensFullScreenInArAndClosesBackIntoItsBubble()
        {
            Open("DesktopAR");
            Click(icons[0]);
            Assert.True(pdf.Header.activeSelf);
            Assert.False(pdf.PdfDoc.activeSelf);
            // In AR the PDF section starts collapsed: header shown, document hidden, preferred
            // height 48.
            Assert.Equal(48, pdf.GetComponent<LayoutElement>().preferredHeight);

            // Opening reparents the section to the AR panel and stretches it over the whole panel,
            // with anchors 0 to 1 and zero offset.
            Click(pdf.Header.GetComponent<Button>());
            RectTransform rect = (RectTransform)pdf.transform;
            Assert.True(pdf.PdfDoc.activeSelf);
            Assert.Same(PanelARController.Instance.transform, rect.parent);
            Assert.Equal(Vector2.zero, rect.anchorMin);
            Assert.Equal(new Vector2(1, 1), rect.anchorMax);
            Assert.Equal(Vector2.zero, rect.offsetMax);
            Assert.Same(pdf.PdfOpened, pdf.ButtonImage.sprite);

            // Closing returns it under bubble 0 with a 390 height and the closed sprite.
            Click(pdf.Header.GetComponent<Button>());
            Assert.False(pdf.PdfDoc.activeSelf);
            Assert.Same(bubbles[0].transform, rect.parent);
            Assert.Equal(new Vector2(0, 390), rect.sizeDelta);
            Assert.Same(pdf.PdfClosed, pdf.ButtonImage.sprite);
        }

        [Fact]
        public void VuforiaFocusesTheCameraAndItsVideoBackgroundSizesTheArPanel()
        {
            // Focus starts at normal, so the next assert shows that opening the scene switched it
            // to continuous autofocus.
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
            Open("DesktopAR");
            Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.CurrentFocusMode);
            RectTransform panel = (RectTransform)PanelARController.Instance.transform;
            // The panel sits 2 units ahead of its parent; its size, asserted to one decimal, comes
            // from the video background.
            Assert.Equal(new Vector3(0, 0, 2), panel.localPosition);
            Assert.Equal(1642.2, panel.sizeDelta.x, 1);
            Assert.Equal(923.8, panel.sizeDelta.y, 1);

            // A device that refuses continuous autofocus gets normal focus when the app resumes.
            CameraDevice.Instance.SupportedFocusModes.Remove(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
            // The removed mode is restored in finally so CameraDevice's shared state does not
            // carry into other tests.
            try
            {
                // A pause followed by a resume makes the camera reapply focus, which now falls
                // back to normal.
                Camera.main.SendMessage("OnApplicationPause", true);
                Camera.main.SendMessage("OnApplicationPause", false);
                Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_NORMAL, CameraDevice.Instance.CurrentFocusMode);
            }
            finally
            {
                CameraDevice.Instance.SupportedFocusModes.Add(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
            }
        }
    }
}
