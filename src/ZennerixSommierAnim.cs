using UnityEngine;

public class ZennerixSommierAnim : MonoBehaviour
{
    public float amplitude;

    public float frequency;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Adds only this frame's change in the sine, so the object bobs around wherever it already
        // is instead of being pinned to an absolute height.
        transform.position += amplitude * (Mathf.Sin(2.0f * Mathf.PI * frequency * Time.time) - Mathf.Sin(2.0f * Mathf.PI * frequency * (Time.time - Time.deltaTime))) * transform.up;
    }
}
