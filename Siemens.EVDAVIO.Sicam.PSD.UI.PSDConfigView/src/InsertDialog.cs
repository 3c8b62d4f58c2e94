/*
 * Modal dialog that shows a presentation object's attributes in a category grid hosted in a panel
 * and, on OK, exposes the grid's data as an attribute table for the caller. Window width and
 * height are read from session data when the dialog is built and written back when it closes. Each
 * grid selection change runs the manager's save-form-data command and enables OK only while the
 * table has no errors. The help button handler and F1 both open help for the object's help key.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using Siemens.EVDAVIO.Sicam.PSD.Common;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;
using Siemens.EVDAVIO.Sicam.PSD.UI.Presentation;


namespace Siemens.EVDAVIO.Sicam.PSD.UI.PSDConfigView
{
	/// <summary>
	/// Summary description for InsertDialog.
	/// </summary>
	public class InsertDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Session path prefix; "Window" is appended to form the key under which the size is
		/// stored.
		/// </summary>
		private const string xPath = "/SessionManagement/InsertDialog/";
		private System.Windows.Forms.Label m_LabelDeko1;
		private System.Windows.Forms.Button m_BtnOK;
		private System.Windows.Forms.Button m_BtnHelp;
		private ILayerManagerInternal m_Manager;
		private IObjectBase m_PLO;
		private System.Windows.Forms.Panel m_PanelPropertyGrid;
		private System.Windows.Forms.Button m_BtnCancel;

		public object AttributeTable4Validate
		{
			get { return m_AttributeTable4Validate; }
		}
    
		private Siemens.EVDAVIO.Sicam.PSD.UI.View.PropertyGrid.PASCategoryGridView m_CategoryGridView = null;
		/// <summary>
		/// Stays null unless OK was clicked, so callers can tell a confirmed insert from a
		/// cancelled one.
		/// </summary>
		private object m_AttributeTable4Validate = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public InsertDialog( ILayerManagerInternal manager, IObjectBase presentationObject ) 
		{
			//
			// Required for Windows Form Designer support
			//

			this.m_PLO = presentationObject;
			this.m_Manager = manager;
			InitializeComponent();

			Hashtable sessionDataOfWindow = 
				SessionManager.Singleton.GetSessionDataTypeOfHashTable (
				xPath + "Window" );
			
			// No size has been saved yet; an empty table makes both lookups below fall through to
			// the designer size.
			if ( sessionDataOfWindow == null )
			{
				sessionDataOfWindow = new Hashtable ();
			}
			
			if ( sessionDataOfWindow.ContainsKey ( "Width" ) )
			{
				// The cast expects an int, which matches what the closing handler stores.
				this.Width = (int) sessionDataOfWindow [ "Width" ];
			}
			if ( sessionDataOfWindow.ContainsKey ( "Height" ) )
			{
				this.Height = (int) sessionDataOfWindow [ "Height" ];
			}
			// The form's auto-scaling, when it loads, widens the size restored: it is set again then.
			Size restoredSize = this.Size;
			// The Load handler is attached only when session data had entries, so a first opening
			// keeps the designer size.
			if ( sessionDataOfWindow.Count > 0 )
			{
				this.Load += delegate { this.Size = restoredSize; };
			}
			
			// Who call this dialog?
			this.Text = BaseManager.ResourceMgr.GetText( "##" + ("/Resources/InsertDialog/Caption"))
				+ presentationObject.Name;

			this.m_BtnOK.Text = BaseManager.ResourceMgr.GetText( "##" + ("/Resources/Common/Buttons/OK"));
			this.m_BtnCancel.Text = BaseManager.ResourceMgr.GetText( "##" + ("/Resources/Common/Buttons/Cancel"));
			this.m_BtnHelp.Text = BaseManager.ResourceMgr.GetText( "##" + ("/Resources/Common/Buttons/Help"));

			this.ShowInTaskbar = false;
            System.Drawing.Icon tmpIcon1 = manager.AppIcon;
			if ( tmpIcon1 != null )
			{
                this.Icon = tmpIcon1;
			}
			
			
			this.m_CategoryGridView = 
				new Siemens.EVDAVIO.Sicam.PSD.UI.View.PropertyGrid.PASCategoryGridView (
				this.m_PanelPropertyGrid );
			this.m_CategoryGridView. Height =
				this.m_PanelPropertyGrid. Height;
			this.m_CategoryGridView. Width =
				this.m_PanelPropertyGrid. Width;
			
			m_CategoryGridView. ControlMessage +=
				new ControlMessageHandler ( OnControlMessage );
			m_CategoryGridView. MainPresentationObject = m_PLO;
			
			// Clears the accept button set in InitializeComponent, so Enter no longer clicks OK;
			// OK still closes the dialog through its DialogResult.
			this.AcceptButton = null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
            this.m_LabelDeko1 = new System.Windows.Forms.Label();
            this.m_BtnOK = new System.Windows.Forms.Button();
            this.m_BtnCancel = new System.Windows.Forms.Button();
            this.m_BtnHelp = new System.Windows.Forms.Button();
            this.m_PanelPropertyGrid = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // m_LabelDeko1
            // 
            this.m_LabelDeko1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.m_LabelDeko1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.m_LabelDeko1.Location = new System.Drawing.Point(0, 335);
            this.m_LabelDeko1.Name = "m_LabelDeko1";
            this.m_LabelDeko1.Size = new System.Drawing.Size(705, 2);
            this.m_LabelDeko1.TabIndex = 8;
            this.m_LabelDeko1.Text = "label1";
            // 
            // m_BtnOK
            // 
            this.m_BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_BtnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_BtnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_BtnOK.Location = new System.Drawing.Point(10, 345);
            this.m_BtnOK.Name = "m_BtnOK";
            this.m_BtnOK.Size = new System.Drawing.Size(75, 25);
            this.m_BtnOK.TabIndex = 2;
            this.m_BtnOK.Click += new System.EventHandler(this.m_BtnOK_Click);
            // 
            // m_BtnCancel
            // 
            this.m_BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_BtnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_BtnCancel.Location = new System.Drawing.Point(570, 345);
            this.m_BtnCancel.Name = "m_BtnCancel";
            this.m_BtnCancel.Size = new System.Drawing.Size(75, 25);
            this.m_BtnCancel.TabIndex = 3;
            this.m_BtnCancel.Click += new System.EventHandler(this.m_BtnCancel_Click);
            // 
            // m_BtnHelp
            // 
            this.m_BtnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnHelp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_BtnHelp.Location = new System.Drawing.Point(570, 345);
            this.m_BtnHelp.Name = "m_BtnHelp";
            this.m_BtnHelp.Size = new System.Drawing.Size(75, 25);
            this.m_BtnHelp.TabIndex = 4;
            this.m_BtnHelp.Visible = false;
            this.m_BtnHelp.Click += new System.EventHandler(this.m_BtnHelp_Click);
            // 
            // m_PanelPropertyGrid
            // 
            this.m_PanelPropertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right) 
            | System.Windows.Forms.AnchorStyles.Bottom)));
            this.m_PanelPropertyGrid.Location = new System.Drawing.Point(10, 10);
            this.m_PanelPropertyGrid.Name = "m_PanelPropertyGrid";
            this.m_PanelPropertyGrid.Size = new System.Drawing.Size(635, 315);
            this.m_PanelPropertyGrid.TabIndex = 1;
            // 
            // InsertDialog
            // 
            this.AcceptButton = this.m_BtnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_BtnCancel;
            this.ClientSize = new System.Drawing.Size(657, 381);
            this.Controls.Add(this.m_PanelPropertyGrid);
            this.Controls.Add(this.m_BtnHelp);
            this.Controls.Add(this.m_BtnCancel);
            this.Controls.Add(this.m_LabelDeko1);
            this.Controls.Add(this.m_BtnOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(593, 300);
            this.Name = "InsertDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Resize += new System.EventHandler(this.InsertDialog_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.InsertDialog_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.InsertDialog_HelpRequested);
            this.ResumeLayout(false);

        }
		#endregion

		protected void OnControlMessage( object objectToProceed, ControlMessageType messageType )
		{
			switch( messageType )
			{
				// Only selection changes are handled; every other message type is ignored.
				case ControlMessageType.SelectedIndexChanged:
					// Following method recalculates attributes and error handling
					( ( Manager ) m_Manager ).DoCommand(
						BaseManager.CommandType.SaveFormData, objectToProceed );
					// Update the buttons in case of error
					m_BtnOK.Enabled = !((AttributeTable)objectToProceed).DataTable.HasErrors;
					break;
			}
		}

		private void m_BtnOK_Click(object sender, System.EventArgs e)
		{
			// Wraps the grid's current data source when OK is pressed, before the dialog closes
			// with DialogResult.OK.
			m_AttributeTable4Validate = new AttributeTable(
				this.m_CategoryGridView.DataSource);
		}

		private void InsertDialog_Resize(object sender, System.EventArgs e)
		{
		}

		private void m_BtnHelp_Click(object sender, System.EventArgs e)
		{
			HelpManager.ShowHelp ( this, m_PLO.HelpKey );
		}

		private void InsertDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// Marking the request handled keeps it from passing on to parent controls.
			hlpevent.Handled = true;
			HelpManager.ShowHelp ( this, m_PLO.HelpKey );		
		}

		private void m_BtnCancel_Click(object sender, System.EventArgs e)
		{
		}

		private void InsertDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// A fresh table is saved on every close, whether the dialog was confirmed or
			// cancelled.
			Hashtable dataOfWindow = new Hashtable ();
			dataOfWindow [ "Width" ] = this.Width;
			dataOfWindow [ "Height" ] = this.Height;
			SessionManager.Singleton.SetSessionData (
				xPath + "Window", dataOfWindow );
		}
	}
}
