namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses
{
    /// <summary>
    /// Show takes no arguments; everything it needs must come from the implementing object.
    /// </summary>
    public interface IHelpContext
    {
        string HelpFile { get; }

        int MainModuleNumber { get; }
        int SubModuleNumber { get; }

        /// <summary>
        /// Gets a context ID.
        /// </summary>
        /// <value>The context ID.</value>
        int ContextId { get; }

        void Show();
    }
}
