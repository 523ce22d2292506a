// Stand-in for PUN classic's PhotonView, PhotonTargets, PunRPC, PhotonMessageInfo and PhotonStream (Photon stand-in, see README).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Provides the networked object view, the RPC targets and attribute, per-message sender info and
/// the serialization stream. Views enter a static id table from Awake and from the viewID setter.
/// RPC and RequestOwnership hand off to PhotonServer, which calls ExecuteRpc to find matching
/// [PunRPC] methods by reflection. Serialize runs each observed component's OnPhotonSerializeView
/// over one shared PhotonStream.
/// </summary>
public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered,
    AllViaServer,
    AllBufferedViaServer
}

public enum OwnershipOption
{
    Fixed,
    Takeover,
    Request
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    public readonly double timestamp;

    internal PhotonMessageInfo(PhotonPlayer sender, PhotonView view)
    {
        this.sender = sender;
        photonView = view;
        // In this stub, timestamp is Unity's Time.time at the moment this info is built, unlike
        // PUN, where it is the server time at which the message was sent.
        timestamp = Time.time;
    }

    public override string ToString()
    {
        return "[PhotonMessageInfo: Sender='" + sender + "' Senttime=" + timestamp + "]";
    }
}

public class PhotonStream
{
    private readonly bool write;
    private readonly List<object> data;
    private int readIndex;

    internal PhotonStream(bool write, IEnumerable<object> incoming)
    {
        this.write = write;
        data = incoming != null ? new List<object>(incoming) : new List<object>();
    }

    public bool isWriting
    {
        get { return write; }
    }

    public int Count
    {
        get { return data.Count; }
    }

    public void SendNext(object obj)
    {
        if (!write)
        {
            Debug.LogError("Error: you cannot write/send to a stream that is being read. Check isWriting first.");
            return;
        }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (write)
        {
            Debug.LogError("Error: you cannot read this stream, it is being written. Check isWriting first.");
            return null;
        }
        // In this stub, reading past the last item gives null, unlike PUN, whose stream indexes
        // past its data and throws.
        return readIndex < data.Count ? data[readIndex++] : null;
    }

    internal object[] ToArray()
    {
        return data.ToArray();
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    private static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();

    [SerializeField]
    private int viewIdField;
    public int ownerId;
    [SerializeField]
    private int creatorActorNr;
    // The first view id of the PhotonNetwork.Instantiate call that made this view; 0 for scene views.
    public int instantiationId;
    public byte group;
    public OwnershipOption ownershipTransfer = OwnershipOption.Fixed;
    public List<Component> ObservedComponents = new List<Component>();
    // PhotonNetwork.Instantiate's name for this object, kept for the room's cache.
    [SerializeField]
    internal string prefabName;
    [NonSerialized]
    private bool awoken;

    public int viewID
    {
        get { return viewIdField; }
        set
        {
            Unregister();
            viewIdField = value;
            if (awoken)
            {
                Register();
            }
        }
    }

    public bool isSceneView
    {
        get { return instantiationId == 0; }
    }

    public int CreatorActorNr
    {
        get { return creatorActorNr; }
    }

    public PhotonPlayer owner
    {
        get { return PhotonServer.FindPlayer(ownerId); }
    }

    public bool isOwnerActive
    {
        get { return ownerId != 0 && owner != null; }
    }

    public bool isMine
    {
        get
        {
            return ownerId == PhotonNetwork.player.ID || (!isOwnerActive && PhotonNetwork.isMasterClient);
        }
    }

    private void Awake()
    {
        // In this stub, a view whose id is 0 is given a free scene id and registered here, unlike
        // PUN, which does not register a view with id 0 in Awake.
        if (viewIdField == 0)
        {
            // Scene views the host did not number get the lowest free scene id (1..999).
            int id = 1;
            while (Find(id) != null && id < 999)
            {
                id++;
            }
            viewIdField = id;
        }
        Register();
    }

    private void OnDestroy()
    {
        Unregister();
    }

    internal void Register()
    {
        PhotonView existing;
        if (views.TryGetValue(viewIdField, out existing) && existing != null && existing != this)
        {
            Debug.LogError("PhotonView ID duplicate found: " + viewIdField + ". New: " + this.gameObject.name + " old: " + existing.gameObject.name + ".");
        }
        views[viewIdField] = this;
        awoken = true;
    }

    internal void Unregister()
    {
        PhotonView existing;
        if (views.TryGetValue(viewIdField, out existing) && (object)existing == this)
        {
            views.Remove(viewIdField);
        }
    }

    // Values an instantiation gives every copy; set on the template just before cloning so that
    // the clone's scripts already see them in Awake.
    internal void SetInstantiation(int id, int ownerActor, int instantiation, string prefab)
    {
        viewIdField = id;
        ownerId = ownerActor;
        creatorActorNr = ownerActor;
        instantiationId = instantiation;
        prefabName = prefab;
    }

    internal static void ClearRegistry()
    {
        views.Clear();
    }

    public static PhotonView Find(int viewID)
    {
        PhotonView view;
        if (views.TryGetValue(viewID, out view) && view != null)
        {
            return view;
        }
        return null;
    }

    public static PhotonView Get(Component component)
    {
        return component.GetComponent<PhotonView>();
    }

    public static PhotonView Get(GameObject gameObj)
    {
        return gameObj.GetComponent<PhotonView>();
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonServer.SendRpc(PhotonNetwork.player, this, methodName, target, parameters);
    }

    // With OwnershipOption.Takeover the local player becomes owner at once; with Request the
    // owner is asked (OnOwnershipRequest(object[] { view, requester }) if the owner is local);
    // Fixed ignores the request.
    public void RequestOwnership()
    {
        PhotonServer.RequestOwnership(this, PhotonNetwork.player);
    }

    // Calls the [PunRPC] method on every component of this object that declares it.
    internal void ExecuteRpc(string methodName, object[] parameters, PhotonPlayer sender)
    {
        parameters = parameters ?? new object[0];
        bool found = false;
        foreach (UnityEngine.MonoBehaviour behaviour in GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (behaviour == null)
            {
                continue;
            }
            MethodInfo method = FindRpcMethod(behaviour.GetType(), methodName, parameters);
            if (method == null)
            {
                continue;
            }
            found = true;
            object[] args = parameters;
            ParameterInfo[] declared = method.GetParameters();
            if (declared.Length == parameters.Length + 1)
            {
                args = new object[parameters.Length + 1];
                Array.Copy(parameters, args, parameters.Length);
                args[parameters.Length] = new PhotonMessageInfo(sender, this);
            }
            try
            {
                method.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
        if (!found)
        {
            Debug.LogError("PhotonView with ID " + viewIdField + " has no method \"" + methodName + "\" marked with [PunRPC] that takes " + parameters.Length + " argument(s).");
        }
    }

    private static MethodInfo FindRpcMethod(Type type, string methodName, object[] parameters)
    {
        for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (method.Name == methodName && method.IsDefined(typeof(PunRPC), false) && Matches(method.GetParameters(), parameters))
                {
                    return method;
                }
            }
        }
        return null;
    }

    private static bool Matches(ParameterInfo[] declared, object[] parameters)
    {
        int count = declared.Length;
        if (count == parameters.Length + 1 && declared[count - 1].ParameterType == typeof(PhotonMessageInfo))
        {
            count--;
        }
        if (count != parameters.Length)
        {
            return false;
        }
        for (int i = 0; i < count; i++)
        {
            Type type = declared[i].ParameterType;
            if (parameters[i] == null ? type.IsValueType : !type.IsInstanceOfType(parameters[i]))
            {
                return false;
            }
        }
        return true;
    }

    // Calls OnPhotonSerializeView(stream, info) on each observed component, in order, on one stream;
    // an observed Transform writes, or reads back, its local position and rotation.
    internal void Serialize(PhotonStream stream)
    {
        PhotonMessageInfo info = new PhotonMessageInfo(owner, this);
        foreach (Component component in ObservedComponents)
        {
            if (component == null)
            {
                continue;
            }
            Transform observed = component as Transform;
            if (observed != null)
            {
                if (stream.isWriting)
                {
                    stream.SendNext(observed.localPosition);
                    stream.SendNext(observed.localRotation);
                }
                else
                {
                    observed.localPosition = (Vector3)stream.ReceiveNext();
                    observed.localRotation = (Quaternion)stream.ReceiveNext();
                }
                continue;
            }
            MethodInfo method = null;
            for (Type t = component.GetType(); t != null && method == null; t = t.BaseType)
            {
                method = t.GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, new Type[] { typeof(PhotonStream), typeof(PhotonMessageInfo) }, null);
            }
            if (method == null)
            {
                Debug.LogError("Observed component " + component.GetType().Name + " on view " + viewIdField + " has no OnPhotonSerializeView(PhotonStream, PhotonMessageInfo).");
                continue;
            }
            try
            {
                method.Invoke(component, new object[] { stream, info });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public override string ToString()
    {
        return "View " + viewIdField + " on " + gameObject.name + (isSceneView ? " (scene)" : string.Empty);
    }
}
