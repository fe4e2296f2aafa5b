using System;

namespace BRASATEC.Application
{
    /// <summary>
    /// The dirty state carried by a <see cref="DirtyEventHandler"/> event.
    /// </summary>
    public class DirtyEventArgs : EventArgs
    {
        /// <summary>
        /// The arguments for an object that has become dirty.
        /// </summary>
        public static readonly DirtyEventArgs Dirty = new DirtyEventArgs(true);
        /// <summary>
        /// The arguments for an object that has become clean.
        /// </summary>
        public static readonly DirtyEventArgs NotDirty = new DirtyEventArgs(false);

        /// <summary>
        /// True when the object is dirty.
        /// </summary>
        public bool IsDirty { get; private set; }

        DirtyEventArgs(bool bIsDirty)
        {
            IsDirty = bIsDirty;
        }
    }
}
