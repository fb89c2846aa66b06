/*
 * Fills a read-only dialog that explains what one file synchronization step will do. Fill reads
 * the execution mode, the workflow variables, the matched workflow rule and its rule set, and the
 * sync operation from a FileSynchronizer, and writes them into the labels and text boxes created
 * by InitializeComponent. The execution mode also decides which variable blocks and import
 * sentences appear. Fill must be called after construction and before the dialog is shown, and it
 * throws NotImplementedException for an execution mode or sync operation it does not handle, while
 * the OK button just closes the form.
 */
using System;
using System.Windows.Forms;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs
{
    /// <summary>
    /// Dialog for showing a workflow rule 
    /// </summary>
    public partial class ShowWorkflowRuleDialog : Form
    {
        #region Constructor

        /// <summary>
        /// Ctor
        /// </summary>
        public ShowWorkflowRuleDialog()
        {
            // Creates the controls that Fill writes into; each keeps its designer placeholder
            // text, such as <execution mode>, until Fill replaces it.
            InitializeComponent();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initiates the dialog
        /// </summary>
        public void Fill(ContainerApi.FileSynchronizer fileSynchronizer)
        {
            // Lines in the multiline text box are joined with the environment newline, which on
            // Windows is the carriage return and line feed pair a TextBox needs to break a line.
            string nl = System.Environment.NewLine;
            string applicationName = ContainerApi.WorkflowManager.ApplicationName;

            //Row 1
            ContainerApi.ExecutionModeEnum ExecutionModeApplication =
                (ContainerApi.ExecutionModeEnum)fileSynchronizer.GetVariableValue("ExecutionMode");
            // True only for the two import modes; it later decides whether
            // syncOperationDescription2 gets a sentence about importing the file into the
            // application.
            bool IsApplicationCalled = false;

            if (ExecutionModeApplication == ContainerApi.ExecutionModeEnum.ImportAndSynchronization ||
                ExecutionModeApplication == ContainerApi.ExecutionModeEnum.ImportAndExportAndSynchronization)
            {
                IsApplicationCalled = true;
            }

            // Exactly four modes are handled; any other value throws here, before any control has
            // been filled.
            if (ExecutionModeApplication == ContainerApi.ExecutionModeEnum.Synchronization)
            {
                executionModeValue.Text = "Synchronization from source container to target container.";
            }
            else if (ExecutionModeApplication == ContainerApi.ExecutionModeEnum.ExportAndSynchronization)
            {
                executionModeValue.Text = "Export container from " + applicationName + " to target container.";
            }
            else if (ExecutionModeApplication == ContainerApi.ExecutionModeEnum.ImportAndSynchronization)
            {
                executionModeValue.Text = "Import source container to " + applicationName;
            }
            else if (ExecutionModeApplication == ContainerApi.ExecutionModeEnum.ImportAndExportAndSynchronization)
            {
                executionModeValue.Text = "Synchronize from source container to target container and import files to " + applicationName;
            }
            else
            {
                throw new NotImplementedException("Invalid ExecutionMode: " + ExecutionModeApplication);
            }

            //Row 2
            if (!string.IsNullOrWhiteSpace(ContainerApi.WorkflowManager.WorkflowDefinitionFile))
            {
                // Null, empty and whitespace-only paths all show <undefined>.
                ctwFileValue.Text = ContainerApi.WorkflowManager.WorkflowDefinitionFile;
            }
            else
            {
                ctwFileValue.Text = "<undefined>";
            }

            // Row 4
            //
            // We divide it into three parts
            // 1) Specific prefix messages for execution mode
            // 2) Source variables
            // 3) Target variables

            //Row 4
            string WorkflowVariablesText = string.Empty;

            // Only ExportAndSynchronization and ImportAndSynchronization get a leading ## note;
            // Synchronization and ImportAndExportAndSynchronization start directly with the source
            // variables.
            if (ExecutionModeApplication == ContainerApi.ExecutionModeEnum.ExportAndSynchronization)
            {
                WorkflowVariablesText += "## Source catalog is virtual in the memory of " + applicationName + nl;
            }
            else if (ExecutionModeApplication == ContainerApi.ExecutionModeEnum.ImportAndSynchronization)
            {
                WorkflowVariablesText += "## No synchronization on disk. Files are only imported from the source container." + nl;
            }

            // 2) Source variables
            //--------------------
            WorkflowVariablesText += "Source.Owner: '" + fileSynchronizer.GetVariableValue("Source.Owner") + "'" + nl;
            // Each line has the form Name: 'value'; a null value concatenates as an empty string,
            // so a missing set name shows as Source.ContainerSet.Name: ''.
            WorkflowVariablesText += "Source.ContainerSet.Name: '" + fileSynchronizer.GetVariableValue("Source.ContainerSet.Name") + "'" + nl;
            WorkflowVariablesText += "Source.Container.Name: '" + fileSynchronizer.GetVariableValue("Source.Container.Name") + "'" + nl;
            WorkflowVariablesText += "Source.Container.Category: '" + fileSynchronizer.GetVariableValue("Source.Container.Category") + "'" + nl;
            WorkflowVariablesText += "Source.File.Name: '" + fileSynchronizer.GetVariableValue("Source.File.Name") + "'" + nl;
            WorkflowVariablesText += "Source.File.Category: '" + fileSynchronizer.GetVariableValue("Source.File.Category") + "'" + nl;
            WorkflowVariablesText += "Source.File.Creator: '" + fileSynchronizer.GetVariableValue("Source.File.Creator") + "'" + nl;
            // Blank line separating the source block from the target block, or from DiffStatus
            // when the target block is skipped.
            WorkflowVariablesText += nl; // Line break for 'import only source' workflows

            // 3) Target variables (only shown if applicable)
            //----------------------
            if (ExecutionModeApplication != ContainerApi.ExecutionModeEnum.ImportAndSynchronization)
            {
                // Target variables are left out only for ImportAndSynchronization, matching its
                // note that nothing is synchronized on disk.
                WorkflowVariablesText += "Target.Owner: '" + fileSynchronizer.GetVariableValue("Target.Owner") + "'" + nl;
                WorkflowVariablesText += "Target.ContainerSet.Name: '" + fileSynchronizer.GetVariableValue("Target.ContainerSet.Name") + "'" + nl;
                WorkflowVariablesText += "Target.Container.Name: '" + fileSynchronizer.GetVariableValue("Target.Container.Name") + "'" + nl;
                WorkflowVariablesText += "Target.Container.Category: '" + fileSynchronizer.GetVariableValue("Target.Container.Category") + "'" + nl;
                WorkflowVariablesText += "Target.File.Name: '" + fileSynchronizer.GetVariableValue("Target.File.Name") + "'" + nl;
                WorkflowVariablesText += "Target.File.Category: '" + fileSynchronizer.GetVariableValue("Target.File.Category") + "'" + nl;
                WorkflowVariablesText += "Target.File.Creator: '" + fileSynchronizer.GetVariableValue("Target.File.Creator") + "'" + nl;
                // Unlike the lines above, ToString is called directly here and for DiffStatus and
                // DefaultSyncOperation, so these three variables must hold a non-null value.
                WorkflowVariablesText += "TargetIsWritable: '" + fileSynchronizer.GetVariableValue("TargetIsWritable").ToString() + "'" + nl;
                WorkflowVariablesText += nl; // Line break for 'import only source' workflows
            }

            WorkflowVariablesText += "DiffStatus: '" + fileSynchronizer.GetVariableValue("DiffStatus").ToString() + "'" + nl;
            // The last line has no trailing newline, so the text box does not end with an empty
            // line.
            WorkflowVariablesText += "DefaultSyncOperation: '" + fileSynchronizer.GetVariableValue("DefaultSyncOperation").ToString() + "'";

            workflowVariablesTextBox.Text = WorkflowVariablesText;

            // Row 6-7: Rule and rule set text
            ContainerApi.ContainerWorkflow.V110.WorkflowRule workflowRule = fileSynchronizer.WorkflowRule;

            // The rule set is the rule's grandparent in the element tree; if either level is
            // missing or the grandparent is not a WorkflowRuleSet, the text box keeps its
            // <WorkflowRuleSet> placeholder.
            if (workflowRule != null && workflowRule.ParentElement != null)
            {
                if (workflowRule.ParentElement.ParentElement is ContainerApi.ContainerWorkflow.V110.WorkflowRuleSet)
                {
                    // The is check above guarantees this as cast yields a non-null rule set.
                    var workflowRuleSet = workflowRule.ParentElement
                        .ParentElement as ContainerApi.ContainerWorkflow.V110.WorkflowRuleSet;

                    workflowRuleSetTextBox.Text = workflowRuleSet.ToString();
                }
            }

            // Without a rule, the <WorkflowRule> placeholder stays visible.
            if (null != workflowRule)
            {
                workflowRuleTextBox.Text = workflowRule.ToString();
            }

            // Row 9+10: Sync operation and description   
            syncOperationValue.Text = fileSynchronizer.SyncOperation.ToString();
            // Cleared first so only cases that add an import sentence show a second line;
            // RemoveFromCatalog and DeleteFile never set it, and the other cases set it only when
            // IsApplicationCalled is true.
            syncOperationDescription2.Text = string.Empty; // Used for second row in case the output is executed in two different applications

            switch (fileSynchronizer.SyncOperation)
            {
                case ContainerApi.SyncOperationEnum.None:
                    syncOperationDescription1.Text = string.Empty;

                    syncOperationDescription1.Text = "The target file is not modified on disk.";

                    if (IsApplicationCalled == true)
                        syncOperationDescription2.Text = "The file is not imported to " + applicationName + ".";

                    break;
                // For example, in ImportAndSynchronization mode a Copy operation shows the copy
                // sentence on the first line and the import sentence on the second, while in
                // Synchronization mode the second line stays empty.
                case ContainerApi.SyncOperationEnum.Copy:
                    syncOperationDescription1.Text = "The file is copied to the target container and an entry is created in the target catalog.";

                    if (IsApplicationCalled == true)
                        syncOperationDescription2.Text = "The file is imported to " + applicationName + ".";

                    break;
                case ContainerApi.SyncOperationEnum.Create:
                    syncOperationDescription1.Text = "The file exists on disk. An entry is created in the target catalog.";

                    if (IsApplicationCalled == true)
                        syncOperationDescription2.Text = "The file is imported to " + applicationName + ".";

                    break;
                case ContainerApi.SyncOperationEnum.Overwrite:
                    syncOperationDescription1.Text = "The file is copied to the target container, overwriting an older version of the file.";

                    if (IsApplicationCalled == true)
                        syncOperationDescription2.Text = "The file is imported to " + applicationName + ".";

                    break;
                case ContainerApi.SyncOperationEnum.RemoveFromCatalog:
                    syncOperationDescription1.Text = "The entry for the file is removed from the target catalog, but the file is not deleted from disk.";
                    break;
                case ContainerApi.SyncOperationEnum.DeleteFile:
                    syncOperationDescription1.Text = "The file is deleted from disk and the entry is removed from the target catalog.";
                    break;
                case ContainerApi.SyncOperationEnum.OnlyImportExport:
                    syncOperationDescription1.Text = "No sychronization takes place on disk.";

                    if (IsApplicationCalled == true)
                        syncOperationDescription2.Text = "The file is imported to " + applicationName + ".";

                    break;
                default:
                    // An operation outside the seven handled values throws after the execution
                    // mode, variables and rule texts have already been written.
                    throw new NotImplementedException("Invalid SyncOperation: " + fileSynchronizer.SyncOperation);
            }

            // Set focus on OK-button
            okButton.Select();
        }

        #endregion

        /// <summary>
        /// Wired to the OK button in InitializeComponent; the button sets no DialogResult, so a
        /// dialog opened with ShowDialog and closed here returns DialogResult.Cancel.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
