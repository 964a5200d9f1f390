/*
 * Base item whose read-only colour quality can only be set by subclasses, through the protected
 * field.
 */
using UnityEngine;
using BTool;

namespace Core
{
    internal class Item
    {

        protected int colorQuality;

        public Item()
        {
        }

        internal int ColorQuality
        {
            get
            {
                return colorQuality;
            }
        }
    }
}
