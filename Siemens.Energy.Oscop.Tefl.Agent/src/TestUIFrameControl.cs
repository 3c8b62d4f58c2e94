/*
 * A panel that asks the user for a from/to date and time range and then starts the agent's run
 * with that range. Pressing the button builds the two DateTimes from separate date and time
 * pickers and rejects a reversed range. It then hides the hosting form and calls StartCalc.
 * StartCalc creates an ApplicationFlowManager and registers it with TeflAgentFrame, so the static
 * status helpers reach it. It then runs the manager synchronously on the UI thread and ends the
 * application.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
    /// <summary>
    /// TestUIFrameControl
    /// </summary>
    public class TestUIFrameControl : System.Windows.Forms.UserControl
    {
        #region Member variables
        private System.Windows.Forms.Label m_LabelFrom;
        private System.Windows.Forms.DateTimePicker m_DatePickerFrom;
        private System.Windows.Forms.DateTimePicker m_TimePickerFrom;
        private System.Windows.Forms.Label m_LabelTo;
        private System.Windows.Forms.DateTimePicker m_DatePickerTo;
        private System.Windows.Forms.DateTimePicker m_TimePickerTo;
        private System.Windows.Forms.TextBox textBoxStatus;
        private System.Windows.Forms.Button StartCalculation;
        private System.Windows.Forms.Label TestUIInfo;
        private bool m_TestUIEnabled = true;
        private string m_ProgressFileName = "";
        private ApplicationFlowManager m_AFM = null;
        private System.ComponentModel.Container components = null;

        #endregion Member variables

        #region Public interfaces
        /// <summary>
        /// Constructor
        /// </summary>
        public TestUIFrameControl(string progressFileName, bool testUIEnabled)
        {
            InitializeComponent();

            //Init properties
            m_ProgressFileName = progressFileName;

            // The range defaults from 1990-01-01 00:00:00 to the moment the control is built.
            System.DateTime selectedStart = System.DateTime.Now;
            System.DateTime test = new System.DateTime(1990,1,1);
            //pseudo default values
            m_DatePickerFrom.Value = test;	//from start, but Time
            m_TimePickerFrom.Value = test;	//form start and Date can be changed
            m_TimePickerTo.Value   = selectedStart;	//time and date til now
            m_DatePickerTo.Value   = selectedStart;
            TestUIEnabled = testUIEnabled;
        }

        /// <summary>
        /// The manager is created only on the first call. On later calls the existing manager keeps
        /// its original range and the given dates are not passed again. Application.Exit ends the
        /// message loop started in Main once the run finishes.
        /// </summary>
        public void StartCalc(ref System.DateTime dateTimeFrom, ref System.DateTime dateTimeTo)
        {
            if (m_AFM == null)
            {
                m_AFM = new ApplicationFlowManager(m_ProgressFileName, m_TestUIEnabled, ref dateTimeFrom, ref dateTimeTo);
                // This must come before the WriteIniValue below, because the static helper writes
                // nothing while the shared manager is null.
                TeflAgentFrame.SetAFM(ref m_AFM);
            }
            TeflAgentFrame.WriteIniValue("Application", "Status", "Start");

            // Runs to completion on the UI thread, so the control stays unresponsive until it
            // returns.
            m_AFM.MainFunction();

            TeflAgentFrame.WriteIniValue("Application", "Status", "End");
            Application.Exit();
        }
        #endregion //Public interfaces

        #region Properties
        /// <summary>
        /// Property TestUIEnabled
        /// gets or sets whether to enabled or disabled the TestUIFrame
        /// </summary>
        public bool TestUIEnabled
        {
            get
            {
                return m_TestUIEnabled;
            }
            set
            {
                m_TestUIEnabled = value;
            }
        }

        /// <summary>
        /// Property ProgressFileName
        /// sets the progress file name
        /// </summary>
        public string ProgressFileName
        {
            // The name is read only when StartCalc first creates the manager, so it must be set
            // before that.
            set
            {
                m_ProgressFileName = value;
            }
        }
        #endregion Properties

        #region From Window Designer
        /// <summary>
        /// Clean up resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.StartCalculation = new System.Windows.Forms.Button();
            this.TestUIInfo = new System.Windows.Forms.Label();
            this.m_DatePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.m_LabelFrom = new System.Windows.Forms.Label();
            this.m_LabelTo = new System.Windows.Forms.Label();
            this.m_TimePickerFrom = new System.Windows.Forms.DateTimePicker();
            this.m_TimePickerTo = new System.Windows.Forms.DateTimePicker();
            this.m_DatePickerTo = new System.Windows.Forms.DateTimePicker();
            this.textBoxStatus = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // StartCalculation
            // 
            this.StartCalculation.Location = new System.Drawing.Point(32, 168);
            this.StartCalculation.Name = "StartCalculation";
            this.StartCalculation.Size = new System.Drawing.Size(200, 32);
            this.StartCalculation.TabIndex = 7;
            this.StartCalculation.Text = TeflAgentFrame.GetResText("##/Resources/TestUIView/SelectDatetimeFilter/StartCalculationButton");
            this.StartCalculation.Click += new System.EventHandler(this.StartCalculation_Click);
            // 
            // TestUIInfo
            // 
            this.TestUIInfo.Location = new System.Drawing.Point(16, 8);
            this.TestUIInfo.Name = "TestUIInfo";
            this.TestUIInfo.Size = new System.Drawing.Size(368, 24);
            this.TestUIInfo.TabIndex = 0;
            this.TestUIInfo.Text = TeflAgentFrame.GetResText("##/Resources/TestUIView/SelectDatetimeFilter/Caption");
            // 
            // m_DatePickerFrom
            // 
            this.m_DatePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_DatePickerFrom.Location = new System.Drawing.Point(32, 64);
            this.m_DatePickerFrom.Name = "m_DatePickerFrom";
            this.m_DatePickerFrom.Size = new System.Drawing.Size(104, 20);
            this.m_DatePickerFrom.TabIndex = 2;
            // 
            // m_LabelFrom
            // 
            this.m_LabelFrom.Location = new System.Drawing.Point(32, 40);
            this.m_LabelFrom.Name = "m_LabelFrom";
            this.m_LabelFrom.TabIndex = 1;
            this.m_LabelFrom.Text = TeflAgentFrame.GetResText("##/Resources/TestUIView/SelectDatetimeFilter/From");
            // 
            // m_LabelTo
            // 
            this.m_LabelTo.Location = new System.Drawing.Point(32, 104);
            this.m_LabelTo.Name = "m_LabelTo";
            this.m_LabelTo.TabIndex = 4;
            this.m_LabelTo.Text = TeflAgentFrame.GetResText("##/Resources/TestUIView/SelectDatetimeFilter/To");
            // 
            // m_TimePickerFrom
            // 
            this.m_TimePickerFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.m_TimePickerFrom.Location = new System.Drawing.Point(152, 64);
            this.m_TimePickerFrom.Name = "m_TimePickerFrom";
            this.m_TimePickerFrom.ShowUpDown = true;
            this.m_TimePickerFrom.Size = new System.Drawing.Size(80, 20);
            this.m_TimePickerFrom.TabIndex = 3;
            // 
            // m_TimePickerTo
            // 
            this.m_TimePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.m_TimePickerTo.Location = new System.Drawing.Point(152, 128);
            this.m_TimePickerTo.Name = "m_TimePickerTo";
            this.m_TimePickerTo.ShowUpDown = true;
            this.m_TimePickerTo.Size = new System.Drawing.Size(80, 20);
            this.m_TimePickerTo.TabIndex = 6;
            // 
            // m_DatePickerTo
            // 
            this.m_DatePickerTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.m_DatePickerTo.Location = new System.Drawing.Point(32, 128);
            this.m_DatePickerTo.Name = "m_DatePickerTo";
            this.m_DatePickerTo.Size = new System.Drawing.Size(104, 20);
            this.m_DatePickerTo.TabIndex = 5;
            // 
            // textBoxStatus
            // 
            this.textBoxStatus.Enabled = false;
            this.textBoxStatus.Location = new System.Drawing.Point(32, 216);
            this.textBoxStatus.Name = "textBoxStatus";
            this.textBoxStatus.Size = new System.Drawing.Size(208, 20);
            this.textBoxStatus.TabIndex = 8;
            this.textBoxStatus.Text = "";
            // 
            // TestUIFrameControl
            // 
            this.Controls.Add(this.textBoxStatus);
            this.Controls.Add(this.m_TimePickerTo);
            this.Controls.Add(this.m_DatePickerTo);
            this.Controls.Add(this.m_TimePickerFrom);
            this.Controls.Add(this.m_LabelTo);
            this.Controls.Add(this.m_LabelFrom);
            this.Controls.Add(this.m_DatePickerFrom);
            this.Controls.Add(this.TestUIInfo);
            this.Controls.Add(this.StartCalculation);
            this.Name = "TestUIFrameControl";
            this.Size = new System.Drawing.Size(272, 256);
            this.ResumeLayout(false);
        }
        #endregion Windows Form Designer generated code
        #endregion From Window Designer

        #region :::Event handling :::
        private void StartCalculation_Click(object sender, System.EventArgs e)
        {
            System.DateTime fromDate = m_DatePickerFrom.Value;
            System.DateTime fromTime = m_TimePickerFrom.Value;
            System.DateTime toDate = m_DatePickerTo.Value;
            System.DateTime toTime = m_TimePickerTo.Value;

     
            // The date comes from the date picker and the time from the time picker, with
            // milliseconds set to 0. For example, 2004-03-05 with 14:30:15 gives 2004-03-05
            // 14:30:15.000.
            System.DateTime dateTimeFrom = new System.DateTime(fromDate.Year,
                fromDate.Month,
                fromDate.Day,
                fromTime.Hour,
                fromTime.Minute,
                fromTime.Second,
                0);

            System.DateTime dateTimeTo = new System.DateTime(toDate.Year,
                toDate.Month,
                toDate.Day,
                toTime.Hour,
                toTime.Minute,
                toTime.Second,
                0);

            // Only a strictly earlier end is rejected, so equal from and to values are accepted.
            if ( dateTimeTo < dateTimeFrom )
            {
                textBoxStatus.Text = TeflAgentFrame.GetResText("##/Resources/TestUIView/SelectDatetimeFilter/NotPossible");
                return;
            }
            else
            {
                textBoxStatus.Text = "";
            }

            Form myParent = FindForm();
            // The frame is hidden before the blocking run starts, and it is not shown again
            // because StartCalc exits the application.
            myParent.Hide();
            StartCalc(ref dateTimeFrom, ref dateTimeTo);
        }
        #endregion ::: Event handling :::
	}//TestUIFrameControl
}//namespace Siemens.Energy.Oscop.Tefl.Agent
