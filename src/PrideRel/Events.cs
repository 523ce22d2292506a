namespace PrideRel
{
    using UnityEngine;

    // This event can be used to indicate a change in a window state (docked, undocked, hidden, shown)
    public class WindowChangeStateEvent
    {
        public PanelState State { get; set; }
        /// <summary>
        /// Target is a plain string and can name any panel; no validation happens here.
        /// </summary>
        public string Target { get; set; }
    }

    // This event can be used to indicate a button was hit to unpin a panel
    public class ButtonUnPinWindowEvent
    {
        public PanelContent Target { get; set; }
    }

    // This event can be used to indicate a button was hit to pin a panel
    public class ButtonPinWindowEvent
    {
        public PanelContent Target { get; set; }
    }

    // This event can be used to indicate a change in the text view (number of lines)
    public class UserInterfaceLineHeightEvent
    {
        /// <summary>
        /// Height is a line count, not a pixel size.
        /// </summary>
        public int Height { get; set; }
    }

    // This event can be used to indicate that an avatar has been spawned as a child of a player
    public class ValnodexEventActorSpawned
    {
        /// <summary>
        /// Holds only the actor's name, not a reference to the spawned object.
        /// </summary>
        public string ActorName { get; set; }
    }
}
