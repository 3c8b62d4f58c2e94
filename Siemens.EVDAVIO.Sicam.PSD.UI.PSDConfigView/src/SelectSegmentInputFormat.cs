/*
 * Dialog for choosing which tab page of a PSDGroupLine object is active: the user picks one of
 * four ground impedance adaption formats and one of two positive sequence formats, and the pair
 * names the page. On Load the form searches the loaded database tree for the first PSDGroupLine,
 * reads that object's tab page table from its session data, and preselects the radio buttons from
 * the row marked active. The CheckedChanged handlers keep the current choice in string fields
 * taken from each radio button's Tag. The OK handler compares these with the values read at load;
 * on a change it activates and shows the one matching row, hides every other row and flags the
 * object's session data as changed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Data;

using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
	/// <summary>
	/// Summary description for SelectSegmentInputFormat for Config "..."-Button.
	/// </summary>
	/// -----------------------------------------------------------------------
	public class SelectSegmentInputFormat : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_Label_HorzLine;
		private System.Windows.Forms.Button m_btn_Cancel;
		private System.Windows.Forms.Button m_btn_OK;
		private System.Windows.Forms.Button m_btn_Help;
		private System.Windows.Forms.RadioButton m_radio_R0X0;
		private System.Windows.Forms.RadioButton m_radio_RE_RL;
		private System.Windows.Forms.RadioButton m_radio_KL;
		private System.Windows.Forms.RadioButton m_radio_Z0_Z1;
		/// <summary>
		/// Tab page rows of the line found on Load; its typeName, active and visible columns are
		/// read and written as strings. Null when no line exists.
		/// </summary>
		private System.Data.DataTable m_dtTabPages;
		private System.Windows.Forms.RadioButton m_radio_R1X1;
		private System.Windows.Forms.RadioButton m_radio_X1Phi;
		private System.Windows.Forms.GroupBox m_groupBox_PosSequence;
		private System.Windows.Forms.GroupBox m_groupBox_GroundImpAdaption;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Each group has a current and an old value: current changes with the radio selection, old
		/// is set only on Load. Both stay empty when no active row is found, so any selection then
		/// counts as a change on OK.
		/// </summary>
		private string m_strPosSequenceInputFormat = "";
		private string m_strOldPosSequenceInputFormat = "";
		private string m_strGroundImpAdapInputFormat = "";
		private string m_strOldGroundImpAdapInputFormat = "";

		/// <summary>
		/// Source of the loaded database searched on Load.
		/// </summary>
		private Manager m_LayerManager = null;
		/// <summary>
		/// The line whose session table is edited; OK sets its changed flag.
		/// </summary>
		private IObjectBase m_presentationObject = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="SelectSegmentInputFormat"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="p_LayerManager">The p_ layer manager.</param>
		/// -----------------------------------------------------------------------
		public SelectSegmentInputFormat(System.Windows.Forms.Form parent,Manager p_LayerManager)
		{
			// The parent must not be null, because its icon is read right after the controls are
			// built.
			InitializeComponent();

			// Sets the form Icon same as the main forms icon.
			this.Icon = parent.Icon;
			// Stored for Load, which reads the database from it; nothing is read from the manager
			// before the form loads.
			m_LayerManager = p_LayerManager;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// -----------------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			// Only managed components are released when called from Dispose(); on finalization
			// just the base cleanup runs.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.m_btn_Cancel = new System.Windows.Forms.Button();
            this.m_btn_OK = new System.Windows.Forms.Button();
            this.m_btn_Help = new System.Windows.Forms.Button();
            this.m_Label_HorzLine = new System.Windows.Forms.Label();
            this.m_radio_R0X0 = new System.Windows.Forms.RadioButton();
            this.m_radio_RE_RL = new System.Windows.Forms.RadioButton();
            this.m_radio_KL = new System.Windows.Forms.RadioButton();
            this.m_radio_Z0_Z1 = new System.Windows.Forms.RadioButton();
            this.m_radio_R1X1 = new System.Windows.Forms.RadioButton();
            this.m_radio_X1Phi = new System.Windows.Forms.RadioButton();
            this.m_groupBox_PosSequence = new System.Windows.Forms.GroupBox();
            this.m_groupBox_GroundImpAdaption = new System.Windows.Forms.GroupBox();
            this.m_groupBox_PosSequence.SuspendLayout();
            this.m_groupBox_GroundImpAdaption.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btn_Cancel
            // 
            this.m_btn_Cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btn_Cancel.Location = new System.Drawing.Point(215, 255);
            this.m_btn_Cancel.Name = "m_btn_Cancel";
            this.m_btn_Cancel.Size = new System.Drawing.Size(75, 25);
            this.m_btn_Cancel.TabIndex = 3;
            // 
            // m_btn_OK
            // 
            this.m_btn_OK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.m_btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btn_OK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btn_OK.Location = new System.Drawing.Point(10, 255);
            this.m_btn_OK.Name = "m_btn_OK";
            this.m_btn_OK.Size = new System.Drawing.Size(75, 25);
            this.m_btn_OK.TabIndex = 2;
            this.m_btn_OK.Click += new System.EventHandler(this.m_btn_OK_Click);
            // 
            // m_btn_Help
            // 
            this.m_btn_Help.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.m_btn_Help.Location = new System.Drawing.Point(215, 255);
            this.m_btn_Help.Name = "m_btn_Help";
            this.m_btn_Help.Size = new System.Drawing.Size(75, 25);
            this.m_btn_Help.TabIndex = 4;
            this.m_btn_Help.Visible = false;
            this.m_btn_Help.Click += new System.EventHandler(this.m_btn_Help_Click);
            this.m_btn_Help.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.m_btn_Help_HelpRequested);
            // 
            // m_Label_HorzLine
            // 
            this.m_Label_HorzLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Label_HorzLine.BackColor = System.Drawing.SystemColors.Control;
            this.m_Label_HorzLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_Label_HorzLine.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Label_HorzLine.Location = new System.Drawing.Point(-10, 240);
            this.m_Label_HorzLine.Name = "m_Label_HorzLine";
            this.m_Label_HorzLine.Size = new System.Drawing.Size(315, 2);
            this.m_Label_HorzLine.TabIndex = 16;
            this.m_Label_HorzLine.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_radio_R0X0
            // 
            this.m_radio_R0X0.Location = new System.Drawing.Point(25, 25);
            this.m_radio_R0X0.Name = "m_radio_R0X0";
            this.m_radio_R0X0.Size = new System.Drawing.Size(104, 16);
            this.m_radio_R0X0.TabIndex = 17;
            this.m_radio_R0X0.Text = "R0, X0";
            this.m_radio_R0X0.CheckedChanged += new System.EventHandler(this.m_radio_GroundImpAdaption_CheckedChanged);
            // 
            // m_radio_RE_RL
            // 
            this.m_radio_RE_RL.Location = new System.Drawing.Point(25, 50);
            this.m_radio_RE_RL.Name = "m_radio_RE_RL";
            this.m_radio_RE_RL.Size = new System.Drawing.Size(104, 16);
            this.m_radio_RE_RL.TabIndex = 18;
            this.m_radio_RE_RL.Text = "RE/RL, XE/XL";
            this.m_radio_RE_RL.CheckedChanged += new System.EventHandler(this.m_radio_GroundImpAdaption_CheckedChanged);
            // 
            // m_radio_KL
            // 
            this.m_radio_KL.Location = new System.Drawing.Point(25, 75);
            this.m_radio_KL.Name = "m_radio_KL";
            this.m_radio_KL.Size = new System.Drawing.Size(104, 16);
            this.m_radio_KL.TabIndex = 19;
            this.m_radio_KL.Text = "kL";
            this.m_radio_KL.CheckedChanged += new System.EventHandler(this.m_radio_GroundImpAdaption_CheckedChanged);
            // 
            // m_radio_Z0_Z1
            // 
            this.m_radio_Z0_Z1.Location = new System.Drawing.Point(25, 100);
            this.m_radio_Z0_Z1.Name = "m_radio_Z0_Z1";
            this.m_radio_Z0_Z1.Size = new System.Drawing.Size(104, 16);
            this.m_radio_Z0_Z1.TabIndex = 20;
            this.m_radio_Z0_Z1.Text = "Z0/Z1";
            this.m_radio_Z0_Z1.CheckedChanged += new System.EventHandler(this.m_radio_GroundImpAdaption_CheckedChanged);
            // 
            // m_radio_R1X1
            // 
            this.m_radio_R1X1.Location = new System.Drawing.Point(25, 25);
            this.m_radio_R1X1.Name = "m_radio_R1X1";
            this.m_radio_R1X1.Size = new System.Drawing.Size(104, 16);
            this.m_radio_R1X1.TabIndex = 28;
            this.m_radio_R1X1.Text = "R1, X1";
            this.m_radio_R1X1.CheckedChanged += new System.EventHandler(this.m_radio_PosSequence_CheckedChanged);
            // 
            // m_radio_X1Phi
            // 
            this.m_radio_X1Phi.Location = new System.Drawing.Point(25, 50);
            this.m_radio_X1Phi.Name = "m_radio_X1Phi";
            this.m_radio_X1Phi.Size = new System.Drawing.Size(104, 16);
            this.m_radio_X1Phi.TabIndex = 29;
            this.m_radio_X1Phi.Text = "X1, Phi";
            this.m_radio_X1Phi.CheckedChanged += new System.EventHandler(this.m_radio_PosSequence_CheckedChanged);
            // 
            // m_groupBox_PosSequence
            // 
            this.m_groupBox_PosSequence.Controls.Add(this.m_radio_R1X1);
            this.m_groupBox_PosSequence.Controls.Add(this.m_radio_X1Phi);
            this.m_groupBox_PosSequence.Location = new System.Drawing.Point(10, 150);
            this.m_groupBox_PosSequence.Name = "m_groupBox_PosSequence";
            this.m_groupBox_PosSequence.Size = new System.Drawing.Size(280, 80);
            this.m_groupBox_PosSequence.TabIndex = 30;
            this.m_groupBox_PosSequence.TabStop = false;
            this.m_groupBox_PosSequence.Text = "Mitsystem";
            // 
            // m_groupBox_GroundImpAdaption
            // 
            this.m_groupBox_GroundImpAdaption.Controls.Add(this.m_radio_Z0_Z1);
            this.m_groupBox_GroundImpAdaption.Controls.Add(this.m_radio_KL);
            this.m_groupBox_GroundImpAdaption.Controls.Add(this.m_radio_RE_RL);
            this.m_groupBox_GroundImpAdaption.Controls.Add(this.m_radio_R0X0);
            this.m_groupBox_GroundImpAdaption.Location = new System.Drawing.Point(10, 10);
            this.m_groupBox_GroundImpAdaption.Name = "m_groupBox_GroundImpAdaption";
            this.m_groupBox_GroundImpAdaption.Size = new System.Drawing.Size(280, 130);
            this.m_groupBox_GroundImpAdaption.TabIndex = 31;
            this.m_groupBox_GroundImpAdaption.TabStop = false;
            this.m_groupBox_GroundImpAdaption.Text = "Ground impedance adation";
            // 
            // SelectSegmentInputFormat
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(299, 290);
            this.Controls.Add(this.m_groupBox_GroundImpAdaption);
            this.Controls.Add(this.m_groupBox_PosSequence);
            this.Controls.Add(this.m_Label_HorzLine);
            this.Controls.Add(this.m_btn_Help);
            this.Controls.Add(this.m_btn_Cancel);
            this.Controls.Add(this.m_btn_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(305, 315);
            this.Name = "SelectSegmentInputFormat";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.SelectSegmentInputFormat_Load);
            this.m_groupBox_PosSequence.ResumeLayout(false);
            this.m_groupBox_GroundImpAdaption.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region form events
		/// -----------------------------------------------------------------------
		/// <summary>
		/// Handles the Load event of the SelectSegmentInputFormat control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		/// -----------------------------------------------------------------------
		private void SelectSegmentInputFormat_Load(object sender, System.EventArgs e)
		{
			// The cast throws if the loaded database is of another type. The database object is
			// the root of the tree that FindLine walks.
			DataBaseDummy oDataBase = (DataBaseDummy)m_LayerManager.LoadedDatabase;
			// Only the first line found supplies the tab page table. If there is no line,
			// m_dtTabPages stays null and OK changes nothing.
			m_presentationObject = FindLine(oDataBase);
			if (m_presentationObject != null)
			{
				m_dtTabPages = m_presentationObject.ClassSessionTableData(GetXPathOfLineTabPages());
			}

			// The Tags must be set before any radio is checked below, because the CheckedChanged
			// handlers read Tag.ToString() and a null Tag would throw.
			m_radio_R0X0.Tag = "R0X0";
			m_radio_RE_RL.Tag = "RERLXEXL";
			m_radio_KL.Tag = "KL";
			m_radio_Z0_Z1.Tag = "Z0Z1";

			m_radio_R1X1.Tag = "R1X1";
			m_radio_X1Phi.Tag = "X1Phi";
			
			if (m_dtTabPages != null)
			{
				DataRow[] foundRow = null;
				DataRow drow = null;
				// Boolean.TrueString is "True", so this matches rows whose active column holds
				// that text; only the first match is used.
				foundRow = m_dtTabPages.Select("active = \'"+System.Boolean.TrueString+"\'");

				if (foundRow.Length > 0)
				{
					drow = foundRow[0];

					// typeName holds the two format codes joined by an underscore, e.g. "KL_X1Phi"
					// gives "KL" for ground impedance adaption and "X1Phi" for positive sequence,
					// the same form OK builds.
					string[] strActualArr = drow["typeName"].ToString().Split('_');

					m_strOldGroundImpAdapInputFormat = strActualArr[0];
					m_strGroundImpAdapInputFormat = strActualArr[0];
					// A code not in this list checks no radio button, but the field still keeps
					// that code.
					switch (strActualArr[0])
					{
						case "R0X0":
							m_radio_R0X0.Checked = true;
							break;
						case "RERLXEXL":
							m_radio_RE_RL.Checked = true;
							break;
						case "KL":
							m_radio_KL.Checked = true;
							break;
						case "Z0Z1":
							m_radio_Z0_Z1.Checked = true;
							break;
					}

					// Both old and current get the same value, so OK sees no change unless a radio
					// button is switched afterwards.
					m_strOldPosSequenceInputFormat = strActualArr[1];
					m_strPosSequenceInputFormat = strActualArr[1];
					switch (strActualArr[1])
					{
						case "R1X1":
							m_radio_R1X1.Checked = true;
							break;
						case "X1Phi":
							m_radio_X1Phi.Checked = true;
							break;
					}
				}
			}

			this.Text = BaseManager.ResourceMgr.GetText("##/Resources/SelectSegmentInputFormat/Caption");
			m_btn_OK.Text = BaseManager.ResourceMgr.GetText("##/Resources/Common/Buttons/OK");
			m_btn_Cancel.Text = BaseManager.ResourceMgr.GetText("##/Resources/Common/Buttons/Cancel");
			m_btn_Help.Text = BaseManager.ResourceMgr.GetText("##/Resources/Common/Buttons/Help");

			m_groupBox_GroundImpAdaption.Text = BaseManager.ResourceMgr.GetText("##/Resources/SelectSegmentInputFormat/GroundImpedanceAdaption");
			m_groupBox_PosSequence.Text = BaseManager.ResourceMgr.GetText("##/Resources/SelectSegmentInputFormat/PositiveSequence");

			m_radio_R0X0.Text = BaseManager.ResourceMgr.GetText("##/Resources/SelectSegmentInputFormat/GroundImpedanceAdaptionR0X0");
			m_radio_RE_RL.Text = BaseManager.ResourceMgr.GetText("##/Resources/SelectSegmentInputFormat/GroundImpedanceAdaptionRE_RL");
			m_radio_KL.Text = BaseManager.ResourceMgr.GetText("##/Resources/SelectSegmentInputFormat/GroundImpedanceAdaptionKL");
			m_radio_Z0_Z1.Text = BaseManager.ResourceMgr.GetText("##/Resources/SelectSegmentInputFormat/GroundImpedanceAdaptionZ0_Z1");

			m_radio_R1X1.Text = BaseManager.ResourceMgr.GetText("##/Resources/SelectSegmentInputFormat/PositiveSequenceR1X1");
			m_radio_X1Phi.Text = BaseManager.ResourceMgr.GetText("##/Resources/SelectSegmentInputFormat/PositiveSequenceX1Phi");
		}
				
		/// <summary>
		/// The first line below the object (the lines lie below their networks in the power
		/// system), null without one.
		/// </summary>
		private static IObjectBase FindLine(IObjectBase obj)
		{
			// Depth-first search in the order of Children: a PSDGroupLine child is returned
			// without looking below it, otherwise its subtree is searched before the next sibling.
			// For root → network A (station, line L1) → network B (line L2), L1 is returned when
			// the station holds no line.
			for (int iCntr = 0; iCntr < obj.Children.Count; iCntr++)
			{
				IObjectBase line = obj.Children[iCntr].Type == Common.ObjectType.PSDGroupLine ? obj.Children[iCntr] : FindLine(obj.Children[iCntr]);
				if (line != null)
					return line;
			}
			return null;
		}

		/// -----------------------------------------------------------------------
		/// <summary>
		/// This method will return the xpath of PSDGroupLine
		/// </summary>
		/// <returns></returns>
		/// -----------------------------------------------------------------------
		private string GetXPathOfLineTabPages()
		{
			// Builds "//SessionManagement/PSDGroupLine/ValueGrid/Allvalues/TabPages", the path
			// passed to ClassSessionTableData on Load.
			string strPSDGroup = "PSDGroupLine";
			string strValueGrid = "ValueGrid";
			string strAllValues = "Allvalues";
			string strTabPages = "TabPages";

			StringBuilder oXPathStringBuilder = new StringBuilder();
			oXPathStringBuilder.AppendFormat("//SessionManagement/{0}/{1}/{2}/{3}", strPSDGroup,strValueGrid,strAllValues,strTabPages);
			return oXPathStringBuilder.ToString();
		}

		#endregion

		/// <summary>
		/// Handles the Click event of the m_btn_OK control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		/// -----------------------------------------------------------------------
		private void m_btn_OK_Click(object sender, System.EventArgs e)
		{
			// Runs before the form closes with DialogResult.OK; when neither group changed, the
			// table and the changed flag are left alone. Cancel has no handler, so it writes
			// nothing.
			if ((m_strOldPosSequenceInputFormat != m_strPosSequenceInputFormat) ||
				(m_strOldGroundImpAdapInputFormat != m_strGroundImpAdapInputFormat))
			{
				if (m_dtTabPages != null)
				{
					// E.g. choosing "Z0Z1" and "R1X1" builds "Z0Z1_R1X1", compared with each row's
					// typeName.
					string strXPathActive = m_strGroundImpAdapInputFormat + "_" + m_strPosSequenceInputFormat;

					// Every row is written: exactly the rows whose typeName equals the key become
					// active and visible, all others inactive and hidden.
					foreach(DataRow dRow in m_dtTabPages.Rows)
					{
						if (dRow["typeName"].ToString() == strXPathActive)
						{
							dRow["active"] = System.Boolean.TrueString;
							dRow["visible"] = System.Boolean.TrueString;
						}
						else
						{
							dRow["active"] = System.Boolean.FalseString;
							dRow["visible"] = System.Boolean.FalseString;
						}
					}

					if(m_presentationObject!=null)
					{
						// Marks the line's session table as edited.
						m_presentationObject.IsClassSessionTableDataChanged = true;
					}
				}
			}
		}

		/// <summary>
		/// Handles the Click event of the m_btn_Help control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		/// -----------------------------------------------------------------------
		private void m_btn_Help_Click(object sender, System.EventArgs e)
		{
			// Both help paths use the help key of the dialog caption resource.
			string key = View.BaseManager.ResourceMgr.GetHelpKey("##/Resources/SelectSegmentInputFormat/Caption");
			HelpManager.ShowHelp(this, key);
		}

		/// <summary>
		/// Handles the HelpRequested event of the m_btn_Help control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="hlpevent">The <see cref="System.Windows.Forms.HelpEventArgs"/> instance containing the event data.</param>
		/// -----------------------------------------------------------------------
		private void m_btn_Help_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// Marking the event handled keeps it from being passed on to the parent controls after
			// this form shows the help.
			hlpevent.Handled = true;
			string key = View.BaseManager.ResourceMgr.GetHelpKey("##/Resources/SelectSegmentInputFormat/Caption");
			HelpManager.ShowHelp(this, key);	
		}
		/// -----------------------------------------------------------------------
		/// <summary>
		/// Handles the CheckedChanged event of the m_radio_PosSequence control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		/// -----------------------------------------------------------------------
		private void m_radio_PosSequence_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged also fires on the button being cleared; only the newly checked one
			// updates the field, so the field ends with the checked button's Tag.
			if(((RadioButton)sender).Checked)
			{
				m_strPosSequenceInputFormat = ((RadioButton)sender).Tag.ToString();
			}
		}

		/// -----------------------------------------------------------------------
		/// <summary>
		/// Handles the CheckedChanged event of the m_radio_GroundImpAdaption control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		/// -----------------------------------------------------------------------
		private void m_radio_GroundImpAdaption_CheckedChanged(object sender, System.EventArgs e)
		{
			// Same rule as the positive sequence handler: the checked radio's Tag, e.g.
			// "RERLXEXL", becomes the current ground impedance adaption format.
			if (((RadioButton)sender).Checked)
			{
				m_strGroundImpAdapInputFormat = ((RadioButton)sender).Tag.ToString();
			}
		}
	}
}
