// The host's part: the avatar's shared pointer, the states of its animator controller, and the
// teleport pads and viewpoint buttons of a world.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        // The pointer under the avatar: what it hits, what it shares with the others, its beam, and its
        // body for pads (out of its own rays).
        static void Pointer(GameObject avatar)
        {
            avatar.tag = Tags.player;
            GameObject selector = avatar.transform.Find("Selector").gameObject;
            selector.tag = Tags.selector;
            selector.layer = LayerMask.NameToLayer("Ignore Raycast");
            selector.AddComponent<SphereCollider>().isTrigger = true;
            selector.GetComponent<SelectorStateMachine>().layerMask = LayerMask.GetMask("Default", "World");
            selector.GetComponent<PhotonView>().ObservedComponents.Add(selector.GetComponent<SelectorStateMachine>());
            Node("Beam", avatar.transform, typeof(LineRenderer));
        }

        // The selector controller's states, each with its behaviour, as the controller asset gives
        // them to a spawned pointer's Animator; returns that Animator.
        public static Animator PointerStates(GameObject avatar)
        {
            Animator animator = avatar.GetComponentInChildren<SelectorStateMachine>().GetComponent<Animator>();
            Type[] behaviours =
            {
                typeof(SelectorBehaviourIdle), typeof(SelectorBehaviourOverUI), typeof(SelectorBehaviourOverDesignHandle), typeof(SelectorBehaviourOverDesignObject),
                typeof(SelectorBehaviourOverDragObject), typeof(SelectorBehaviourFreeMove), typeof(SelectorBehaviourKick),
            };
            for (int i = 0; i < behaviours.Length; i++)
            {
                animator.AddStateBehaviour(((SelectorState)i).ToString(), (StateMachineBehaviour)ScriptableObject.CreateInstance(behaviours[i]));
            }
            return animator;
        }

        // Pads to a landing pad: an instant and a delayed one for the player, one for the pointer that waits for its button;
        // and the three viewpoints, each with its panel of buttons to the three.
        static void Teleporters()
        {
            Transform landing = Pad("PadB", new Vector3(40, 0, 0), Tags.player, null).transform;
            Pad("PadA", new Vector3(30, 0, 0), Tags.player, landing).instantTeleport = true;
            Pad("PadDelayed", new Vector3(30, 0, 10), Tags.player, landing).delayedTeleport = true;
            Pad("PadButton", new Vector3(30, 0, 20), Tags.selector, landing).buttonTeleport = true;

            TeleporterRenveza renveza = Node("TeleporterRenveza", null, typeof(TeleporterRenveza)).GetComponent<TeleporterRenveza>();
            string[] spots = { "Kid", "Lion", "Fountain" };
            for (int i = 0; i < spots.Length; i++)
            {
                Set(renveza, "_DepthBox" + spots[i], Node("DepthBox" + spots[i], renveza.transform));
                GameObject spawn = Node("Spawn" + spots[i], renveza.transform);
                spawn.transform.position = new Vector3(50 + 10 * i, 0, 0);
                Set(renveza, "_Spawn" + spots[i], spawn);
                Set(renveza, "_" + spots[i], Sprite.Create(null, new Rect(0, 0, 32, 32), Vector2.zero));
                Set(renveza, "_" + spots[i] + "Select", Sprite.Create(null, new Rect(0, 0, 32, 32), Vector2.zero));
                // The board stands 3 m ahead of its spot, at eye height, its buttons side by side.
                RectTransform panel = (RectTransform)Node("Panel" + spots[i], spawn.transform, typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster)).transform;
                panel.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
                panel.localPosition = new Vector3(0, 1.5f, 3);
                panel.sizeDelta = new Vector2(3.5f, 1);
                for (int j = 0; j < spots.Length; j++)
                {
                    Button button = UI<Button>(spots[j], panel);
                    button.gameObject.AddComponent<Image>();
                    ((RectTransform)button.transform).anchoredPosition = new Vector2(1.2f * (j - 1), 0);
                    ((RectTransform)button.transform).sizeDelta = new Vector2(1, 1);
                    Set(renveza, "_Btn" + spots[j] + "_0" + (i + 1), button);
                }
            }
        }

        static TeleporterController Pad(string name, Vector3 position, string tag, Transform destination)
        {
            GameObject pad = Node(name, null, typeof(BoxCollider), typeof(TeleporterController));
            pad.transform.position = position;
            pad.GetComponent<BoxCollider>().isTrigger = true;
            pad.GetComponent<TeleporterController>().objectTag = tag;
            pad.GetComponent<TeleporterController>().destinationPad = new[] { destination };
            return pad.GetComponent<TeleporterController>();
        }
    }
}
