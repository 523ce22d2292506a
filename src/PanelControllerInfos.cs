/*
 * Pairs each icon panel with the info panel at the same index and draws a line between them
 * through ConnectionManager. Start caches both panels' RectTransforms and hides the infos. In AR
 * viewer types, SetViewTypeMode then moves the info panels into the AR controller's panelInfosAR
 * and changes the info-side anchor settings. SetViewTypeMode reads the sizes cached by Start, so
 * it relies on Start having run. OnToggleInfo shows or hides every pair and creates or detaches
 * their connections.
 */
using UnityEngine.UI;
using UnityEngine;

public class PanelControllerInfos : Photon.PunBehaviour
{
    public GameObject[] IconPanel;
    public GameObject[] InfosPanel;

    private RectTransform[] _rectInfos;
    private RectTransform[] _rectIcon;

    private Color connectionColor = Color.white;

    public ConnectionPoint.ConnectionDirection IconDirection = ConnectionPoint.ConnectionDirection.Polar;
    public float IconPosition = 0.5f;
    public float IconInset = 2;
    public float IconWeight = 0.2f;

    public ConnectionPoint.ConnectionDirection InfoDirection = ConnectionPoint.ConnectionDirection.West;
    public float InfoPosition = 0;
    public float InfoInset = 4;
    public float InfoWeight = 0.2f;

    public void SetViewTypeMode()
    {
        Debug.Log("InfoPanel name: " + gameObject.name);
        if (PrideRel.VALNODEXConfigManager.Instance.viewerType == PrideRel.ViewerType.MobileAR
            || PrideRel.VALNODEXConfigManager.Instance.viewerType == PrideRel.ViewerType.DesktopAR
            || PrideRel.VALNODEXConfigManager.Instance.viewerType == PrideRel.ViewerType.MobileARStereo)
        {
            PanelARController qubeUI = FindObjectOfType(typeof(PanelARController)) as PanelARController;
            // Each SetParent appends the panel as the last child, so walking backwards puts the
            // panels into panelInfosAR in reverse order.
            for (int i = InfosPanel.Length - 1; i >= 0; i--)
            {
                InfosPanel[i].transform.SetParent(qubeUI.panelInfosAR.transform, false);
                
                LayoutElement layoutElement = InfosPanel[i].AddComponent<LayoutElement>();
                // The cached size keeps each panel's height inside the parent's layout.
                layoutElement.preferredHeight = _rectInfos[i].sizeDelta.y;
            }

            // Inside the AR panel, the info end attaches on the west side at position -1. Its
            // inset of -4 is negated again in OnToggleInfo, so the endpoint gets +4.
            InfoDirection = ConnectionPoint.ConnectionDirection.West;
            InfoPosition = -1;
            InfoInset = -4;
            InfoWeight = 0.25f;
        }

        _rectIcon = new RectTransform[IconPanel.Length];
        _rectInfos = new RectTransform[IconPanel.Length];
        for (int i = 0; i < IconPanel.Length; i++)
        {
            _rectIcon[i] = IconPanel[i].GetComponent<RectTransform>();
            _rectInfos[i] = InfosPanel[i].GetComponent<RectTransform>();
        }
    }

    void Awake()
    {
    }

    /// <summary>
    /// The arrays are sized by IconPanel, so InfosPanel needs at least as many entries.
    /// </summary>
    void Start()
    {         
        _rectIcon = new RectTransform[IconPanel.Length];
        _rectInfos = new RectTransform[IconPanel.Length];
        for (int i = 0; i < IconPanel.Length; i++)
        {
            _rectIcon[i] = IconPanel[i].GetComponent<RectTransform>();
            _rectInfos[i] = InfosPanel[i].GetComponent<RectTransform>();
            InfosPanel[i].SetActive(false);
        }
    }

    void Update()
    {
        
    }

    public void OnToggleInfo(bool state)
    {
        // The caches are rebuilt on every toggle, so they follow panels that were moved since
        // Start.
        _rectIcon = new RectTransform[IconPanel.Length];
        _rectInfos = new RectTransform[IconPanel.Length];
        for (int i = 0; i < IconPanel.Length; i++)
        {
            _rectIcon[i] = IconPanel[i].GetComponent<RectTransform>();
            _rectInfos[i] = InfosPanel[i].GetComponent<RectTransform>();
            InfosPanel[i].SetActive(state);

            if (state)
            {
                ConnectionManager.CreateConnection(_rectIcon[i], _rectInfos[i]);

                Connection connection = ConnectionManager.FindConnection(_rectIcon[i], _rectInfos[i]);

                connection.points[0].color = connectionColor;
                connection.points[0].direction = IconDirection;
                connection.points[0].position = IconPosition;
                connection.points[0].inset = IconInset;
                connection.points[0].weight = IconWeight;

                connection.points[1].color = connectionColor;
                connection.points[1].direction = InfoDirection;
                connection.points[1].position = InfoPosition;
                // The info inset is stored negated: the default 4 becomes -4, and the AR setting
                // -4 becomes 4.
                connection.points[1].inset = -InfoInset;
                connection.points[1].weight = InfoWeight;
            }
            else
            {
                Connection connection = ConnectionManager.FindConnection(_rectIcon[i], _rectInfos[i]);
                if (connection != null)
                {
                    // Both targets are detached before CleanConnections runs.
                    connection.SetTargets(null, null);
                }

                ConnectionManager.CleanConnections();
            }
        }
    }       

}
