// Stand-in for the UI connection-lines asset's ConnectionManager: the scene's set of
// connections, reached through static calls.
using System.Collections.Generic;
using UnityEngine;

public class ConnectionManager : MonoBehaviour
{
    private static ConnectionManager s_instance;

    private readonly List<Connection> m_connections = new List<Connection>();

    // Host-facing: the live connections.
    public static IList<Connection> Connections
    {
        get { return s_instance != null ? s_instance.m_connections.AsReadOnly() : new List<Connection>().AsReadOnly(); }
    }

    private void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }
    }

    private void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    // Makes the connection unless it exists; a manager is made when the scene has none.
    public static Connection CreateConnection(RectTransform t1, RectTransform t2)
    {
        Connection existing = FindConnection(t1, t2);
        if (existing != null)
        {
            return existing;
        }
        if (s_instance == null)
        {
            s_instance = FindObjectOfType<ConnectionManager>();
            if (s_instance == null)
            {
                s_instance = new GameObject("ConnectionManager").AddComponent<ConnectionManager>();
            }
        }
        GameObject go = new GameObject("Connection");
        go.transform.SetParent(s_instance.transform, false);
        Connection connection = go.AddComponent<Connection>();
        connection.SetTargets(t1, t2);
        s_instance.m_connections.Add(connection);
        return connection;
    }

    public static Connection FindConnection(RectTransform t1, RectTransform t2)
    {
        if (s_instance == null)
        {
            return null;
        }
        foreach (Connection connection in s_instance.m_connections)
        {
            if (connection != null && connection.Connects(t1, t2))
            {
                return connection;
            }
        }
        return null;
    }

    // Removes the connections that lost a target.
    public static void CleanConnections()
    {
        if (s_instance == null)
        {
            return;
        }
        List<Connection> connections = s_instance.m_connections;
        for (int i = connections.Count - 1; i >= 0; i--)
        {
            Connection connection = connections[i];
            if (connection == null || connection.target[0] == null || connection.target[1] == null)
            {
                connections.RemoveAt(i);
                if (connection != null)
                {
                    Destroy(connection.gameObject);
                }
            }
        }
    }
}
