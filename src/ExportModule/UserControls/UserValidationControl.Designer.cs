namespace ExportModule.UserControls
{
    partial class UserValidationControl
    {
        private System.ComponentModel.IContainer components = null;
        private SysFramework.Tools.SysPanel.SysPanel sysPanel1;
        private SysFramework.Tools.SysGroupBox.SysGroupBox sysGrpUserValidate;
        internal SysFramework.Tools.SysButton.SysButton sysBtnValidate;
        internal SysFramework.Tools.SysTextBox.SysTextBox sysTextBoxSamActName;
        private SysFramework.Tools.SysLabel.SysLabel sysLblError;
        internal SysFramework.Tools.SysTextBox.SysTextBox sysTxtPass;
        private SysFramework.Tools.SysLabel.SysLabel sysLblPass;
        private SysFramework.Tools.SysLabel.SysLabel sysLblUserName;
        private SysFramework.Tools.SysPictureBox.SysPictureBox sysValidationPicBx;
        private SysFramework.Tools.SysLabel.SysLabel sysLblInfo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.sysPanel1 = new SysFramework.Tools.SysPanel.SysPanel();
            this.sysGrpUserValidate = new SysFramework.Tools.SysGroupBox.SysGroupBox();
            this.sysLblInfo = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysValidationPicBx = new SysFramework.Tools.SysPictureBox.SysPictureBox();
            this.sysLblUserName = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysLblError = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysBtnValidate = new SysFramework.Tools.SysButton.SysButton();
            this.sysTextBoxSamActName = new SysFramework.Tools.SysTextBox.SysTextBox();
            this.sysTxtPass = new SysFramework.Tools.SysTextBox.SysTextBox();
            this.sysLblPass = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysGrpUserValidate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sysValidationPicBx)).BeginInit();
            this.SuspendLayout();
            // 
            // sysPanel1
            // 
            this.sysPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPanel1.DoubleBuffer = false;
            this.sysPanel1.IsCurledEdge = false;
            this.sysPanel1.Location = new System.Drawing.Point(0, 0);
            this.sysPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.sysPanel1.Movable = false;
            this.sysPanel1.Name = "sysPanel1";
            this.sysPanel1.PanelBorderColor = default(SysFramework.Tools.SysPanel.SysPanel.MyEnum);
            this.sysPanel1.Size = new System.Drawing.Size(457, 141);
            this.sysPanel1.TabIndex = 0;
            // 
            // sysGrpUserValidate
            // 
            this.sysGrpUserValidate.Controls.Add(this.sysLblInfo);
            this.sysGrpUserValidate.Controls.Add(this.sysValidationPicBx);
            this.sysGrpUserValidate.Controls.Add(this.sysLblUserName);
            this.sysGrpUserValidate.Controls.Add(this.sysLblError);
            this.sysGrpUserValidate.Controls.Add(this.sysBtnValidate);
            this.sysGrpUserValidate.Controls.Add(this.sysTextBoxSamActName);
            this.sysGrpUserValidate.Controls.Add(this.sysTxtPass);
            this.sysGrpUserValidate.Controls.Add(this.sysLblPass);
            this.sysGrpUserValidate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysGrpUserValidate.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysGrpUserValidate.ForeColor = System.Drawing.Color.MidnightBlue;
            this.sysGrpUserValidate.GroupBoxBorderColor = System.Drawing.Color.Empty;
            this.sysGrpUserValidate.Location = new System.Drawing.Point(0, 0);
            this.sysGrpUserValidate.Margin = new System.Windows.Forms.Padding(0);
            this.sysGrpUserValidate.Name = "sysGrpUserValidate";
            this.sysGrpUserValidate.Size = new System.Drawing.Size(457, 141);
            this.sysGrpUserValidate.TabIndex = 1;
            this.sysGrpUserValidate.TabStop = false;
            this.sysGrpUserValidate.Text = "User Validation";
            // 
            // sysLblInfo
            // 
            this.sysLblInfo.AutoSize = true;
            this.sysLblInfo.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLblInfo.ForeColor = System.Drawing.Color.MidnightBlue;
            this.sysLblInfo.Location = new System.Drawing.Point(19, 119);
            this.sysLblInfo.Movable = false;
            this.sysLblInfo.Name = "sysLblInfo";
            this.sysLblInfo.Size = new System.Drawing.Size(249, 13);
            this.sysLblInfo.TabIndex = 7;
            this.sysLblInfo.Text = "If fails, Primary SMTP will be used for validation";
            // 
            // sysValidationPicBx
            // 
            this.sysValidationPicBx.Location = new System.Drawing.Point(282, 35);
            this.sysValidationPicBx.Name = "sysValidationPicBx";
            this.sysValidationPicBx.Size = new System.Drawing.Size(25, 21);
            this.sysValidationPicBx.TabIndex = 6;
            this.sysValidationPicBx.TabStop = false;
            // 
            // sysLblUserName
            // 
            this.sysLblUserName.AutoSize = true;
            this.sysLblUserName.Location = new System.Drawing.Point(8, 37);
            this.sysLblUserName.Movable = false;
            this.sysLblUserName.Name = "sysLblUserName";
            this.sysLblUserName.Size = new System.Drawing.Size(70, 13);
            this.sysLblUserName.TabIndex = 3;
            this.sysLblUserName.Text = "User Name :";
            // 
            // sysLblError
            // 
            this.sysLblError.AutoSize = true;
            this.sysLblError.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLblError.ForeColor = System.Drawing.Color.Red;
            this.sysLblError.Location = new System.Drawing.Point(19, 119);
            this.sysLblError.Movable = false;
            this.sysLblError.Name = "sysLblError";
            this.sysLblError.Size = new System.Drawing.Size(55, 13);
            this.sysLblError.TabIndex = 2;
            this.sysLblError.Text = "sysLabel1";
            this.sysLblError.Visible = false;
            // 
            // sysBtnValidate
            // 
            this.sysBtnValidate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sysBtnValidate.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysBtnValidate.ForeColor = System.Drawing.Color.MidnightBlue;
            this.sysBtnValidate.Location = new System.Drawing.Point(311, 34);
            this.sysBtnValidate.Name = "sysBtnValidate";
            this.sysBtnValidate.Size = new System.Drawing.Size(114, 22);
            this.sysBtnValidate.TabIndex = 1;
            this.sysBtnValidate.Text = "Login";
            this.sysBtnValidate.UseVisualStyleBackColor = true;
            this.sysBtnValidate.Click += new System.EventHandler(this.sysBtnValidate_Click);
            // 
            // sysTextBoxSamActName
            // 
            this.sysTextBoxSamActName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.sysTextBoxSamActName.CueText = "User@Domain.com(User Principal Name)";
            this.sysTextBoxSamActName.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysTextBoxSamActName.Location = new System.Drawing.Point(84, 34);
            this.sysTextBoxSamActName.Name = "sysTextBoxSamActName";
            this.sysTextBoxSamActName.Size = new System.Drawing.Size(193, 22);
            this.sysTextBoxSamActName.TabIndex = 0;
            this.sysTextBoxSamActName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sysTextBoxSamActName_KeyDown);
            this.sysTextBoxSamActName.Validated += new System.EventHandler(this.sysTextBoxSamActName_Validated);
            // 
            // sysTxtPass
            // 
            this.sysTxtPass.CueText = null;
            this.sysTxtPass.Location = new System.Drawing.Point(84, 68);
            this.sysTxtPass.Name = "sysTxtPass";
            this.sysTxtPass.Size = new System.Drawing.Size(218, 20);
            this.sysTxtPass.TabIndex = 5;
            this.sysTxtPass.UseSystemPasswordChar = true;
            this.sysTxtPass.KeyDown += new System.Windows.Forms.KeyEventHandler(this.sysTxtPass_KeyDown);
            // 
            // sysLblPass
            // 
            this.sysLblPass.AutoSize = true;
            this.sysLblPass.Location = new System.Drawing.Point(16, 71);
            this.sysLblPass.Movable = false;
            this.sysLblPass.Name = "sysLblPass";
            this.sysLblPass.Size = new System.Drawing.Size(63, 13);
            this.sysLblPass.TabIndex = 4;
            this.sysLblPass.Text = "Password :";
            // 
            // UserValidationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sysGrpUserValidate);
            this.Controls.Add(this.sysPanel1);
            this.Name = "UserValidationControl";
            this.Size = new System.Drawing.Size(457, 141);
            this.sysGrpUserValidate.ResumeLayout(false);
            this.sysGrpUserValidate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sysValidationPicBx)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
