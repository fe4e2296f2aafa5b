namespace BRASATEC.Application
{
    /// <summary>
    /// Handles a change of an object's dirty state.
    /// </summary>
    /// <param name="sender">The object whose state changed</param>
    /// <param name="e">The new state</param>
    public delegate void DirtyEventHandler(object sender, DirtyEventArgs e);
}
