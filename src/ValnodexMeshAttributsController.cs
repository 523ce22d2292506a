/*
 * Shows a toggle's state on a mesh. Start copies the first renderer's shared material into a
 * second material tinted StateColor. OnToggleState sets the mesh active and swaps between the two
 * materials, each effect enabled by its own flag and optionally inverted.
 */
using UnityEngine;
using UnityEngine.UI;

public class ValnodexMeshAttributsController : MonoBehaviour {

	public GameObject Mesh;

	[Header("Visibility")]
	public bool AttribVisibility = false;
	public bool VisibilityStateInverser = false;

	[Header("Color")]
	public bool AttribColor = false;
	public bool ColorStateInverser = false;

	private Material OriginalMaterial;
	private Material NewMaterial;
	public Color StateColor = Color.red;

	// Use this for initialization
	void Start () {
		// The true argument includes inactive children, so this also finds a renderer while the
		// mesh is hidden; the tinted copy is made once and reused on every toggle.
		OriginalMaterial = this.Mesh.GetComponentInChildren<Renderer>(true).sharedMaterial;
		NewMaterial = Material.Instantiate(OriginalMaterial);
		NewMaterial.color = StateColor;
	}
	
	// Update is called once per frame
	void Update () {
	   

	}

	public void OnToggleState(bool state)
	{
		if(this.AttribVisibility)
		{
			if(this.VisibilityStateInverser)
			{
				this.Mesh.SetActive(!state);
			}else
			{
				this.Mesh.SetActive(state);
			};
		}

		if(this.AttribColor)
		{
			// When inverted, a true state restores the original material; otherwise a true state
			// applies the tinted copy.
			if(this.ColorStateInverser)
			{
				if(state)
				{
					this.Mesh.GetComponentInChildren<Renderer>(true).sharedMaterial = OriginalMaterial;
				}else{
					this.Mesh.GetComponentInChildren<Renderer>(true).sharedMaterial = NewMaterial;
				}
			}else{
				if(state)
				{
					this.Mesh.GetComponentInChildren<Renderer>(true).sharedMaterial = NewMaterial;
				}else{
					this.Mesh.GetComponentInChildren<Renderer>(true).sharedMaterial = OriginalMaterial;
				}
			}
		}

	}

}
