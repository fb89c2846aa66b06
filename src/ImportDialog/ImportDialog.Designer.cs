namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.ImportDialog
{
    partial class ImportDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            this.importExportTreeList = new torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl.ContainerManagerTreeList();
            this.comboBoxLocalCatalog = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxExternalCatalog = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblExternalCatalog = new System.Windows.Forms.Label();
            this.lblLocalCatalogFile = new System.Windows.Forms.Label();
            this.chBxImportAutosarFiles = new System.Windows.Forms.CheckBox();
            this.chBxImportA2LFiles = new System.Windows.Forms.CheckBox();
            this.btnHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.importExportTreeList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxLocalCatalog.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxExternalCatalog.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // importExportTreeList
            // 
            this.importExportTreeList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.importExportTreeList.ImportExportMode = false;
            this.importExportTreeList.Location = new System.Drawing.Point(12, 64);
            this.importExportTreeList.Name = "importExportTreeList";
            this.importExportTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.importExportTreeList.OptionsView.ShowIndicator = false;
            this.importExportTreeList.RootNode = null;
            this.importExportTreeList.Size = new System.Drawing.Size(632, 389);
            this.importExportTreeList.TabIndex = 8;
            this.importExportTreeList.TreeListPosition = torneTec.SystemDesk.ContainerManager.ContainerApi.SourceTargetChooser.Source;
            // 
            // comboBoxLocalCatalog
            // 
            this.comboBoxLocalCatalog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxLocalCatalog.Location = new System.Drawing.Point(125, 38);
            this.comboBoxLocalCatalog.Name = "comboBoxLocalCatalog";
            this.comboBoxLocalCatalog.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "LocalOpenFileDialog", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "Opens a local catalog to import in target application.", null, null, true)});
            this.comboBoxLocalCatalog.Size = new System.Drawing.Size(520, 20);
            this.comboBoxLocalCatalog.TabIndex = 9;
            this.comboBoxLocalCatalog.TextChanged += new System.EventHandler(this.comboBoxLocalCatalog_TextChanged);
            // 
            // comboBoxExternalCatalog
            // 
            this.comboBoxExternalCatalog.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxExternalCatalog.Location = new System.Drawing.Point(125, 12);
            this.comboBoxExternalCatalog.Name = "comboBoxExternalCatalog";
            this.comboBoxExternalCatalog.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "ExternalOpenFileDialog", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "Open external catalog to synchronize with local catalog or  import.", null, null, true)});
            this.comboBoxExternalCatalog.Size = new System.Drawing.Size(520, 20);
            this.comboBoxExternalCatalog.TabIndex = 10;
            this.comboBoxExternalCatalog.TextChanged += new System.EventHandler(this.comboBoxExternalCatalog_TextChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(489, 483);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(570, 483);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblExternalCatalog
            // 
            this.lblExternalCatalog.AutoSize = true;
            this.lblExternalCatalog.Location = new System.Drawing.Point(13, 15);
            this.lblExternalCatalog.Name = "lblExternalCatalog";
            this.lblExternalCatalog.Size = new System.Drawing.Size(106, 13);
            this.lblExternalCatalog.TabIndex = 13;
            this.lblExternalCatalog.Text = "External Catalog File:";
            // 
            // lblLocalCatalogFile
            // 
            this.lblLocalCatalogFile.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.lblLocalCatalogFile.AutoSize = true;
            this.lblLocalCatalogFile.Location = new System.Drawing.Point(13, 41);
            this.lblLocalCatalogFile.Name = "lblLocalCatalogFile";
            this.lblLocalCatalogFile.Size = new System.Drawing.Size(94, 13);
            this.lblLocalCatalogFile.TabIndex = 14;
            this.lblLocalCatalogFile.Text = "Local Catalog File:";
            // 
            // chBxImportAutosarFiles
            // 
            this.chBxImportAutosarFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chBxImportAutosarFiles.AutoSize = true;
            this.chBxImportAutosarFiles.Checked = true;
            this.chBxImportAutosarFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBxImportAutosarFiles.Location = new System.Drawing.Point(16, 459);
            this.chBxImportAutosarFiles.Name = "chBxImportAutosarFiles";
            this.chBxImportAutosarFiles.Size = new System.Drawing.Size(134, 17);
            this.chBxImportAutosarFiles.TabIndex = 15;
            this.chBxImportAutosarFiles.Text = "Import A&UTOSAR Files";
            this.chBxImportAutosarFiles.UseVisualStyleBackColor = true;
            // 
            // chBxImportA2LFiles
            // 
            this.chBxImportA2LFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chBxImportA2LFiles.AutoSize = true;
            this.chBxImportA2LFiles.Checked = true;
            this.chBxImportA2LFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chBxImportA2LFiles.Location = new System.Drawing.Point(156, 459);
            this.chBxImportA2LFiles.Name = "chBxImportA2LFiles";
            this.chBxImportA2LFiles.Size = new System.Drawing.Size(101, 17);
            this.chBxImportA2LFiles.TabIndex = 16;
            this.chBxImportA2LFiles.Text = "Import &A2L-Files";
            this.chBxImportA2LFiles.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnHelp.Location = new System.Drawing.Point(12, 483);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(75, 23);
            this.btnHelp.TabIndex = 17;
            this.btnHelp.Text = "&Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // ImportDialog
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(656, 514);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.chBxImportA2LFiles);
            this.Controls.Add(this.chBxImportAutosarFiles);
            this.Controls.Add(this.lblLocalCatalogFile);
            this.Controls.Add(this.lblExternalCatalog);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.comboBoxExternalCatalog);
            this.Controls.Add(this.comboBoxLocalCatalog);
            this.Controls.Add(this.importExportTreeList);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(435, 387);
            this.Name = "ImportDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Import Container";
            this.Load += new System.EventHandler(this.ImportDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.importExportTreeList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxLocalCatalog.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxExternalCatalog.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private torneTec.SystemDesk.ContainerManager.ContainerDialogs.TreeListControl.ContainerManagerTreeList importExportTreeList;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxLocalCatalog;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxExternalCatalog;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblExternalCatalog;
        private System.Windows.Forms.Label lblLocalCatalogFile;
        private System.Windows.Forms.CheckBox chBxImportAutosarFiles;
        private System.Windows.Forms.CheckBox chBxImportA2LFiles;
        private System.Windows.Forms.Button btnHelp;
    }
}
