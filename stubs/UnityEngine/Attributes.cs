// Stand-in for Unity: the attributes that SpiralGizmoWithQuad carries.
using System;

namespace UnityEngine
{
    public class ExecuteInEditMode : Attribute { }

    public class RequireComponent : Attribute
    {
        public readonly Type[] types;
        public RequireComponent(params Type[] types) { this.types = types; }
    }

    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// Drops the text; Unity keeps it in header.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}
