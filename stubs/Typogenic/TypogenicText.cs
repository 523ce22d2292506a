// Stand-in for the Typogenic asset's TypogenicText (3D text mesh): keeps its text only.
using UnityEngine;

public class TypogenicText : MonoBehaviour
{
    public string Text = "";
}
