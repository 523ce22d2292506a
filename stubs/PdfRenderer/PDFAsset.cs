// Stand-in for Paroxe PDF Renderer's Paroxe.PdfRenderer.PDFAsset (a PDF file kept as an asset).
using UnityEngine;

namespace Paroxe.PdfRenderer
{
    public class PDFAsset : ScriptableObject
    {
    }
}
