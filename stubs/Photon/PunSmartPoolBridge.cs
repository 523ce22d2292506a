// Stand-in for PUN's sample PunSmartPoolBridge (hands PUN's prefab requests to the SmartPool asset) (Photon stand-in, see README).
using UnityEngine;

public class PunSmartPoolBridge : MonoBehaviour
{
    // The pool id names a prefab registered for Resources.Load; each call gives a new active copy.
    public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
    {
        GameObject prefab = Resources.Load(prefabId) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("PunSmartPoolBridge: no pool prefab '" + prefabId + "'.");
            return null;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
        go.SetActive(true);
        return go;
    }
}
