// The host's part for documents and 360 views: the media viewer's content, the 360 viewer prefabs,
// the world's documents and 360 spots, and the 360 camera's source check (its address at this machine).
using System;
using System.IO;
using System.Text;
using Paroxe.PdfRenderer;
using PrideRel;
using UnityEngine;
using UnityEngine.UI;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        // The photo sphere (one sphere per eye layer and a mono one) and the video sphere with its two players,
        // whose film is a blank placeholder in the streaming assets.
        static void RegisterViewers360()
        {
            Viewer360Controller viewer = Node("Viewer360", null, typeof(Viewer360Controller)).GetComponent<Viewer360Controller>();
            viewer.view360Left = Sphere("Left", viewer.transform, 10);
            viewer.view360Middle = Sphere("Middle", viewer.transform, 11);
            viewer.view360Right = Sphere("Right", viewer.transform, 12);
            EngineHost.RegisterPrefab("SpatialUI/Viewer360", viewer.gameObject);
            string film = Path.Combine(Application.streamingAssetsPath, "Video360.mp4");
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllBytes(film, new byte[0]);
            GameObject video = Sphere("Video360", null, 11);
            MovieStreamer streamer = video.AddComponent<MovieStreamer>();
            streamer.sourceUrl = new Uri(film).AbsoluteUri;
            streamer.enabled = false;
            MediaPlayerCtrl player = video.AddComponent<MediaPlayerCtrl>();
            player.m_strFileName = "Video360.mp4";
            player.enabled = false;
            EngineHost.RegisterPrefab("SpatialUI/Video360", video);
        }

        // A blank sphere (an octahedron, normals outward) that FlipNormals turns inside out.
        static GameObject Sphere(string name, Transform parent, int layer)
        {
            GameObject sphere = Node(name, parent, typeof(MeshFilter), typeof(MeshRenderer), typeof(FlipNormals));
            sphere.layer = layer;
            Vector3[] corners = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
            Mesh mesh = new Mesh();
            mesh.vertices = corners;
            mesh.normals = corners;
            mesh.triangles = new[] { 0, 2, 4, 2, 1, 4, 1, 3, 4, 3, 0, 4, 2, 0, 5, 1, 2, 5, 3, 1, 5, 0, 3, 5 };
            sphere.GetComponent<MeshFilter>().sharedMesh = mesh;
            return sphere;
        }

        // The media viewer's content, which DocViewerController on the manager finds by path; the PDF view fits within it.
        static void BuildMediaViewer(Transform manager)
        {
            Transform viewer = manager.Find("ContentMediaViewer");
            Transform content = UI<RectTransform>("Content", viewer);
            Stretch(UI<Text>("MediaName", ContentToolbar<RectTransform>("ToolBar", viewer, content)).transform);
            UI<Image>("DocImage", content);
            PDFViewer pdf = UI<PDFViewer>("DocPdf", content);
            ((RectTransform)pdf.transform).sizeDelta = new Vector2(140, 105);
            pdf.gameObject.AddComponent<PdfScaler>();
            UI<MediaPlayerCtrl>("DocVideo", content);
            manager.gameObject.AddComponent<DocViewerController>();
        }

        // A machine's documents (blank placeholders), the 360 spots and the 360 camera's source check.
        static void BuildMedia()
        {
            Transform documents = Node("Documents", null).transform;
            Doc<DocViewerImage>("Datasheet", documents).datasheet = Sprite.Create(null, new Rect(0, 0, 64, 64), Vector2.zero);
            PDFAsset manual = ScriptableObject.CreateInstance<PDFAsset>();
            manual.name = "Manual";
            manual.Bytes = Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n");
            Doc<DocViewerPdf>("Manual", documents).docPdf = manual;
            Doc<DocViewerVideo>("Film", documents);

            Transform spots = Node("Viewer360ListContainer", null).transform;
            Viewer360SpotsProperties hall = Spot("Hall", spots, new Vector3(6, 0, 8));
            hall.IsLocalized = true;
            // The zone where a player standing at the spot opens its view with the second button.
            ActionView360 zone = Node("Zone", hall.transform, typeof(BoxCollider), typeof(ActionView360)).GetComponent<ActionView360>();
            zone.GetComponent<BoxCollider>().isTrigger = true;
            zone.GetComponent<BoxCollider>().size = new Vector3(2, 4, 2);
            zone.props = hall;
            Spot("Camera360", spots, Vector3.zero).IsVideoStreaming = true;

            Node("VideoSource", null, typeof(VideoSourceController)).GetComponent<VideoSourceController>().PingAddress = "127.0.0.1";
        }

        static T Doc<T>(string name, Transform parent) where T : DocViewerBase
        {
            T doc = Node(name, parent, typeof(T)).GetComponent<T>();
            doc.docName = name;
            doc.autoActive = true;
            return doc;
        }

        static Viewer360SpotsProperties Spot(string name, Transform parent, Vector3 position)
        {
            Viewer360SpotsProperties spot = Node(name, parent, typeof(Viewer360SpotsProperties)).GetComponent<Viewer360SpotsProperties>();
            spot.transform.position = position;
            spot.ContentStereoLeft = new Material((Shader)null) { name = name + "Left" };
            spot.ContentMono = new Material((Shader)null) { name = name };
            spot.ContentStereoRight = new Material((Shader)null) { name = name + "Right" };
            return spot;
        }
    }
}
