namespace BRASATEC.Application
{
    /// <summary>
    /// Implemented by objects that track unsaved changes and report when that state changes.
    /// </summary>
    public interface ISupportDirtyEvents
    {
        /// <summary>
        /// Raised when the object is marked dirty or clean.
        /// </summary>
        event DirtyEventHandler DirtyChanged;

        /// <summary>
        /// True when the object holds changes that have not been saved.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Marks the object as changed.
        /// </summary>
        void SetDirty();

        /// <summary>
        /// Marks the object as unchanged.
        /// </summary>
        void ClearDirty();
    }
}
