/*
 * Lists the commands a tree list context menu entry can carry, with None as the first member.
 */
namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.Enumerations
{
    /// <summary>
    /// Commands that are availible as context menu commands in the tree lists
    /// </summary>
    public enum ContextMenuCommands
    {
        /// <summary>
        /// None is member 0, so it is the default value of any ContextMenuCommands field that is
        /// never assigned.
        /// </summary>
        None,
        /// <summary>
        /// Values are implicit and consecutive, so inserting a member shifts every later value,
        /// while appending one at the end keeps existing values stable.
        /// </summary>
        Add_Container,
        Add_Container_from_File,
        Add_ContainerSet,
        Add_Files,
        Add_Group,
        Change_Owner,
        Compare_with,
        Compare_with_SystemDesk,
        Copy,
        Copy_to,
        Customized_Synchronize,
        Cut,
        Delete,
        DeleteFromDisk,
        Exclude,
        ExcludeFromCatalog,
        ExcludeFromContainerSet,
        Explorer,
        Export,
        Import,
        Make_Writable,
        Make_ReadOnly,
        Move_File, 
        Open_ContainerSet,
        Paste,
        Refresh,
        Rename,
        Select_File,
        Show_Workflow_Rule,
        Synchronize, 
        Zip,
        Compare_with_external_file
    }
}
