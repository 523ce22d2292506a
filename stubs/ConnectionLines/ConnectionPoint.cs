// Stand-in for the UI connection-lines asset's ConnectionPoint: how a line meets one of its
// two targets.
using System;
using UnityEngine;

[Serializable]
public class ConnectionPoint
{
    public enum ConnectionDirection
    {
        North,
        East,
        South,
        West,
        Polar
    }

    public ConnectionDirection direction = ConnectionDirection.Polar;
    public float position = 0.5f;
    public float inset;
    public float weight = 0.5f;
    public Color color = Color.white;
}
