/*
 * Shows a custom message box whose buttons, icon and optional help panel are set up per call. Each
 * constructor first builds the controls in InitializeComponent and then calls DesignForm, which
 * needs them. DesignForm stores the text, takes the icon of the process's main form, docks any
 * help control into the bottom panel and loads the icon file. It then collapses the form by the
 * panel height, lets DoType label and tag the buttons, and grows the form to fit the text. Text
 * and icon are painted by hand with a static format and brush that every instance shares. Each
 * button's Tag holds the DialogResult it returns, and the help panel's VisibleChanged handler adds
 * or removes the panel height from the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using System.IO;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Summary description for MsgBoxForm.
	/// </summary>
	public class MsgBoxForm : Form
	{
		#region Fields
		/// <summary>
		/// Y coordinate of the icon inside pnl_Top, set by lbl_Text_SizeChanged; it stays 0 until
		/// the label first changes size.
		/// </summary>
		private int m_ActIconY = 0;
		/// <summary>
		/// Height of the open help panel. DesignForm subtracts it and pnl_Help_VisibleChanged adds
		/// or removes it, so the form height stays consistent only while all three use this one
		/// value.
		/// </summary>
		const int PanelHight = 241;

		private MessageBoxType m_BoxType;

		private Control m_HelpControl;

		/// <summary>
		/// Icon painted beside the text; null means pnl_Top_Paint draws no icon.
		/// </summary>
		private Icon m_ActIcon;

		/// <summary>
		/// Maps each MessageBoxIcon to an icon file name relative to the icon folder. It is static
		/// and filled once by the class constructor.
		/// </summary>
		private static Hashtable m_IconFiles = new Hashtable();

		/// <summary>
		/// The message is kept here rather than in lbl_Text.Text, because lbl_Text_Paint draws it
		/// and MeasureText measures it from this field.
		/// </summary>
		private string m_Text = string.Empty;

		/// <summary>
		/// One format serves both measuring and drawing, so the line count MeasureText gets matches
		/// the lines lbl_Text_Paint draws.
		/// </summary>
		private static StringFormat m_StrFormat;

		/// <summary>
		/// Shared by all instances and never disposed per dialog.
		/// </summary>
		private static SolidBrush m_SolidBrush = new SolidBrush(SystemColors.ControlText);

		
		#endregion

		#region Controls
		/// <summary>
		/// The four buttons are reused by every box type; DoType decides which are visible, their
		/// texts and the result each returns.
		/// </summary>
		private Button btn_Left;
		private Button btn_Left2;
		private Button btn_Middle;
		private Button btn_Right;
		private Splitter spl_Help;
		private Panel pnl_Top;
		private Label lbl_TopLine;
		private Label lbl_Text;
		private Panel pnl_Help;
		#endregion

		#region Class Constructor
		/// <summary>
		/// Shared icon file table and string format, built once for all dialogs.
		/// </summary>
		static MsgBoxForm()
		{ 
			// Hashtable.Add throws on a duplicate key, so each icon type may appear only once in
			// this table.
			m_IconFiles.Add(MessageBoxIcon.Information,"info.ico");
			m_IconFiles.Add(MessageBoxIcon.Error, "critical.ico");
			m_IconFiles.Add(MessageBoxIcon.Warning, "warning.ico");
			m_IconFiles.Add(MessageBoxIcon.None, "");
			m_IconFiles.Add(MessageBoxIcon.Question, "question.ico");
			m_StrFormat = new StringFormat();
			m_StrFormat.Alignment = StringAlignment.Near;
			m_StrFormat.LineAlignment = StringAlignment.Center ;

		}
		#endregion

		#region Constructor

		/// <summary>
		/// Plain dialog with no help control; the help panel stays empty and closed.
		/// </summary>
		public MsgBoxForm(string caption, string text , MessageBoxType boxType, MessageBoxIcon iconType, DefaultButton defButton)
		{
			InitializeComponent();

			DesignForm(caption, text, boxType, iconType, defButton, null, false);
		}

		/// <summary>
		/// The caller supplies the help control and chooses whether the panel starts open.
		/// </summary>
		public MsgBoxForm(string caption, string text , MessageBoxType boxType, MessageBoxIcon iconType, DefaultButton defButton, Control helpControl, bool controlVisible)
		{
			InitializeComponent();

			DesignForm(caption, text, boxType, iconType, defButton, helpControl, controlVisible);
		}

		/// <summary>
		/// Wraps plain help text in a read-only, borderless RichTextBox coloured like the dialog,
		/// with the panel closed at start.
		/// </summary>
		public MsgBoxForm(string caption, string text, string help, MessageBoxType boxType, MessageBoxIcon iconType, DefaultButton defButton) 
		{
			InitializeComponent();

			RichTextBox helpBox = new RichTextBox();
			helpBox.ReadOnly = true;
			helpBox.BorderStyle = BorderStyle.None;
			helpBox.BackColor = SystemColors.Control;
			helpBox.Text = help;
			DesignForm(caption, text, boxType, iconType, defButton, helpBox, false);
		}
		#endregion
	
		/// <summary>
		/// MeasureText runs last, so any growth for long text is added to the height after the help
		/// panel's share has been removed.
		/// </summary>
		protected void DesignForm(string caption, string text, MessageBoxType boxType, MessageBoxIcon iconType, DefaultButton defButton, Control helpCtrl, bool controlVisible)
		{
			Text = caption;
			m_BoxType = boxType;
			m_HelpControl = helpCtrl;
			m_Text = text;

			System.Diagnostics.Process actProcess = System.Diagnostics.Process.GetCurrentProcess();

			IntPtr mainHandle = actProcess.MainWindowHandle;
			// Takes the main window icon only when that window is a Form in this process;
			// otherwise the default icon stays.
			Form frm = Control.FromHandle(mainHandle) as Form;

			if (frm != null)
				Icon = frm.Icon;

			if (helpCtrl != null) 
			{
				// The help control is docked into the bottom panel and shows only while that panel
				// is visible.
				helpCtrl.Parent = pnl_Help;
				helpCtrl.Dock = DockStyle.Fill;

			}


			InitializeBitmap(iconType);

			pnl_Help.Visible = controlVisible;
			// Shrinks the form by the help panel height so the dialog opens without it;
			// pnl_Help_VisibleChanged adds the same amount back whenever the panel is shown.
			// Not below MinimumSize, which Mono does not apply to a height set in code.
			Height = Math.Max(Height - PanelHight, MinimumSize.Height);
			
			// DoType sets texts, results and selects the button of the given default in the
			// box's own layout.
			DoType(boxType, defButton);

			MeasureText();
		}

		/// <summary>
		/// The form height only ever grows here. If the wrapped text needs more height than the
		/// label has, the form grows by the difference. Because lbl_Text is anchored top and
		/// bottom, the label grows by the same amount.
		/// </summary>
		protected void MeasureText()
		{
			//First approach to work out required height of message box and its controls

			//measure actual text
			Graphics gr = Graphics.FromHwnd(lbl_Text.Handle);
			int charsFitted;
			int linesFilled;
			gr.MeasureString(m_Text, 
				this.Font, 
				new SizeF(lbl_Text.DisplayRectangle.Width, lbl_Text.DisplayRectangle.Height),
				m_StrFormat,
				out charsFitted,
				out linesFilled);
			gr.Dispose();

			// One extra line is added to the measured count, so 3 filled lines at a font height of
			// 13 give 4 * 13 = 52 pixels.
			int textHeigh = linesFilled + 1; // Add 1 line for correct results
			int totalTextHeight = textHeigh * this.Font.Height;

			// Example: 20 needed lines at a font height of 13 give 260 pixels; against a label 205
			// high, the form grows by 55. A result of zero or less leaves the size alone.
			int reqiredHeight = totalTextHeight - lbl_Text.Height;
			//when additional control lines than adapt height of message box and its controls
			if (reqiredHeight > 0)
			{
				Height += reqiredHeight;
			}
		}

		/// <summary>
		/// Loads the icon from the application path, the relative icon folder and the file name
		/// from m_IconFiles, in that order.
		/// </summary>
		protected void InitializeBitmap(MessageBoxIcon iconType) 
		{
			// Icon types without a table entry give null, and a missing file leaves m_ActIcon
			// null, so no icon is painted.
			string iconFile = m_IconFiles[iconType] as string;
			if (iconFile != null)
			{
				iconFile = Definitions.ApplicationPath + Definitions.RelIconPath + iconFile;
				if (File.Exists(iconFile)) 
				{
					m_ActIcon = new Icon(iconFile);
				}
			}
		}

		/// <summary>
		/// Each Tag holds the DialogResult that the click handlers return. CancelButton is the
		/// button that Escape clicks. A box type with no case keeps the designer texts and sets no
		/// Tag.
		/// </summary>
		protected void DoType(MessageBoxType boxType, DefaultButton defButton)
		{
			ResourceManager resMgr = ResourceManagerCommon.Singleton;
			switch (boxType)
			{
				case MessageBoxType.OK:
					btn_Left.Text = resMgr.GetText("##/Resources/MessageBox/ButtonOK");
					this.CancelButton = btn_Left;
					btn_Left.Tag = DialogResult.OK;
					btn_Left.Visible = true;
					btn_Left2.Visible = false;
					btn_Middle.Visible = false;
					btn_Right.Visible = false;
					btn_Left.Select();
					break;

				case MessageBoxType.OKCancel:
					btn_Left.Text = resMgr.GetText("##/Resources/MessageBox/ButtonOK");
					btn_Right.Text = resMgr.GetText("##/Resources/MessageBox/ButtonCancel");
					this.CancelButton = btn_Right;
					btn_Left.Tag = DialogResult.OK;
					btn_Right.Tag = DialogResult.Cancel;
					btn_Left.Visible = true;
					btn_Left2.Visible = false;
					btn_Middle.Visible = false;
					btn_Right.Visible = true;
					if (defButton == DefaultButton.OK)
						btn_Left.Select();
					else
						btn_Right.Select();
					break;

				case MessageBoxType.RetryCancel:
					btn_Left.Text = resMgr.GetText("##/Resources/MessageBox/ButtonRetry");
					btn_Right.Text = resMgr.GetText("##/Resources/MessageBox/ButtonCancel");
					this.CancelButton = btn_Right;
					btn_Left.Tag = DialogResult.Retry;
					btn_Right.Tag = DialogResult.Cancel;
					btn_Left.Visible = true;
					btn_Left2.Visible = false;
					btn_Middle.Visible = false;
					btn_Right.Visible = true;
					if (defButton == DefaultButton.Retry)
						btn_Left.Select();
					else
						btn_Right.Select();
					break;

				// No CancelButton is set for this set, so Escape clicks no button.
				case MessageBoxType.YesNo:
					btn_Left.Text = resMgr.GetText("##/Resources/MessageBox/ButtonYes");
					btn_Right.Text = resMgr.GetText("##/Resources/MessageBox/ButtonNo");
					btn_Left.Tag = DialogResult.Yes;
					btn_Right.Tag = DialogResult.No;
					btn_Left.Visible = true;
					btn_Left2.Visible = false;
					btn_Middle.Visible = false;
					btn_Right.Visible = true;
					if (defButton == DefaultButton.Yes)
						btn_Left.Select();
					else
						btn_Right.Select();
					break;

				case MessageBoxType.YesDetails:
					btn_Left.Text = resMgr.GetText("##/Resources/MessageBox/ButtonOK");
					this.CancelButton = btn_Left;
					btn_Right.Text = resMgr.GetText("##/Resources/MessageBox/ButtonDetails");
					btn_Left.Tag = DialogResult.OK;
					// Details closes nothing; btn_Right_Click toggles the help panel for this None
					// tag.
					btn_Right.Tag = DialogResult.None;
					btn_Left.Visible = true;
					btn_Left2.Visible = false;
					btn_Middle.Visible = false;
					btn_Right.Visible = true;
					if (defButton == DefaultButton.Yes)
						btn_Left.Select();
					else
						btn_Right.Select();
					break;

				case MessageBoxType.YesNoCancel:
					btn_Left.Text = resMgr.GetText("##/Resources/MessageBox/ButtonYes");
					btn_Middle.Text = resMgr.GetText("##/Resources/MessageBox/ButtonNo");
					btn_Right.Text = resMgr.GetText("##/Resources/MessageBox/ButtonCancel");
					this.CancelButton = btn_Right;
					btn_Left.Tag = DialogResult.Yes;
					btn_Middle.Tag = DialogResult.No;
					btn_Right.Tag = DialogResult.Cancel;
					btn_Left.Visible = true;
					btn_Left2.Visible = false;
					btn_Middle.Visible = true;
					btn_Right.Visible = true;
					if (defButton == DefaultButton.Yes)
						btn_Left.Select();
					else if (defButton == DefaultButton.Cancel)
						btn_Right.Select();
					else
						btn_Middle.Select();
					break;
				case MessageBoxType.OKCancelHelp:
					btn_Left.Text = resMgr.GetText("##/Resources/MessageBox/ButtonOK");
					btn_Middle.Text = resMgr.GetText("##/Resources/MessageBox/ButtonCancel");
					// In this set Cancel is the middle button, so Escape maps to it rather than to
					// the right one.
					this.CancelButton = btn_Middle;
					btn_Right.Text = resMgr.GetText("##/Resources/MessageBox/ButtonHelp");
					btn_Left.Tag = DialogResult.OK;
					btn_Middle.Tag = DialogResult.Cancel;
					btn_Right.Tag = DialogResult.None;
					btn_Left.Visible = true;
					btn_Left2.Visible = false;
					btn_Middle.Visible = true;
					btn_Right.Visible = true;
					if (defButton == DefaultButton.OK)
						btn_Left.Select();
					else if (defButton == DefaultButton.Cancel)
						btn_Middle.Select();
					else
						btn_Right.Select();
					break;

				case MessageBoxType.AbortRetryIgnore:
					btn_Left.Text = resMgr.GetText("##/Resources/MessageBox/ButtonRetry");
					btn_Middle.Text = resMgr.GetText("##/Resources/MessageBox/ButtonIgnore");
					btn_Right.Text = resMgr.GetText("##/Resources/MessageBox/ButtonCancel");
					this.CancelButton = btn_Right;
					btn_Left.Tag = DialogResult.Retry;
					btn_Middle.Tag = DialogResult.Ignore;
					btn_Right.Tag = DialogResult.Abort;
					btn_Left.Visible = true;
					btn_Left2.Visible = false;
					btn_Middle.Visible = true;
					btn_Right.Visible = true;
					if (defButton == DefaultButton.Retry)
						btn_Left.Select();
					else if (defButton == DefaultButton.Ignore)
						btn_Middle.Select();
					else
						btn_Right.Select();
					break;

				case MessageBoxType.YesYesAllNoNoAll:
					btn_Left.Text = resMgr.GetText("##/Resources/MessageBox/ButtonYes");
					btn_Left2.Text = resMgr.GetText("##/Resources/MessageBox/ButtonYesAll");
					btn_Middle.Text = resMgr.GetText("##/Resources/MessageBox/ButtonNo");
					btn_Right.Text = resMgr.GetText("##/Resources/MessageBox/ButtonNoAll");
					btn_Left.Tag = DialogResult.Yes;
					// Yes to all reports OK and No to all reports Ignore, so callers must map
					// those results back.
					btn_Left2.Tag = DialogResult.OK;
					btn_Middle.Tag = DialogResult.No;
					btn_Right.Tag = DialogResult.Ignore;
					btn_Left.Visible = true;
					btn_Left2.Visible = true;
					btn_Middle.Visible = true;
					btn_Right.Visible = true;
					if (defButton == DefaultButton.Yes)
						btn_Left.Select();
					else if (defButton == DefaultButton.OK)
						btn_Middle.Select();
					else if (defButton == DefaultButton.No)
						btn_Middle.Select();
					else
						btn_Right.Select();
					break;
				default:
					break;
			}
		}

		
		/// <summary>
		/// pnl_Top fills the form, while the splitter and pnl_Help dock to the bottom. pnl_Help
		/// starts with a height of 0 and gets its real height only from pnl_Help_VisibleChanged.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnl_Help = new System.Windows.Forms.Panel();
			this.spl_Help = new System.Windows.Forms.Splitter();
			this.pnl_Top = new System.Windows.Forms.Panel();
			this.lbl_Text = new System.Windows.Forms.Label();
			this.lbl_TopLine = new System.Windows.Forms.Label();
			this.btn_Right = new System.Windows.Forms.Button();
			this.btn_Middle = new System.Windows.Forms.Button();
			this.btn_Left = new System.Windows.Forms.Button();
			this.btn_Left2 = new System.Windows.Forms.Button();
			this.pnl_Top.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnl_Help
			// 
			this.pnl_Help.BackColor = System.Drawing.Color.IndianRed;
			this.pnl_Help.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnl_Help.Location = new System.Drawing.Point(0, 266);
			this.pnl_Help.Name = "pnl_Help";
			this.pnl_Help.Size = new System.Drawing.Size(492, 0);
			this.pnl_Help.TabIndex = 0;
			this.pnl_Help.VisibleChanged += new System.EventHandler(this.pnl_Help_VisibleChanged);
			// 
			// spl_Help
			// 
			this.spl_Help.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.spl_Help.Location = new System.Drawing.Point(0, 263);
			this.spl_Help.Name = "spl_Help";
			this.spl_Help.Size = new System.Drawing.Size(492, 3);
			this.spl_Help.TabIndex = 1;
			this.spl_Help.TabStop = false;
			// 
			// pnl_Top
			// 
			this.pnl_Top.Controls.Add(this.lbl_Text);
			this.pnl_Top.Controls.Add(this.lbl_TopLine);
			this.pnl_Top.Controls.Add(this.btn_Right);
			this.pnl_Top.Controls.Add(this.btn_Middle);
			this.pnl_Top.Controls.Add(this.btn_Left2);
			this.pnl_Top.Controls.Add(this.btn_Left);
			this.pnl_Top.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnl_Top.Location = new System.Drawing.Point(0, 0);
			this.pnl_Top.Name = "pnl_Top";
			this.pnl_Top.Size = new System.Drawing.Size(492, 263);
			this.pnl_Top.TabIndex = 2;
			this.pnl_Top.Paint += new System.Windows.Forms.PaintEventHandler(this.pnl_Top_Paint);
			// 
			// lbl_Text
			// 
			this.lbl_Text.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lbl_Text.BackColor = System.Drawing.SystemColors.Control;
			this.lbl_Text.Location = new System.Drawing.Point(70, 10);
			this.lbl_Text.Name = "lbl_Text";
			this.lbl_Text.Size = new System.Drawing.Size(412, 205);
			this.lbl_Text.TabIndex = 6;
			this.lbl_Text.SizeChanged += new System.EventHandler(this.lbl_Text_SizeChanged);
			this.lbl_Text.Paint += new System.Windows.Forms.PaintEventHandler(this.lbl_Text_Paint);
			// 
			// lbl_TopLine
			// 
			this.lbl_TopLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lbl_TopLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbl_TopLine.Location = new System.Drawing.Point(0, 224);
			this.lbl_TopLine.Name = "lbl_TopLine";
			this.lbl_TopLine.Size = new System.Drawing.Size(492, 2);
			this.lbl_TopLine.TabIndex = 7;
			// 
			// btn_Right
			// 
			this.btn_Right.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btn_Right.Location = new System.Drawing.Point(407, 234);
			this.btn_Right.Name = "btn_Right";
			this.btn_Right.Size = new System.Drawing.Size(75, 25);
			this.btn_Right.TabIndex = 5;
			this.btn_Right.Text = "Right";
			this.btn_Right.Click += new System.EventHandler(this.btn_Right_Click);
			// 
			// btn_Middle
			// 
			this.btn_Middle.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btn_Middle.Location = new System.Drawing.Point(320, 234);
			this.btn_Middle.Name = "btn_Middle";
			this.btn_Middle.Size = new System.Drawing.Size(75, 25);
			this.btn_Middle.TabIndex = 4;
			this.btn_Middle.Text = "Middle";
			this.btn_Middle.Click += new System.EventHandler(this.btn_Middle_Click);
			// 
			// btn_Left
			// 
			this.btn_Left.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btn_Left.Location = new System.Drawing.Point(10, 234);
			this.btn_Left.Name = "btn_Left";
			this.btn_Left.Size = new System.Drawing.Size(75, 25);
			this.btn_Left.TabIndex = 2;
			this.btn_Left.Text = "Left";
			this.btn_Left.Click += new System.EventHandler(this.btn_Left_Click);
			// 
			// btn_Left2
			// 
			this.btn_Left2.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btn_Left2.Location = new System.Drawing.Point(95, 234);
			this.btn_Left2.Name = "btn_Left2";
			this.btn_Left2.Size = new System.Drawing.Size(75, 25);
			this.btn_Left2.TabIndex = 3;
			this.btn_Left2.Text = "Left2";
			this.btn_Left2.Click += new System.EventHandler(this.btn_Left2_Click);
			// 
			// MsgBoxForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(492, 266);
			this.Controls.Add(this.pnl_Top);
			this.Controls.Add(this.spl_Help);
			this.Controls.Add(this.pnl_Help);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 150);
			this.Name = "MsgBoxForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.MsgBoxForm_Load);
			this.pnl_Top.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		#region Button Events
		/// <summary>
		/// Closes with the result stored in the button's Tag by DoType. A button that DoType has
		/// not tagged cannot be unboxed here.
		/// </summary>
		private void btn_Left_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = (DialogResult) ((Button) sender).Tag;
			this.Close();
		}

		private void btn_Left2_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = (DialogResult) ((Button) sender).Tag;
			this.Close();
		}

		private void btn_Middle_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = (DialogResult) ((Button) sender).Tag;
			this.Close();
		}

		/// <summary>
		/// Right-hand buttons with a real result close the dialog like the others.
		/// </summary>
		private void btn_Right_Click(object sender, System.EventArgs e)
		{
			// A Tag of None marks the Details or Help button, which toggles the help panel instead
			// of closing the dialog.
			DialogResult res =  (DialogResult)((Button)sender).Tag;
			if (res != DialogResult.None)
			{
				this.DialogResult = res;
				this.Close();
			}
			else if (pnl_Help.Visible)
				pnl_Help.Visible = false;
			else
				pnl_Help.Visible = true;
		}
		#endregion

		/// <summary>
		/// Opening the panel and closing it change the height and the minimum size by the same
		/// PanelHight, so the two cases undo each other.
		/// </summary>
		private void pnl_Help_VisibleChanged(object sender, System.EventArgs e)
		{
			if (pnl_Help.Visible)
			{
				pnl_Help.Height = PanelHight;
				Height += PanelHight;
				// Raises the minimum height too, so the user cannot drag the form small enough to
				// hide the opened panel.
				MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height + PanelHight);
			}
			else
			{
				// Guards keep the minimum size and the height from dropping to zero or below when
				// the panel closes.
				if (MinimumSize.Height > PanelHight)
					MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height - PanelHight);
				if (this.Height > PanelHight)
					this.Height -= PanelHight;
				pnl_Help.Height = 0;
			}
		}

		/// <summary>
		/// Draws the icon at a fixed x of 20, at its own size, at the y that lbl_Text_SizeChanged
		/// last computed.
		/// </summary>
		private void pnl_Top_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (m_ActIcon != null)
			{	
				Graphics gr = e.Graphics;
				gr.DrawIcon(m_ActIcon, 20, m_ActIconY);
			}
		}


		private void lbl_Text_SizeChanged(object sender, System.EventArgs e)
		{
			// Centres the icon vertically beside the text; with Top 10 and Height 205 the icon is
			// drawn at 102 + 10 - 16 = 96.
			m_ActIconY = lbl_Text.Height/ 2 + lbl_Text.Top - 16;
		}

		/// <summary>
		/// The text is drawn into the label's display rectangle with the shared format, wrapping at
		/// the label's width.
		/// </summary>
		private void lbl_Text_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (m_Text != null)
			{
				// Remeasures before each draw so a resized label still fits the whole message.
				MeasureText();
				e.Graphics.DrawString(m_Text, 
					this.Font,
					m_SolidBrush,
					lbl_Text.DisplayRectangle,
					m_StrFormat);
			}
		}

		/// <summary>
		/// Activate brings the dialog to the front and gives it focus when it first loads.
		/// </summary>
		private void MsgBoxForm_Load(object sender, System.EventArgs e)
		{
			this.Activate();
		}

	}
}
