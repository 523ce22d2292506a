// Stand-in for the level editor's LE_LevelEditor.Core.LE_ObjectMap: an asset listing placeable
// object prefabs, their resource paths and nested maps.
using UnityEngine;

namespace LE_LevelEditor.Core
{
    public class LE_ObjectMap : ScriptableObject
    {
        public LE_Object[] ObjectPrefabs = new LE_Object[0];
        public string[] ObjectPrefabResourcePaths = new string[0];
        public LE_ObjectMap[] SubObjectMaps = new LE_ObjectMap[0];
    }
}
