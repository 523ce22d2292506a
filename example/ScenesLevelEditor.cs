// The host's part: the world scene's level editor, with its GUI interface, level settings, input and camera.
using LE_LevelEditor;
using LE_LevelEditor.LEInput;
using LE_LevelEditor.UI;
using UnityEngine;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        static void BuildLevelEditor()
        {
            GameObject editor = Node("LevelEditor", null, typeof(LE_GUIInterface), typeof(LE_ConfigLevel), typeof(LE_EditorInput));
            editor.GetComponent<LE_EditorInput>().EditorCamera = Node("EditorCamera", editor.transform, typeof(Camera)).GetComponent<Camera>();
        }
    }
}
