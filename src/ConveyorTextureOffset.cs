using UnityEngine;

public class ConveyorTextureOffset : MonoBehaviour
{
    public Renderer rend;
    public float scrollSpeed = -0.5F;
	//déplacements de la texture pour donner l'effet de mouvement
    void Start()
    {
    }

    void Update()
    {
        float offset = Time.time * scrollSpeed;
        // Only the third material slot scrolls, so the renderer must have at least three
        // materials.
        rend.materials[2].SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
