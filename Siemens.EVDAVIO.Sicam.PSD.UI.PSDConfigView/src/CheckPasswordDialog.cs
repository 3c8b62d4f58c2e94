/*
 * A modal password prompt whose check runs when the form closes rather than when OK is clicked. OK
 * sets DialogResult to OK, and the Closing handler passes the typed text to OsDat.checkPassword. A
 * result of 1 lets the form close. Any other result, or an empty entry, cancels the close, clears
 * the box and refocuses it so the user can try again. Texts, icon and help key come from
 * ResourceManager in UserInit, which overwrites the designer defaults.
 */
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView {
    
    
    /// <summary>
    /// Summary description for CheckPasswordDialog.
    /// </summary>
    public class CheckPasswordDialog : System.Windows.Forms.Form {
        /// <summary>
        /// Dialog to check the password, if the PostDisturbanceRecorderStation is not scanned and passwordprotected
        /// </summary>
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_Help;
        private System.Windows.Forms.Label lbl_VerticalDiff;
        private System.Windows.Forms.Label lbl_Password;
        private System.Windows.Forms.TextBox textBox_Password;
        private System.Windows.Forms.Label lbl_Info;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        
        /// <summary>
        /// InitializeComponent must run first, since UserInit writes to the controls it creates.
        /// </summary>
        public CheckPasswordDialog() {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
            this.UserInit();
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this.components != null) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_Help = new System.Windows.Forms.Button();
            this.lbl_VerticalDiff = new System.Windows.Forms.Label();
            this.lbl_Password = new System.Windows.Forms.Label();
            this.textBox_Password = new System.Windows.Forms.TextBox();
            this.lbl_Info = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btn_OK
            // 
            this.btn_OK.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btn_OK.Location = new System.Drawing.Point(10, 85);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 25);
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Text = "OK";
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btn_Cancel.Location = new System.Drawing.Point(205, 85);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 25);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "Cancel";
            // 
            // btn_Help
            // 
            this.btn_Help.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btn_Help.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btn_Help.Location = new System.Drawing.Point(205, 85);
            this.btn_Help.Name = "btn_Help";
            this.btn_Help.Size = new System.Drawing.Size(75, 25);
            this.btn_Help.TabIndex = 4;
            this.btn_Help.Text = "Help";
            this.btn_Help.Visible = false;
            this.btn_Help.Click += new System.EventHandler(this.btn_Help_Click);
            // 
            // lbl_VerticalDiff
            // 
            this.lbl_VerticalDiff.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lbl_VerticalDiff.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_VerticalDiff.Location = new System.Drawing.Point(-15, 70);
            this.lbl_VerticalDiff.Name = "lbl_VerticalDiff";
            this.lbl_VerticalDiff.Size = new System.Drawing.Size(330, 2);
            this.lbl_VerticalDiff.TabIndex = 3;
            // 
            // lbl_Password
            // 
            this.lbl_Password.Location = new System.Drawing.Point(10, 35);
            this.lbl_Password.Name = "lbl_Password";
            this.lbl_Password.Size = new System.Drawing.Size(140, 22);
            this.lbl_Password.TabIndex = 4;
            this.lbl_Password.Text = "Password:";
            this.lbl_Password.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBox_Password
            // 
            this.textBox_Password.Location = new System.Drawing.Point(150, 35);
            this.textBox_Password.MaxLength = 16;
            this.textBox_Password.Name = "textBox_Password";
            this.textBox_Password.PasswordChar = '*';
            this.textBox_Password.Size = new System.Drawing.Size(130, 21);
            this.textBox_Password.TabIndex = 1;
            this.textBox_Password.Text = "";
            // 
            // lbl_Info
            // 
            this.lbl_Info.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lbl_Info.Location = new System.Drawing.Point(10, 5);
            this.lbl_Info.Name = "lbl_Info";
            this.lbl_Info.Size = new System.Drawing.Size(270, 23);
            this.lbl_Info.TabIndex = 5;
            this.lbl_Info.Text = "Authorization request";
            this.lbl_Info.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CheckPasswordDialog
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(289, 118);
            this.Controls.Add(this.lbl_Info);
            this.Controls.Add(this.lbl_VerticalDiff);
            this.Controls.Add(this.btn_Help);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.textBox_Password);
            this.Controls.Add(this.lbl_Password);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckPasswordDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OSCOP P, Power System Description";
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.CheckPasswordDialog_Closing);
            this.ResumeLayout(false);

        }
        #endregion
        
        private void UserInit() {
            ////////////////////////////////////////////////////////////////
            // 1. Resource texts
            this.lbl_Info.Text = ResourceManager.Singleton.GetText("##/Resources/CheckPasswordDialog/Caption");
            this.Icon = Common.ResourceManager.GetIcon("PSDConfig_Application.ico");
            this.btn_OK.Text = ResourceManager.Singleton.GetText("##/Resources/Common/Buttons/OK");
            // The Help button is hidden by the designer but still gets its text. Its Tag gets the
            // help key that btn_Help_Click passes on.
            this.btn_Help.Text = ResourceManager.Singleton.GetText("##/Resources/Common/Buttons/Help");
            this.btn_Cancel.Text = ResourceManager.Singleton.GetText("##/Resources/Common/Buttons/Cancel");
            this.lbl_Password.Text = ResourceManager.Singleton.GetText("##/Resources/CheckPasswordDialog/Password");
            
            // 2. HelpKey
            this.btn_Help.Tag = ResourceManager.Singleton.GetHelpKey("##/Resources/CheckPasswordDialog/Caption");
        }
        
        /// <summary>
        /// btn_OK is also the AcceptButton, so pressing Enter reaches this handler too.
        /// </summary>
        private void btn_OK_Click(object sender, System.EventArgs e) {
            // The modal dialog closes by its DialogResult, which the Closing handler checks. A
            // Close() as well made Mono close it as cancelled after a refused password.
            this.DialogResult = DialogResult.OK;
        }
        
        /// <summary>
        /// The help key is read from the sender's Tag, which UserInit filled.
        /// </summary>
        private void btn_Help_Click(object sender, System.EventArgs e) {
            Common.HelpManager.ShowHelp(this, (sender as System.Windows.Forms.Control).Tag as string);
        }
        
        /// <summary>
        /// Only a close with DialogResult OK is checked. Cancel, Escape (the CancelButton) or any
        /// other result closes without a password check.
        /// </summary>
        private void CheckPasswordDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // no close, if OK
            if (this.DialogResult == DialogResult.OK) {
                // check the password and cancel closing, if incorrect
                // empty password
                if (!this.IsNullOrEmpty(this.textBox_Password.Text)) {
                    // A return of 1 means success. The code treats 0 and every other value as
                    // separate failure cases.
                    short sResult = Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase.OsDat.checkPassword(this.textBox_Password.Text);
                    if (sResult == 1) {
                        return; // nothing to do; everything is OK
                    }
                    string strErrorMessage;
                    // A result of 0 selects the WrongPassword text; any other non-1 value, such as
                    // -1 or 2, selects WrongAccessLevel.
                    if (sResult == 0) {
                        
                        strErrorMessage = ResourceManager.Singleton.GetText("##/Resources/CheckPasswordDialog/WrongPassword");
                    }
                    else {
                        strErrorMessage = ResourceManager.Singleton.GetText("##/Resources/CheckPasswordDialog/WrongAccessLevel");
                    }
                    // error message (wrong password)
                    Common.MsgBoxForm erroMessageBox = new Common.MsgBoxForm(
                        ResourceManager.Singleton.GetText("##/Resources/CheckPasswordDialog/CaptionErrorMessage"),
                        strErrorMessage,
                        Common.MessageBoxType.OK,
                        System.Windows.Forms.MessageBoxIcon.Error,
                        Common.DefaultButton.OK);
                    erroMessageBox.Icon = Common.ResourceManager.GetIcon("PSDConfig_Application.ico");
                    // The error box is shown modally, so the prompt stays open and blocked until
                    // the user dismisses it.
                    erroMessageBox.ShowDialog();
                    this.textBox_Password.Text = string.Empty;
                    // Cancelling the Closing event keeps the prompt on screen after a refused
                    // password.
                    e.Cancel = true;
                }
                // nothing entered
                else {
                    // An empty entry is refused silently, with no message box, and the form stays
                    // open.
                    this.textBox_Password.Text = string.Empty;
                    e.Cancel = true;
                }
                // Focus and selection are reached only on the two refusal paths, because success
                // returned earlier.
                this.textBox_Password.Focus();
                this.textBox_Password.SelectAll();
            }
        }
        
        /// <summary>
        /// Returns true for null or a zero-length string, so the empty-entry branch catches both.
        /// </summary>
        private bool IsNullOrEmpty(string p_strText) {
            return (p_strText == null || p_strText.Length == 0);
        }
        
        protected override void OnLoad(System.EventArgs e) {
            base.OnLoad(e);
            // Runs after base.OnLoad so Load handlers finish first. The form's Handle is passed to
            // bring the prompt to the front.
            PSDConfig.SetForegroundWindow(this.Handle);
        }
    }
}
