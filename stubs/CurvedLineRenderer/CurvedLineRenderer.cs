// Stand-in for the Curved Line Renderer package's CurvedLineRenderer: smooths the positions of
// its CurvedLinePoint children with LineSmoother and gives them to its LineRenderer.
using UnityEngine;

public class CurvedLineRenderer : MonoBehaviour
{
    public float lineSegmentSize = 0.15f;
    public float lineWidth = 0.1f;

    private Vector3[] m_linePositions = new Vector3[0];

    // Host-facing: the points last given to the LineRenderer.
    public Vector3[] SmoothedPoints { get; private set; }

    public void Update()
    {
        CurvedLinePoint[] points = GetComponentsInChildren<CurvedLinePoint>();
        Vector3[] positions = new Vector3[points.Length];
        bool changed = positions.Length != m_linePositions.Length;
        for (int i = 0; i < points.Length; i++)
        {
            positions[i] = points[i].transform.position;
            changed = changed || positions[i] != m_linePositions[i];
        }
        if (!changed && SmoothedPoints != null)
        {
            return;
        }
        m_linePositions = positions;
        SmoothedPoints = LineSmoother.SmoothLine(positions, lineSegmentSize);

        LineRenderer line = GetComponent<LineRenderer>();
        if (line == null)
        {
            line = gameObject.AddComponent<LineRenderer>();
        }
        line.SetWidth(lineWidth, lineWidth);
        line.positionCount = SmoothedPoints.Length;
        for (int i = 0; i < SmoothedPoints.Length; i++)
        {
            line.SetPosition(i, SmoothedPoints[i]);
        }
    }
}
