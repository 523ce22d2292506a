// The host's part: the avatar's shared pointer and its animator controller, what the pointer works on in a world,
// and the teleport pads and viewpoint buttons of a world.
using System;
using PrideRel;
using UnityEngine;
using UnityEngine.UI;

namespace Valnodex.Example
{
    public static partial class Scenes
    {
        // The pointer of the avatar: what it hits, what it shares with the others, its looks per state, its animator
        // controller, its beam, and its body for pads (out of its own rays). The pointer and its beam hang under the
        // DummyCamera, which the avatar's controller keeps at the eye along the view (the third person's along the mouse ray).
        static void Pointer(GameObject avatar)
        {
            avatar.tag = Tags.player;
            Transform holder = avatar.transform.Find("DummyCamera");
            GameObject selector = avatar.transform.Find("Selector").gameObject;
            selector.transform.SetParent(holder, false);
            selector.tag = Tags.selector;
            selector.layer = LayerMask.NameToLayer("Ignore Raycast");
            selector.AddComponent<SphereCollider>().isTrigger = true;
            SelectorStateMachine pointer = selector.GetComponent<SelectorStateMachine>();
            pointer.layerMask = LayerMask.GetMask("Default", "World");
            pointer.selectorIdle = new Material((Shader)null) { name = "SelectorIdle" };
            pointer.selectorOverDesignObject = new Material((Shader)null) { name = "SelectorOverDesignObject" };
            pointer.selectorOverDesignHandle = new Material((Shader)null) { name = "SelectorOverDesignHandle" };
            pointer.selectorFreeMove = new Material((Shader)null) { name = "SelectorFreeMove" };
            selector.GetComponent<PhotonView>().ObservedComponents.Add(pointer);
            selector.GetComponent<Animator>().runtimeAnimatorController = SelectorController();
            Node("Beam", holder, typeof(LineRenderer));
        }

        // The pointer's animator controller asset: a state per SelectorState with its behaviour, Idle first. Every state
        // but Kick follows the state that the pointer names from what it hits. On a draggable object, Sel2 held once the
        // object is its user's takes it to carry (FreeMove, the owner's pointer only); Sel2 again names Kick, which plays
        // out for a second before the pointer is over the object again.
        static RuntimeAnimatorController SelectorController()
        {
            RuntimeAnimatorController controller = new RuntimeAnimatorController();
            Type[] behaviours =
            {
                typeof(SelectorBehaviourIdle), typeof(SelectorBehaviourOverUI), typeof(SelectorBehaviourOverDesignHandle), typeof(SelectorBehaviourOverDesignObject),
                typeof(SelectorBehaviourOverDragObject), typeof(SelectorBehaviourFreeMove), typeof(SelectorBehaviourKick),
            };
            for (int i = 0; i < behaviours.Length; i++)
            {
                controller.AddState(((SelectorState)i).ToString(), behaviours[i]);
            }
            foreach (SelectorState from in Enum.GetValues(typeof(SelectorState)))
            {
                for (SelectorState to = SelectorState.Idle; to <= SelectorState.OverDragObject; to++)
                {
                    if (from != to && from != SelectorState.Kick)
                    {
                        controller.AddTransition(from.ToString(), to.ToString(), 0, new AnimatorCondition("SelectorState", AnimatorConditionMode.Equals, (int)to));
                    }
                }
            }
            controller.AddTransition("OverDragObject", "FreeMove", 0, new AnimatorCondition("IsMinePhotonView", AnimatorConditionMode.If),
                new AnimatorCondition("IsMineSelectedObject", AnimatorConditionMode.If), new AnimatorCondition("SelButton2L", AnimatorConditionMode.If));
            controller.AddTransition("FreeMove", "Kick", 0, new AnimatorCondition("SelectorState", AnimatorConditionMode.Equals, (int)SelectorState.Kick));
            controller.AddTransition("Kick", "OverDragObject", 1);
            return controller;
        }

        // What the pointer works on in a world: a networked crate that anyone may take (its view shares where it is), and the machine's documents (its
        // datasheet, manual and film), side by side, as level editor objects that anyone may take.
        static void PointerTargets()
        {
            GameObject crate = Node("Crate", null, typeof(BoxCollider), typeof(Rigidbody), typeof(PhotonView), typeof(CanDragNetwork));
            crate.tag = Tags.canDrag;
            crate.transform.position = new Vector3(2, -0.5f, -6);
            crate.GetComponent<PhotonView>().ownershipTransfer = OwnershipOption.Takeover;
            crate.GetComponent<PhotonView>().ObservedComponents.Add(crate.transform);
            float x = -2;
            foreach (Transform document in GameObject.Find("Documents").transform)
            {
                document.tag = Tags.canDesign;
                document.position = new Vector3(x, -0.5f, -6);
                document.gameObject.AddComponent<BoxCollider>();
                document.gameObject.AddComponent<PhotonView>().ownershipTransfer = OwnershipOption.Takeover;
                document.gameObject.AddComponent<LE_LevelEditor.Core.LE_Object>();
                x -= 2;
            }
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
