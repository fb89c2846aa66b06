/*
 * Small modal form that edits a container set's owner. The text box starts with the current owner,
 * and OK writes the text back into the set and closes with OK. Cancel or Escape closes without
 * touching the set.
 */
using System;
using System.Windows.Forms;
using torneTec.SystemDesk.ContainerManager.ContainerApi.ContainerSet.V1;

namespace torneTec.SystemDesk.ContainerManager.ContainerDialogs.ChangeOwnerDialog
{
    /// <summary>
    /// Lets the user set the owner of a container set.
    /// </summary>
    public class ChangeOwnerForm : Form
    {
        private readonly ContainerSetType containerSet;
        private Label lblOwner;
        private TextBox textBoxOwner;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeOwnerForm"/> class.
        /// </summary>
        /// <param name="containerSet">The container set whose owner is changed on OK.</param>
        public ChangeOwnerForm(ContainerSetType containerSet)
        {
            InitializeComponent();
            this.containerSet = containerSet;
            this.textBoxOwner.Text = containerSet.Owner;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the in-memory set changes here, and nothing in this form writes it to a file.
            this.containerSet.Owner = this.textBoxOwner.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblOwner = new System.Windows.Forms.Label();
            this.textBoxOwner = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblOwner
            // 
            this.lblOwner.AutoSize = true;
            this.lblOwner.Location = new System.Drawing.Point(12, 15);
            this.lblOwner.Name = "lblOwner";
            this.lblOwner.Text = "Owner:";
            // 
            // textBoxOwner
            // 
            this.textBoxOwner.Location = new System.Drawing.Point(70, 12);
            this.textBoxOwner.Name = "textBoxOwner";
            this.textBoxOwner.Size = new System.Drawing.Size(250, 20);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(164, 44);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "&OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(245, 44);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "&Cancel";
            // 
            // ChangeOwnerForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(334, 79);
            this.Controls.Add(this.lblOwner);
            this.Controls.Add(this.textBoxOwner);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangeOwnerForm";
            this.ShowInTaskbar = false;
            this.Text = "Change Owner";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
