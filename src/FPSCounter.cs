/*
 * Shows frames per second in the attached Text, sampled every frequency seconds by a coroutine
 * started in Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[RequireComponent (typeof (UnityEngine.UI.Text))]
public class FPSCounter : MonoBehaviour {

    Text textFPS;
    public float frequency = 0.5F;

    public int FramesPerSec { get; protected set; }

	void Start () {
        textFPS = gameObject.GetComponent<Text>();
        StartCoroutine(FPS());

    }

    IEnumerator FPS()
    {
        for (; ; )
        {
            int lastFrameCount = Time.frameCount;
            float lastTime = Time.realtimeSinceStartup;
            yield return new WaitForSeconds(frequency);
            float timeSpan = Time.realtimeSinceStartup - lastTime;
            int frameCount = Time.frameCount - lastFrameCount;

            // Divides frames by real elapsed time, so 30 frames in 0.5 seconds gives 60. Using
            // realtime keeps the time scale from skewing the span.
            FramesPerSec = Mathf.RoundToInt(frameCount / timeSpan);

            textFPS.text = FramesPerSec.ToString();
        }
    }
}
