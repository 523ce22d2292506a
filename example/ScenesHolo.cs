// The host's part: the presenter's holoboard (with its FPS counter) and its holo window and toolbar containers.
using PrideRel;
using UnityEngine;
using UnityEngine.UI;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        static void RegisterHoloBoard()
        {
            GameObject board = Node("PresenterHoloBoardModePrefab", null, typeof(PresenterHoloBoardMode));
            Node("FloatingWindows", board.transform);
            Node("ToolBars", board.transform);
            Node("PopupInfos", Node("CanvasPanel", Node("Popups", board.transform).transform).transform, typeof(RectTransform));
            GameObject fps = UI<Text>("ViewFPS", board.transform).gameObject;
            fps.AddComponent<CanvasGroup>();
            fps.AddComponent<FPSCounter>();
            fps.tag = "FPS";
            EngineHost.RegisterPrefab("SpatialUI/PresenterHoloBoardModePrefab", board);
            EngineHost.RegisterPrefab("SpatialUI/Components/HoloToolBarContainer", PanelContainer("HoloToolBarContainer", null));

            // A holo window's frame panel is a canvas on the board's sphere; the container, turned to the window's place, is its pivot.
            GameObject window = PanelContainer("HoloWindowContainer", typeof(ButtonPinWindowAction));
            GameObject canvas = window.transform.Find("FramePanel").gameObject;
            canvas.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            canvas.AddComponent<GraphicRaycaster>();
            canvas.transform.localPosition = new Vector3(0, 0, board.GetComponent<PresenterHoloBoardMode>().HoloSize);
            HoloPanelController controller = canvas.AddComponent<HoloPanelController>();
            controller.holoCanvas = new HoloCanvas();
            controller.holoCanvas.SetHoloCanvas("Canvas", canvas, Vector2.zero);
            EngineHost.RegisterPrefab("SpatialUI/Components/HoloWindowContainer", window);
        }
    }
}
