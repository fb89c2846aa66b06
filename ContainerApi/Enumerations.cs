namespace torneTec.SystemDesk.ContainerManager.ContainerApi
{
    /// <summary>
    /// Side of a synchronization.
    /// </summary>
    public enum SourceTargetChooser
    {
        /// <summary>
        /// Explicit values, so stored numbers keep their meaning if members are reordered.
        /// </summary>
        Source = 0,
        Target = 1
    }

    /// <summary>
    /// Result of comparing a source element with its target element. Names that mean the same share a value.
    /// </summary>
    public enum DiffStatusEnum
    {
        /// <summary>
        /// Aliases share a value, so converting a value to text may give either name, and a switch
        /// cannot list two aliases of the same value as separate cases.
        /// </summary>
        None = 0,
        Invalid = 0,
        Identical = 1,
        Equal = 1,
        OnlyInSource = 2,
        NotOnTarget = 2,
        Single = 2,
        OnlyInTarget = 3,
        NotOnSource = 3,
        SingleTarget = 3,
        SourceNewer = 4,
        TargetNewer = 5,
        SourceOlder = 6,
        Conflict = 7,
        BothSides = 7,
        Different = 8,
        ContainsChildChanges = 9,
        SourceCation = 10
    }

    /// <summary>
    /// Operation that a synchronization carries out. Names that mean the same share a value.
    /// </summary>
    public enum SyncOperationEnum
    {
        /// <summary>
        /// Same aliasing as DiffStatusEnum: only one name per value can appear as a case in a
        /// switch.
        /// </summary>
        None = 0,
        DoNothing = 0,
        Copy = 1,
        Add = 1,
        Create = 2,
        Overwrite = 3,
        Replace = 3,
        RemoveFromCatalog = 4,
        Remove = 4,
        DeleteFile = 5,
        OnlyImportExport = 6,
        Update = 7,
        Ignore = 8,
        Downgrade = 9,
        Conflicted = 10,
        Import = 11
    }

    /// <summary>
    /// What a synchronization is run for.
    /// </summary>
    public enum ExecutionModeEnum
    {
        /// <summary>
        /// Values follow declaration order from 0; reordering the members changes them.
        /// </summary>
        Synchronization,
        ExportAndSynchronization,
        ImportAndSynchronization,
        ImportAndExportAndSynchronization
    }
}

namespace torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerWorkflow.V110
{
    /// <summary>
    /// Scope of a category in the workflow definition.
    /// </summary>
    public enum ScopeEnum
    {
        File,
        LibraryPublish
    }
}
