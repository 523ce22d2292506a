/*
 * Toggles the machine's info display. In AR mode the toggle is passed straight to PanelAR.
 * Otherwise each info panel is shown or hidden together with the icon panel at the same index and
 * joined to it through a ConnectionManager connection. The ends of that connection take the Info*
 * and Icon* settings. Start caches the RectTransforms and hides every info panel.
 */
using UnityEngine;
using SmartLocalization;

public class InfosMachineController : MonoBehaviour {
	
	public PanelControllerInfos PanelAR;
	public GameObject[] IconPanel;
	public GameObject[] InfosPanel;
	public ConnectionPoint.ConnectionDirection IconDirection = ConnectionPoint.ConnectionDirection.Polar;
	public float IconPosition = 0.5f;
	public float IconInset = 2f;
	public float IconWeight = 0.2f;
	public ConnectionPoint.ConnectionDirection InfoDirection = ConnectionPoint.ConnectionDirection.Polar;
	public float InfoPosition = -0.5f;
	public float InfoInset = 4f;
	public float InfoWeight = 0.2f;
	public Color connectionColor = Color.white;

	RectTransform[] _rectInfos, _rectIcon;

	/// <summary>
	/// Never changed in code, so the VR branch runs only if this default is altered.
	/// </summary>
	bool IsModeAR = true;
	
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		_rectIcon = new RectTransform[IconPanel.Length];
		// Both arrays are sized from IconPanel, so InfosPanel needs at least as many entries as
		// IconPanel.
		_rectInfos = new RectTransform[IconPanel.Length];
		for (int i = 0; i < IconPanel.Length; i++)
		{
			_rectIcon[i] = IconPanel[i].GetComponent<RectTransform>();
			_rectInfos[i] = InfosPanel[i].GetComponent<RectTransform>();
			if (!IsModeAR)
			{
				IconPanel[i].SetActive(false);
			}

			InfosPanel[i].SetActive(false);
		}
		
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void OnToggleInfo (bool state)
	{
		if (IsModeAR)
		{
			PanelAR.OnToggleInfo(state);
		}
		else
		{
			for (int i = 0; i < IconPanel.Length; i++)
			{
				_rectIcon[i] = IconPanel[i].GetComponent<RectTransform>();
				_rectInfos[i] = InfosPanel[i].GetComponent<RectTransform>();
				
				IconPanel[i].SetActive(state);
				InfosPanel[i].SetActive(state);
				
				Debug.Log("VR mode OnToggleInfo: " + state);
				if (state)
				{
					//try creating the connection
					ConnectionManager.CreateConnection(_rectInfos[i], _rectIcon[i]);

					// The new connection is looked up again by the same pair of rects so its end
					// points can be configured.
					Connection conn = ConnectionManager.FindConnection(_rectInfos[i], _rectIcon[i]);

					// Point 0 takes the Info* settings and point 1 the Icon* settings; both ends
					// share connectionColor.
					conn.points[0].direction = InfoDirection;
					conn.points[0].position = InfoPosition;
					conn.points[0].inset = InfoInset;
					conn.points[0].weight = InfoWeight;
					conn.points[0].color = connectionColor;

					conn.points[1].direction = IconDirection;
					conn.points[1].position = IconPosition;
					conn.points[1].inset = IconInset;
					conn.points[1].weight = IconWeight;
					conn.points[1].color = connectionColor;
				}
				else
				{
					Connection conn = ConnectionManager.FindConnection(_rectInfos[i], _rectIcon[i]);
					// Targets are cleared before CleanConnections is called.
					conn.SetTargets(null, null);
					
					ConnectionManager.CleanConnections();
				}
			}
		}
	}
}
