namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs
{
    partial class ShowWorkflowRuleDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowWorkflowRuleDialog));
            this.executionModeLabel = new System.Windows.Forms.Label();
            this.executionModeValue = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.ctwFileLabel = new System.Windows.Forms.Label();
            this.ctwFileValue = new System.Windows.Forms.Label();
            this.syncOperationLabel = new System.Windows.Forms.Label();
            this.workflowRuleSetLabel = new System.Windows.Forms.Label();
            this.syncOperationValue = new System.Windows.Forms.Label();
            this.workflowRuleLabel = new System.Windows.Forms.Label();
            this.workflowRuleSetTextBox = new System.Windows.Forms.TextBox();
            this.workflowRuleTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.workflowVariablesLabel = new System.Windows.Forms.Label();
            this.workflowVariablesTextBox = new System.Windows.Forms.TextBox();
            this.syncOperationDescription1 = new System.Windows.Forms.Label();
            this.syncOperationDescription2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // executionModeLabel
            // 
            this.executionModeLabel.AutoSize = true;
            this.executionModeLabel.Location = new System.Drawing.Point(58, 23);
            this.executionModeLabel.Name = "executionModeLabel";
            this.executionModeLabel.Size = new System.Drawing.Size(86, 13);
            this.executionModeLabel.TabIndex = 0;
            this.executionModeLabel.Text = "Execution mode:";
            // 
            // executionModeValue
            // 
            this.executionModeValue.AutoSize = true;
            this.executionModeValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.executionModeValue.Location = new System.Drawing.Point(193, 23);
            this.executionModeValue.Name = "executionModeValue";
            this.executionModeValue.Size = new System.Drawing.Size(110, 13);
            this.executionModeValue.TabIndex = 1;
            this.executionModeValue.Text = "<execution mode>";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::torneTec.SystemDesk.ContainerManager.ContainerDialogs.Properties.Resources.Info;
            this.pictureBox1.Location = new System.Drawing.Point(12, 23);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(38, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // ctwFileLabel
            // 
            this.ctwFileLabel.AutoSize = true;
            this.ctwFileLabel.Location = new System.Drawing.Point(58, 42);
            this.ctwFileLabel.Name = "ctwFileLabel";
            this.ctwFileLabel.Size = new System.Drawing.Size(116, 13);
            this.ctwFileLabel.TabIndex = 3;
            this.ctwFileLabel.Text = "Workflow definition file:";
            // 
            // ctwFileValue
            // 
            this.ctwFileValue.AutoSize = true;
            this.ctwFileValue.Location = new System.Drawing.Point(193, 42);
            this.ctwFileValue.Name = "ctwFileValue";
            this.ctwFileValue.Size = new System.Drawing.Size(52, 13);
            this.ctwFileValue.TabIndex = 4;
            this.ctwFileValue.Text = "<ctw file>";
            // 
            // syncOperationLabel
            // 
            this.syncOperationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.syncOperationLabel.AutoSize = true;
            this.syncOperationLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.syncOperationLabel.Location = new System.Drawing.Point(58, 526);
            this.syncOperationLabel.Name = "syncOperationLabel";
            this.syncOperationLabel.Size = new System.Drawing.Size(104, 13);
            this.syncOperationLabel.TabIndex = 9;
            this.syncOperationLabel.Text = "Resulting operation: ";
            // 
            // workflowRuleSetLabel
            // 
            this.workflowRuleSetLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.workflowRuleSetLabel.AutoSize = true;
            this.workflowRuleSetLabel.Location = new System.Drawing.Point(58, 399);
            this.workflowRuleSetLabel.Name = "workflowRuleSetLabel";
            this.workflowRuleSetLabel.Size = new System.Drawing.Size(92, 13);
            this.workflowRuleSetLabel.TabIndex = 10;
            this.workflowRuleSetLabel.Text = "Workflow rule set:";
            // 
            // syncOperationValue
            // 
            this.syncOperationValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.syncOperationValue.AutoSize = true;
            this.syncOperationValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.syncOperationValue.Location = new System.Drawing.Point(193, 526);
            this.syncOperationValue.Name = "syncOperationValue";
            this.syncOperationValue.Size = new System.Drawing.Size(104, 13);
            this.syncOperationValue.TabIndex = 11;
            this.syncOperationValue.Text = "<SyncOperation>";
            // 
            // workflowRuleLabel
            // 
            this.workflowRuleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.workflowRuleLabel.AutoSize = true;
            this.workflowRuleLabel.Location = new System.Drawing.Point(58, 455);
            this.workflowRuleLabel.Name = "workflowRuleLabel";
            this.workflowRuleLabel.Size = new System.Drawing.Size(75, 13);
            this.workflowRuleLabel.TabIndex = 12;
            this.workflowRuleLabel.Text = "Workflow rule:";
            // 
            // workflowRuleSetTextBox
            // 
            this.workflowRuleSetTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.workflowRuleSetTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.workflowRuleSetTextBox.Location = new System.Drawing.Point(196, 394);
            this.workflowRuleSetTextBox.Multiline = true;
            this.workflowRuleSetTextBox.Name = "workflowRuleSetTextBox";
            this.workflowRuleSetTextBox.ReadOnly = true;
            this.workflowRuleSetTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.workflowRuleSetTextBox.Size = new System.Drawing.Size(614, 49);
            this.workflowRuleSetTextBox.TabIndex = 15;
            this.workflowRuleSetTextBox.Text = "<WorkflowRuleSet>";
            // 
            // workflowRuleTextBox
            // 
            this.workflowRuleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.workflowRuleTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.workflowRuleTextBox.Location = new System.Drawing.Point(196, 452);
            this.workflowRuleTextBox.Multiline = true;
            this.workflowRuleTextBox.Name = "workflowRuleTextBox";
            this.workflowRuleTextBox.ReadOnly = true;
            this.workflowRuleTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.workflowRuleTextBox.Size = new System.Drawing.Size(614, 53);
            this.workflowRuleTextBox.TabIndex = 16;
            this.workflowRuleTextBox.Text = "<WorkflowRule>";
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(718, 542);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(92, 29);
            this.okButton.TabIndex = 17;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // workflowVariablesLabel
            // 
            this.workflowVariablesLabel.AutoSize = true;
            this.workflowVariablesLabel.Location = new System.Drawing.Point(58, 72);
            this.workflowVariablesLabel.Name = "workflowVariablesLabel";
            this.workflowVariablesLabel.Size = new System.Drawing.Size(100, 13);
            this.workflowVariablesLabel.TabIndex = 18;
            this.workflowVariablesLabel.Text = "Workflow variables:";
            // 
            // workflowVariablesTextBox
            // 
            this.workflowVariablesTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.workflowVariablesTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.workflowVariablesTextBox.Location = new System.Drawing.Point(196, 69);
            this.workflowVariablesTextBox.Multiline = true;
            this.workflowVariablesTextBox.Name = "workflowVariablesTextBox";
            this.workflowVariablesTextBox.ReadOnly = true;
            this.workflowVariablesTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.workflowVariablesTextBox.Size = new System.Drawing.Size(614, 314);
            this.workflowVariablesTextBox.TabIndex = 19;
            this.workflowVariablesTextBox.Text = "<WorkflowVariables>";
            // 
            // syncOperationDescription1
            // 
            this.syncOperationDescription1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.syncOperationDescription1.AutoSize = true;
            this.syncOperationDescription1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.syncOperationDescription1.Location = new System.Drawing.Point(193, 545);
            this.syncOperationDescription1.Name = "syncOperationDescription1";
            this.syncOperationDescription1.Size = new System.Drawing.Size(148, 13);
            this.syncOperationDescription1.TabIndex = 20;
            this.syncOperationDescription1.Text = "<SyncOperationDescription1>";
            // 
            // syncOperationDescription2
            // 
            this.syncOperationDescription2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.syncOperationDescription2.AutoSize = true;
            this.syncOperationDescription2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.syncOperationDescription2.Location = new System.Drawing.Point(193, 562);
            this.syncOperationDescription2.Name = "syncOperationDescription2";
            this.syncOperationDescription2.Size = new System.Drawing.Size(148, 13);
            this.syncOperationDescription2.TabIndex = 21;
            this.syncOperationDescription2.Text = "<SyncOperationDescription2>";
            // 
            // ShowWorkflowRuleDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(833, 584);
            this.Controls.Add(this.syncOperationDescription2);
            this.Controls.Add(this.syncOperationDescription1);
            this.Controls.Add(this.workflowVariablesTextBox);
            this.Controls.Add(this.workflowVariablesLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.workflowRuleTextBox);
            this.Controls.Add(this.workflowRuleSetTextBox);
            this.Controls.Add(this.workflowRuleLabel);
            this.Controls.Add(this.syncOperationValue);
            this.Controls.Add(this.workflowRuleSetLabel);
            this.Controls.Add(this.syncOperationLabel);
            this.Controls.Add(this.ctwFileValue);
            this.Controls.Add(this.ctwFileLabel);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.executionModeValue);
            this.Controls.Add(this.executionModeLabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 450);
            this.Name = "ShowWorkflowRuleDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
            this.Text = "Show Workflow Rule";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label executionModeLabel;
        private System.Windows.Forms.Label executionModeValue;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label ctwFileLabel;
        private System.Windows.Forms.Label ctwFileValue;
        private System.Windows.Forms.Label syncOperationLabel;
        private System.Windows.Forms.Label workflowRuleSetLabel;
        private System.Windows.Forms.Label syncOperationValue;
        private System.Windows.Forms.Label workflowRuleLabel;
        private System.Windows.Forms.TextBox workflowRuleSetTextBox;
        private System.Windows.Forms.TextBox workflowRuleTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Label workflowVariablesLabel;
        private System.Windows.Forms.TextBox workflowVariablesTextBox;
        private System.Windows.Forms.Label syncOperationDescription1;
        private System.Windows.Forms.Label syncOperationDescription2;
    }
}
