/*
 * When shown, hands its name, video path and autoActive flag to the panel manager; hiding only
 * clears show.
 */
using UnityEngine;

public class DocViewerVideo : DocViewerBase {
    public string VideoStreamingPath = "http://media.example/test/test_pixpro.mp4";

    public override void ShowDataSheet(bool isShowing) {
        show = isShowing;
        if (show) {
            PrideRel.VALNODEXPanelManager.Instance.SetCurrentDoc(docName, VideoStreamingPath, autoActive);
        }
    }
}
