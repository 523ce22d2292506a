// The host's part: the presenter's holoboard (with its FPS counter) and its holo window and toolbar containers, world canvases on the board.
using PrideRel;
using UnityEngine;
using UnityEngine.EventSystems;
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
            // The counter starts hidden, as its option starts off.
            GameObject fps = UI<Text>("ViewFPS", board.transform).gameObject;
            CanvasGroup hidden = fps.AddComponent<CanvasGroup>();
            hidden.alpha = 0;
            hidden.blocksRaycasts = hidden.interactable = false;
            fps.AddComponent<FPSCounter>();
            fps.tag = "FPS";
            EngineHost.RegisterPrefab("SpatialUI/PresenterHoloBoardModePrefab", board);
            GameObject toolbar = PanelContainer("HoloToolBarContainer", null);
            HoloFramePanel(toolbar, board);
            EngineHost.RegisterPrefab("SpatialUI/Components/HoloToolBarContainer", toolbar);

            // A holo window, as large as a tab, is dragged by its header: the header's event trigger hands the pointer's drag
            // to its controller.
            GameObject window = PanelContainer("HoloWindowContainer", typeof(ButtonPinWindowAction));
            ((RectTransform)window.transform).sizeDelta = new Vector2(150, 200);
            GameObject canvas = HoloFramePanel(window, board);
            HoloPanelController controller = canvas.AddComponent<HoloPanelController>();
            controller.holoCanvas = new HoloCanvas();
            controller.holoCanvas.SetHoloCanvas("Canvas", canvas, Vector2.zero);
            EventTrigger trigger = canvas.transform.Find("Header").gameObject.AddComponent<EventTrigger>();
            foreach (EventTriggerType type in new[] { EventTriggerType.BeginDrag, EventTriggerType.Drag })
            {
                EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
                entry.callback.AddPersistentListener(controller, type == EventTriggerType.BeginDrag ? "OnDragBegin" : "OnDrag");
                trigger.triggers.Add(entry);
            }
            EngineHost.RegisterPrefab("SpatialUI/Components/HoloWindowContainer", window);
        }

        // A holo window's or toolbar's frame panel is a world canvas (a window half a metre wide) on the board's sphere;
        // the container, turned to the panel's place, is its pivot.
        static GameObject HoloFramePanel(GameObject container, GameObject board)
        {
            GameObject canvas = container.transform.Find("FramePanel").gameObject;
            canvas.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            canvas.AddComponent<GraphicRaycaster>();
            canvas.transform.localPosition = new Vector3(0, 0, board.GetComponent<PresenterHoloBoardMode>().HoloSize);
            canvas.transform.localScale = Vector3.one * 0.5f / ((RectTransform)container.transform).sizeDelta.x;
            return canvas;
        }
    }
}
