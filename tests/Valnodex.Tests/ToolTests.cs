/*
 * Exercises asset bundle loading, the integration report writer, the easy testing bool field and
 * the curved line renderer. WriteBundle registers a Press prefab and writes a one-line bundle file
 * named machines into the streaming assets folder. The loader tests fetch that file three ways:
 * locally, from a one-shot loopback web server, and through the resource manager. FramesUntil runs
 * frames for work that finishes asynchronously. The report and curve tests read the written file
 * and the renderer's points directly.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using PrideRel;
using SolveTia;
using UnityEngine;
using UnityEngine.UI;
using Valnodex.Example;
using Xunit;

namespace Valnodex.Tests
{
    // Asset bundles, integration report, Easy Testing, curved lines.
    public class ToolTests : EngineTest
    {
        // A bundle file naming the press prefab, in the streaming assets folder.
        string WriteBundle()
        {
            // The file lists this name, so registering the prefab under it lets a load of Press
            // resolve to an object.
            EngineHost.Build(() => EngineHost.RegisterPrefab("Machines/Press", new GameObject("Press")));
            // CreateDirectory does nothing if the folder already exists, so repeated calls are
            // harmless.
            Directory.CreateDirectory(Application.streamingAssetsPath);
            string path = Path.Combine(Application.streamingAssetsPath, "machines");
            File.WriteAllText(path, "Machines/Press\n");
            return path;
        }

        static void FramesUntil(Func<bool> done)
        {
            // Waits at most ten wall-clock seconds. On timeout it just returns, and the caller's
            // assert reports the failure.
            DateTime limit = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < limit)
            {
                EngineHost.Frame();
                // The short sleep gives background work, such as the server task, time to run
                // between frames.
                System.Threading.Thread.Sleep(10);
            }
        }

        [Fact]
        public void ALocalBundleLoadsItsObject()
        {
            WriteBundle();
            new GameObject("Loader").AddComponent<LoadAssetLocal>().assetBundleName = "machines";
            EngineHost.Frames(2);
            // A found bundle logs each asset's name. An unknown bundle name instead logs an error
            // that names it.
            Assert.Contains("Asset name: Press", EngineHost.LogLines);

            new GameObject("Missing").AddComponent<LoadAssetLocal>().assetBundleName = "none";
            EngineHost.Frames(2);
            Assert.Contains(EngineHost.LogLines, l => l.StartsWith("Error: Failed to load none"));
        }

        [Fact]
        public void AWebBundleLoadsFromALoopbackUrl()
        {
            byte[] bundle = File.ReadAllBytes(WriteBundle());
            HttpListener server = new HttpListener();
            // Random.Next(20000) gives 0 to 19999, so the port falls between 20000 and 39999. A
            // port already in use makes Start throw.
            int port = 20000 + new System.Random().Next(20000);
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // The server task answers exactly one request with the bundle bytes and then ends.
            Task.Run(() =>
            {
                HttpListenerContext context = server.GetContext();
                context.Response.OutputStream.Write(bundle, 0, bundle.Length);
                context.Response.Close();
            });
            try
            {
                LoadAssetWeb loader = new GameObject("Loader").AddComponent<LoadAssetWeb>();
                loader.bundleURL = "http://127.0.0.1:" + port + "/machines";
                FramesUntil(() => EngineHost.LogLines.Contains("Asset name: Press"));
                Assert.Contains("Asset name: Press", EngineHost.LogLines);
            }
            finally
            {
                // Closing in finally frees the port even when the assert fails.
                server.Close();
            }
            // With the server gone, the download fails: the loader says so and stops.
            new GameObject("Failed").AddComponent<LoadAssetWeb>().bundleURL = "http://127.0.0.1:" + port + "/machines";
            FramesUntil(() => EngineHost.LogLines.Exists(l => l.StartsWith("Error: Failed to download")));
            // The failed download is reported as an error line, and no exception line may appear.
            Assert.DoesNotContain(EngineHost.LogLines, l => l.StartsWith("Exception"));
        }

        [Fact]
        public void TheResourceManagerLoadsFromTheStreamingAssets()
        {
            WriteBundle();
            StartHome(true);
            VALNODEXResourceManager manager = VALNODEXResourceManager.Instance;
            // LoadAsset returns null until the bundle has loaded, so the loop polls it.
            FramesUntil(() => manager.LoadAsset("machines", "Press") != null);
            Assert.Equal("Press", manager.LoadAsset("machines", "Press").name);
            // The press just loaded is not the asset a load of another name asks for.
            Assert.Null(manager.LoadAsset("machines", "Gear"));
        }

        [Fact]
        public void AReportRunWritesItsFile()
        {
            // Driven by hand: Start, three reports, then Stop, after which the file is found in
            // Root.
            VALNODEXReportingManager report = new VALNODEXReportingManager();
            report.Start();
            report.ReportObjectName("Press");
            report.ReportFoundHandle("Handle01");
            report.ReportNotFoundHandle("Handle02", false);
            report.Stop();

            // The wildcard matches anything after the prefix, and Single proves one run writes
            // exactly one file.
            string[] files = Directory.GetFiles(Root, "IntegrationReport_*.txt");
            Assert.Single(files);
            string text = File.ReadAllText(files[0]);
            Assert.Contains("Parsing Object: Press", text);
            Assert.Contains("Found Handle: Handle01", text);
            // The missing-handle line must follow the found-handle line directly.
            Assert.Contains("Handle01" + Environment.NewLine + "MISSING Handle: Handle02", text);
            // Nothing waits between Start and Stop, so the total time is zero minutes and zero
            // seconds.
            Assert.Contains("Report total time: 0mn 0s.", text);
        }

        [Fact]
        public void ARegisteredBoolFieldIsShownEditedAndSaved()
        {
            VELTEREL_EasyTesting testing = new GameObject("EasyTesting").AddComponent<VELTEREL_EasyTesting>();
            // Builds the field prefab in code: Scenes.Set puts the Text children on their named
            // members, the toggles and images are assigned directly, and the prefab is registered
            // and handed to the panel.
            EngineHost.Build(() =>
            {
                VELTEREL_ET_BoolField prefab = Scenes.UI<VELTEREL_ET_BoolField>("BoolField", null);
                foreach (string name in new[] { "NameText", "MiniName", "TypeText", "PathText", "MiniValue" })
                {
                    Scenes.Set(prefab, name, Scenes.UI<Text>(name, prefab.transform));
                }
                prefab.trueToggle = Scenes.UI<Toggle>("True", prefab.transform);
                prefab.falseToggle = Scenes.UI<Toggle>("False", prefab.transform);
                prefab.truetgImg = Scenes.UI<Image>("TrueImage", prefab.transform);
                prefab.falsetgImg = Scenes.UI<Image>("FalseImage", prefab.transform);
                EngineHost.RegisterPrefab(null, prefab.gameObject);
                testing.BoolFieldPrefab = prefab;
            });
            // The member component marks this object for the panel, which shows the script's
            // testBool field as the row checked below.
            GameObject tested = new GameObject("Tested", typeof(VELTEREL_TestScript), typeof(VELTEREL_EasyTestingMember));
            EngineHost.Frames(2);

            VELTEREL_ET_BoolField field = testing.GetComponentInChildren<VELTEREL_ET_BoolField>();
            Assert.Equal("testBool", field.NameText.text);
            Assert.Equal("False", field.MiniValue.text);
            Assert.True(field.falseToggle.isOn);
            // Before editing, the toggles cannot be changed. The first EditSaveClick unlocks them
            // and the second writes the value back.
            Assert.False(field.trueToggle.interactable);

            field.EditSaveClick();
            Assert.True(field.trueToggle.interactable);
            field.trueToggle.isOn = true;
            field.EditSaveClick();
            Assert.True(tested.GetComponent<VELTEREL_TestScript>().testBool);
            // The mini value and colour are read only after a frame of 0.6 seconds.
            EngineHost.Frame(0.6f);
            Assert.Equal("True", field.MiniValue.text);
            Assert.Equal(Color.green, field.truetgImg.color);
        }

        [Fact]
        public void MovingACurvePointRedrawsTheSmoothedLine()
        {
            CurvedLineRenderer curve = new GameObject("Curve", typeof(LineRenderer), typeof(CurvedLineRenderer)).GetComponent<CurvedLineRenderer>();
            Transform[] points = new Transform[3];
            // Three points at x 0, 1 and 2 lie on a straight line.
            for (int i = 0; i < 3; i++)
            {
                points[i] = Scenes.Node("Point" + i, curve.transform, typeof(CurvedLinePoint)).transform;
                points[i].position = new Vector3(i, 0, 0);
            }
            EngineHost.Frame();
            LineRenderer line = curve.GetComponent<LineRenderer>();
            // The straight line's point count, to compare against once the line bends.
            int straight = line.positionCount;

            points[2].position = new Vector3(2, 2, 0);
            EngineHost.Frame();
            // Raising the last point adds positions. The line ends exactly on the moved point, and
            // the position before it lies strictly between the middle and end points.
            Assert.True(line.positionCount > straight);
            Assert.Equal(new Vector3(2, 2, 0), line.GetPosition(line.positionCount - 1));
            Vector3 between = line.GetPosition(line.positionCount - 2);
            Assert.True(between.x > 1 && between.x < 2 && between.y > 0 && between.y < 2);
        }
    }
}
