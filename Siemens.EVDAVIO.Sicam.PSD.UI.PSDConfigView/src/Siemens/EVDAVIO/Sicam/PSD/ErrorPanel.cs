/*
 * A strip docked into a form that shows an error count with previous and next links, and raises
 * PrevError or NextError when a link is clicked. Setting ErrorCount rewrites the count text,
 * enables the links only when the count is above zero and shows a non-zero count in white on red.
 * Each label sizes its own width to its text through a TextChanged handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Siemens.EVDAVIO.Sicam.PSD.UI.View;

namespace Siemens.EVDAVIO.Sicam.PSD
{
	public class ErrorPanel : System.Windows.Forms.Panel
	{
		#region Constructors
		public ErrorPanel()
		{
			string textPrev = BaseManager.ResourceMgr.GetText("##/Resources/ErrorPanel/Previous");
			string textNext = BaseManager.ResourceMgr.GetText("##/Resources/ErrorPanel/Next");
			m_ErrorText     = BaseManager.ResourceMgr.GetText("##/Resources/ErrorPanel/Error") + ": ";

			//
			// ErrorPanel
			//
			DockPadding.Top = 1;
			// Going to an error is not held up by the validation that keeps the focus in the
			// property grid holding it (the panel and its links cause none).
			CausesValidation = false;

			m_NextLabel = new LinkLabel();
			ConfigureLabel(m_NextLabel, textNext, DockStyle.Right, ContentAlignment.MiddleCenter, new EventHandler(this.OnLabelTextChanged));
			m_NextLabel.Click +=new EventHandler(On_NextLabel_Click);

			m_PrevLabel = new LinkLabel();
			ConfigureLabel(m_PrevLabel, textPrev, DockStyle.Right, ContentAlignment.MiddleCenter, new EventHandler(this.OnLabelTextChanged));
			m_PrevLabel.Click +=new EventHandler(On_PrevLabel_Click);

			m_TextLabel = new Label();
			ConfigureLabel(m_TextLabel, m_ErrorText + "0", DockStyle.Right, ContentAlignment.MiddleLeft, new EventHandler(this.OnLabelTextChanged));

			// The links start disabled because the count starts at 0. The ErrorCount setter acts
			// only on a change, so assigning 0 keeps them disabled.
			m_PrevLabel.Enabled = false;
			m_NextLabel.Enabled = false;
		}
		#endregion //Constructors

		#region  Event declaration

		public delegate void JumpToError(object sender, System.EventArgs e);

		public event JumpToError PrevError;
		public event JumpToError NextError;

		#endregion

		#region methods

		private void ConfigureLabel(Label label, string text, DockStyle dockstyle, ContentAlignment align, EventHandler textchanged)
		{
			if (label == null)
				return;

			// The TextChanged handler is attached before Text is set, so the label's initial text
			// already triggers the width calculation.
			label.TextChanged += textchanged;

			label.Text = text;
			label.Dock = dockstyle;
			label.TextAlign = align;
			label.CausesValidation = false;
			// A bold font is derived from the label's current font, keeping its family and size.
			label.Font = new Font(label.Font, FontStyle.Bold);
			Controls.Add(label);
		}

		#endregion // methods

		#region draw

		/// <summary>
		/// After the normal background, draws a line in the ControlDark colour along the top edge
		/// of the area being repainted. DockPadding.Top of 1 keeps the docked labels from covering
		/// that first row.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			base.OnPaintBackground(pevent);

			Point p1 = new Point(pevent.ClipRectangle.X, pevent.ClipRectangle.Y);
			Point p2 = new Point(pevent.ClipRectangle.X + pevent.ClipRectangle.Width, pevent.ClipRectangle.Y);

			pevent.Graphics.DrawLine(SystemPens.ControlDark, p1, p2);
		}

		#endregion // draw

		#region Property
		public int ErrorCount
		{
			get { return m_ErrorCount; }
			// Does nothing when the value is unchanged. Example: setting 3 when the count is 0
			// shows the error text followed by ": 3", enables both links and turns the text label
			// white on red.
			set
			{
				// ErrorLabel stuff

				if (m_ErrorCount != value)
				{
					m_ErrorCount = value;

					// ShowText
					m_TextLabel.Text = m_ErrorText + m_ErrorCount.ToString();

					// Enable Next and Prev Link
					bool bEnable = m_ErrorCount > 0;
					m_PrevLabel.Enabled = bEnable;
					m_NextLabel.Enabled = bEnable;

					if (bEnable)
					{
						m_TextLabel.BackColor = Color.Red;
						m_TextLabel.ForeColor = Color.White;
					}
					else
					{
						m_TextLabel.BackColor = SystemColors.Control;
						m_TextLabel.ForeColor = SystemColors.ControlText;
					}
				}
			}
		}
		#endregion // Property

		#region Event Handling
		private void OnLabelTextChanged(object sender, EventArgs e)
		{
			Label label = sender as Label;
			if (label == null)
				return;

			using (Graphics gr = label.CreateGraphics())
			{
				// The width is the measured text width, converted to an integer, plus 15 pixels of
				// padding.
				label.Width = Convert.ToInt32(gr.MeasureString(label.Text, label.Font).Width) + 15;
			}
		}

		/// <summary>
		/// The event is raised only if it has subscribers. The panel itself is passed as the
		/// sender.
		/// </summary>
		private void On_PrevLabel_Click(object sender, System.EventArgs e)
		{
			if (PrevError != null)
				PrevError(this, e);
		}

		private void On_NextLabel_Click(object sender, System.EventArgs e)
		{
			if (NextError != null)
				NextError(this, e);
		}
		#endregion // Event Handling


		#region Private Fields
		private Label     m_TextLabel = null;
		private LinkLabel m_PrevLabel = null;
		private LinkLabel m_NextLabel = null;
		private string m_ErrorText = string.Empty;
		private int m_ErrorCount   = 0;
		#endregion // Private Fields

	}
}
