// Stand-in for Paroxe PDF Renderer's Paroxe.PdfRenderer.PDFAsset (a PDF file kept as an asset).
using UnityEngine;

namespace Paroxe.PdfRenderer
{
    public class PDFAsset : ScriptableObject
    {
        // Host-facing: the PDF file's bytes, as the editor imports them.
        public byte[] Bytes = new byte[0];
    }
}
