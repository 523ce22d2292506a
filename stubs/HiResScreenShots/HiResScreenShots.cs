// Stand-in for the HiResScreenShots script (screenshot at a set resolution): names and counts
// the shots; renders and writes no image.
using UnityEngine;

public class HiResScreenShots : MonoBehaviour
{
    public int resWidth = 2550;
    public int resHeight = 3300;

    private bool m_takeShot;

    // Host-facing: the file of the last shot and how many were taken.
    public string LastShotPath { get; private set; }
    public int ShotCount { get; private set; }

    public void TakeHiResShot()
    {
        m_takeShot = true;
    }

    private void LateUpdate()
    {
        if (m_takeShot)
        {
            m_takeShot = false;
            LastShotPath = string.Format("{0}/screenshots/screen_{1}x{2}_{3}.png",
                Application.dataPath, resWidth, resHeight, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
            ShotCount++;
            Debug.Log("Took screenshot to: " + LastShotPath);
        }
    }
}
