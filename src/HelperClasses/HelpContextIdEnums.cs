/*
 * Assigns a fixed numeric help context ID to each dialog and preference page, with NOTASSIGNED as
 * a value of its own.
 */
namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.HelperClasses
{
    public enum HelpContextIDs
    {
        /// <summary>
        /// The IDs are explicit and consecutive, each member one higher than the one before.
        /// </summary>
        ImportDialog = 872538113,
        ExportDialog = 872538114,
        GeneralPreferencesPage = 872538115,
        CustomSynchronizationDialog = 872538116,
        ContainerManagerGUI = 872538117,        
        SelectCatalogDialog = 872538118,
        SystemDeskCompareDialog = 872538119,
        CompareToolsPreferencesPage = 872538120,
        NOTASSIGNED = 872538121,
    }
}
