/*
 * When shown, hands its name, sprite and autoActive flag to the panel manager; hiding only clears
 * show.
 */
using Paroxe.PdfRenderer;
using UnityEngine;

public class DocViewerImage : DocViewerBase {
    public Sprite datasheet;

    public override void ShowDataSheet(bool isShowing) {
        show = isShowing;
        if (show) {
            PrideRel.VALNODEXPanelManager.Instance.SetCurrentDoc(docName, datasheet, autoActive);
        }
    }
}
