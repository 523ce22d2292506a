/*
 * Shows one document at a time in a media viewer panel, as an image, a PDF or a video. Start finds
 * the name label and the three content children by path and subscribes to window state events.
 * Each SetCurrentDoc overload activates only its own content child, sets the label and records the
 * document type. Start must run before any SetCurrentDoc, as the fields stay null until then. When
 * a window leaves the Opened state, the video is stopped.
 */
using PrideRel;
using Paroxe.PdfRenderer;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class DocViewerController : MonoBehaviour {
    private DocumentType _documentType;

    private Text _docName;
    private Image _docImage;
    private PDFViewer _docPdf;
    private MediaPlayerCtrl _docVideo;

    private void Start() {
        _docName = transform.Find("ContentMediaViewer/ToolBar/MediaName").GetComponent<Text>();
        _docImage = transform.Find("ContentMediaViewer/Content/DocImage").GetComponent<Image>();
        _docPdf = transform.Find("ContentMediaViewer/Content/DocPdf").GetComponent<PDFViewer>();
        _docVideo = transform.Find("ContentMediaViewer/Content/DocVideo").GetComponent<MediaPlayerCtrl>();

        // TakeUntilDestroy ends the subscription when this object is destroyed, so the handler
        // does not outlive the component.
        MessageBroker.Default
            .Receive<WindowChangeStateEvent>()
            .TakeUntilDestroy(this)
            .Subscribe(OnWindowChangeState);
    }
        
    public void SetCurrentDoc(string docName, Sprite docSprite) {
        _documentType = DocumentType.Image;
        _docImage.gameObject.SetActive(true);
        _docPdf.gameObject.SetActive(false);
        _docVideo.gameObject.SetActive(false);
        _docName.text = docName;
        _docImage.sprite = docSprite;
    }

    public void SetCurrentDoc(string docName, PDFAsset docPdf, float zoomFactor) {
        _documentType = DocumentType.Pdf;
        _docImage.gameObject.SetActive(false);
        _docPdf.gameObject.SetActive(true);
        _docVideo.gameObject.SetActive(false);
        _docName.text = docName;

        _docPdf.LoadDocumentFromAsset(docPdf, 0);
        // A positive zoom uses that fixed zoom. Zero or a negative value fits the page to the
        // viewer width, so 0.6 zooms and 0 fits the width.
        if (zoomFactor > 0.0) {
            _docPdf.PageFitting = PDFViewer.PageFittingType.Zoom;
            _docPdf.ZoomFactor = zoomFactor;
        } else {
            _docPdf.PageFitting = PDFViewer.PageFittingType.ViewerWidth;
        }
        _docPdf.ReloadDocument(0);
    }

    public void SetCurrentDoc(string docName, string videoStreamingPath) {
        // The video and its name are shown every time; only a path other than the loaded one is
        // loaded, so reselecting a video does not restart it.
        _documentType = DocumentType.Video;
        _docImage.gameObject.SetActive(false);
        _docPdf.gameObject.SetActive(false);
        _docVideo.gameObject.SetActive(true);
        _docName.text = docName;
        if (_docVideo.m_strFileName != videoStreamingPath) {
            _docVideo.m_strFileName = videoStreamingPath;
            _docVideo.Load(videoStreamingPath);
        }
    }

    /// <summary>
    /// The event is not filtered by window, so any window leaving Opened stops the video.
    /// </summary>
    private void OnWindowChangeState(WindowChangeStateEvent evt) {
        if (evt.State != PrideRel.PanelState.Opened) {
            _docVideo.Stop();
        }
    }
}
