/*
 * When shown, hands its name, PDF asset, zoom and autoActive flag to the panel manager; hiding
 * only clears show.
 */
using System;
using Paroxe.PdfRenderer;
using UnityEngine;

public class DocViewerPdf : DocViewerBase {

    public PDFAsset docPdf;
    [Range(0, 4)]
    public float docZoom = 0.6f;

    public override void ShowDataSheet(bool isShowing) {
        show = isShowing;
        if (show) {
            PrideRel.VALNODEXPanelManager.Instance.SetCurrentDoc(docName, docPdf, docZoom, autoActive);
        }
    }
}
