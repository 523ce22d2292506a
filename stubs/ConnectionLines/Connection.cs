// Stand-in for the UI connection-lines asset's Connection: a line between two RectTransforms,
// with one ConnectionPoint per target (the values only; no line is drawn).
using UnityEngine;

public class Connection : MonoBehaviour
{
    public RectTransform[] target = new RectTransform[2];
    public ConnectionPoint[] points = new ConnectionPoint[] { new ConnectionPoint(), new ConnectionPoint() };

    public void SetTargets(RectTransform t1, RectTransform t2)
    {
        target[0] = t1;
        target[1] = t2;
    }

    public bool Connects(RectTransform t1, RectTransform t2)
    {
        return target[0] == t1 && target[1] == t2;
    }
}
