/*
 * Shows a localized title and a PDF viewer whose file name also comes from the current language.
 * In the AR viewer types, the PDF starts hidden under a visible header. OnTogglePdf then pops it
 * out to fill the enclosing Canvas and later returns it to the parent saved in Start. In other
 * viewer types, the PDF is shown inline and the header is hidden. Start, OnEnable and every
 * language change all go through OnChangeLanguage, which also reloads the viewer when PdfDoc
 * carries one.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class InfoPdfController : MonoBehaviour {

	[Header("Title")]
	public GameObject Header;
	public string TitleKeyValue;
	public Text TitleComponent;

	[Header("Pdf"), Space(5)]
	public string TitleDocValue;
	public GameObject PdfDoc;
	public Image ButtonImage;
	public Sprite PdfOpened;
	public Sprite PdfClosed;

	private bool isPdfOpened;
	/// <summary>
	/// Set only in the AR branch of Start; OnTogglePdf moves the panel back under it when the PDF
	/// closes.
	/// </summary>
	private Transform parent;

	/// <summary>
	/// Written into the first LayoutElement found from this object upward, and only in the AR
	/// viewer types.
	/// </summary>
	public float PreferredHeight = 48;
	
	// Use this for initialization
	void Start () 
	{
		if (PrideRel.VALNODEXConfigManager.Instance.viewerType == PrideRel.ViewerType.DesktopAR ||
			PrideRel.VALNODEXConfigManager.Instance.viewerType == PrideRel.ViewerType.MobileAR ||
			PrideRel.VALNODEXConfigManager.Instance.viewerType == PrideRel.ViewerType.MobileARStereo)
		{
			parent = transform.parent;
			GetComponentInParent<LayoutElement>().preferredHeight = PreferredHeight;
			Header.SetActive(true);
			PdfDoc.SetActive(false);	
		}
		else
		{
			Header.SetActive(false);
			PdfDoc.SetActive(true);
		}
		
		LanguageManager languageManager = LanguageManager.Instance;
		// Attach to the OnChangeLanguage event
        languageManager.OnChangeLanguage += new ChangeLanguageEventHandler(OnChangeLanguage);
		// Applied once right away so the title and file match the language already active when the
		// handler is attached.
		OnChangeLanguage(languageManager);
	}

	void OnEnable()
	{
		OnChangeLanguage(LanguageManager.Instance);
	}

	void OnDestroy()
	{
		// The language manager outlives a scene change; the destroyed info stops listening to it.
		LanguageManager languageManager = FindObjectOfType<LanguageManager>();
		if (languageManager != null)
			languageManager.OnChangeLanguage -= OnChangeLanguage;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnTogglePdf()
	{
		// isPdfOpened starts false, so the first call opens the PDF.
		isPdfOpened = !isPdfOpened;
		PdfDoc.SetActive(isPdfOpened);
		if (isPdfOpened)
		{
			ButtonImage.sprite = PdfOpened;
			// Opening moves this panel under the nearest Canvas, so the full-stretch anchors and
			// zero offsets below cover the whole canvas instead of the layout slot.
			transform.parent = GetComponentInParent<Canvas>().transform;
			
			var rect = GetComponentInParent<RectTransform>();
			rect.sizeDelta = new Vector2(0, 0);
			
			var ownRect = GetComponent<RectTransform>();
			ownRect.anchorMin = new Vector2(0, 0);
			ownRect.anchorMax = new Vector2(1, 1);
			ownRect.offsetMin = new Vector2(0, 0);
			ownRect.offsetMax = new Vector2(0, 0);

			var headerRect = Header.GetComponent<RectTransform>();
			headerRect.offsetMin = new Vector2(0, 0);
			headerRect.sizeDelta = new Vector2(0, 48);
			
			var pdfDocRect = PdfDoc.GetComponent<RectTransform>();
			pdfDocRect.offsetMin = new Vector2(4, 4);
			// Insets the document 4 units from the left, right and bottom and 48 from the top,
			// matching the 48-unit header height so the two do not overlap.
			pdfDocRect.offsetMax = new Vector2(-4, -48);
		}
		else
		{
			ButtonImage.sprite = PdfClosed;
			transform.parent = parent;
			
			var rect = GetComponentInParent<RectTransform>();
			rect.sizeDelta = new Vector2(0, 140);
			
			var ownRect = GetComponent<RectTransform>();
			ownRect.anchorMin = new Vector2(0, 1);
			ownRect.anchorMax = new Vector2(1, 1);
			ownRect.anchoredPosition3D = new Vector3(0, 0, 0);
			// Closed layout: pinned to the parent's top edge, full width and 390 units high.
			ownRect.sizeDelta = new Vector2(0, 390);
			
			var headerRect = Header.GetComponent<RectTransform>();
			headerRect.offsetMin = new Vector2(0, 0);
			headerRect.sizeDelta = new Vector2(0, 48);
		}
	}
	
	void OnChangeLanguage(LanguageManager languageManager)
	{
		TitleComponent.text = LanguageManager.Instance.GetTextValue(TitleKeyValue);
		
		//we check if we have assigned a Pdf file to the public component field
		if(PdfDoc.GetComponent<Paroxe.PdfRenderer.PDFViewer>() != null)
		{
	    	// The file name is itself looked up by key, so each language can point at its own PDF.
	    	PdfDoc.GetComponent<Paroxe.PdfRenderer.PDFViewer>().FileName = LanguageManager.Instance.GetTextValue(TitleDocValue);
			PdfDoc.GetComponent<Paroxe.PdfRenderer.PDFViewer>().PageFitting = Paroxe.PdfRenderer.PDFViewer.PageFittingType.ViewerWidth;
			PdfDoc.GetComponent<Paroxe.PdfRenderer.PDFViewer>().ReloadDocument(0);
		}
    }
}
