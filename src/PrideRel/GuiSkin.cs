/*
 * Holds shared static UI settings: white static text, near-black button text, a translucent white
 * normal tint, green for selection, and 32-pixel icons.
 */
namespace PrideRel
{
    using UnityEngine;

    public class GuiSkin
    {
        public static Color colorTextStaticNormal = new Color(1, 1, 1, 1);
        public static Color colorTextButtonNormal = new Color(0.1f, 0.1f, 0.1f, 1);

        public static Color colorNormal = new Color(1, 1, 1, 0.25f);
        public static Color colorSelected = Color.green;

        public static int iconSize = 32;
    }
}
