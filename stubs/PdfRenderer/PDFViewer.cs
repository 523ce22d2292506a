// Stand-in for Paroxe PDF Renderer's Paroxe.PdfRenderer.PDFViewer: reads the document's bytes from
// its asset or file (a relative file name is taken in StreamingAssets), keeps the zoom; renders nothing.
using System.IO;
using System.Text;
using UnityEngine;

namespace Paroxe.PdfRenderer
{
    public class PDFViewer : MonoBehaviour
    {
        public enum PageFittingType
        {
            ViewerWidth,
            ViewerHeight,
            WholePage,
            Zoom
        }

        [SerializeField]
        private string m_FileName = "";
        [SerializeField]
        private PDFAsset m_Asset;
        [SerializeField]
        private PageFittingType m_PageFitting = PageFittingType.ViewerWidth;
        [SerializeField]
        private float m_ZoomFactor = 1f;

        private bool m_IsLoaded;
        private byte[] m_Document = new byte[0];

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public PageFittingType PageFitting
        {
            get { return m_PageFitting; }
            set { m_PageFitting = value; }
        }

        public float ZoomFactor
        {
            get { return m_ZoomFactor; }
            set { m_ZoomFactor = value; }
        }

        // Host-facing: the bytes of the open document.
        public byte[] Document
        {
            get { return m_Document; }
        }

        public bool IsLoaded
        {
            get { return m_IsLoaded; }
        }

        public void LoadDocumentFromAsset(PDFAsset asset, int pageIndex)
        {
            m_Asset = asset;
            m_FileName = asset != null ? asset.name : "";
            Open();
        }

        // Reopens the asset, or the file named by FileName when the file name no longer matches it.
        public void ReloadDocument(int pageIndex)
        {
            if (m_Asset != null && m_Asset.name != m_FileName)
            {
                m_Asset = null;
            }
            Open();
        }

        private void Open()
        {
            string path = string.IsNullOrEmpty(m_FileName) ? "" : Path.Combine(Application.streamingAssetsPath, m_FileName);
            m_Document = m_Asset != null ? m_Asset.Bytes : File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            m_IsLoaded = m_Document.Length > 4 && Encoding.ASCII.GetString(m_Document, 0, 5) == "%PDF-";
        }
    }
}
