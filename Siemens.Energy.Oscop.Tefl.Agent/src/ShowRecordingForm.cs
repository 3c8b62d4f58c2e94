/*
 * Reads recordings for a time range from the database, shows them in a window, and lets the user
 * drill down to one recording's jobs and then to a single computation session, with a trace list
 * below. The constructor stores the range and names the trace columns, and Init then reads the
 * recording directory inside a read transaction, keeps the accepted entries in m_RecList and draws
 * them through ShowRecList. Select loads the chosen record's jobs through RecordingRepository and
 * JobManager. Run session creates a Session and ResultManager that the session buttons then drive.
 * The shared field m_ViewStep decides which rows the upper list shows and which buttons
 * ShowButtons makes visible. Go back, Abort and closing each end the session held in the fields
 * and drop it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase;


namespace Siemens.Energy.Oscop.Tefl.Agent
{

	/// <summary>
	/// The form lists recordings in a time range and leads through three views: recordings, the
	/// jobs of one recording, and a single session. Each view has its own set of buttons.
	/// </summary>
	public class ShowRecordingForm : System.Windows.Forms.Form
	{

      // viewModes
      private const int m_RecView = 0;
      /// <summary>
      /// These values must stay consecutive and ascending, because buttonGoBack_Click steps back by
      /// decrementing m_ViewStep.
      /// </summary>
      private const int m_JobView = 1;
      /// <summary>
      /// Only ShowSession, reached after a successful Run session, enters this step, and only this
      /// step shows the eight session buttons.
      /// </summary>
      private const int m_SessionView = 2;
      /// <summary>
      /// The current step starts at the recording list. ShowRecList, ShowJobList and ShowSession
      /// each set it before drawing rows, ShowButtons reads it to pick buttons, and Go back
      /// decrements it. When ShowJobList stops at the value limit it returns before setting it, so
      /// the step stays where it was.
      /// </summary>
      private int m_ViewStep = m_RecView;

      /// <summary>
      /// The lower end of the filter range. Init formats each end as text, converts it to an int
      /// through OsDat.stringToUnix, and writes the two ints into the directory filter as start and
      /// end time.
      /// </summary>
      private DateTime m_DateTimeFrom;
      private DateTime m_DateTimeTo;

      /// <summary>
      /// This holds the Recording objects filled by Init, and ShowRecList displays them in this
      /// order.
      /// </summary>
      private ArrayList        m_RecList                          = null;
      /// <summary>
      /// Created by Run session together with m_Session and passed by ref to most session steps. Go
      /// back, Abort and closing set it to null together with m_Session. Get main result and Store
      /// results check this field rather than m_Session.
      /// </summary>
      private ResultManager    m_ResultManager                    = null;
      /// <summary>
      /// Non-null from Run session until a teardown. Create PSD.ini, the session Comtrade export,
      /// Load input data, Run diagnostic and Produce results act only while it is set. Otherwise
      /// they only write a trace entry.
      /// </summary>
      private Session          m_Session                          = null;
      /// <summary>
      /// Only Get main result sets this field, and every teardown clears it together with
      /// m_ResultManager. So whenever it is non-null, m_ResultManager is non-null too, which lets
      /// Create report call m_ResultManager after checking only this field.
      /// </summary>
      private Result           m_MainResult                       = null;
      /// <summary>
      /// This is set when a recording is selected or a Comtrade export starts. Later handlers use
      /// it for trace messages.
      /// </summary>
      private int              m_RecordId                         = 0;

      /// <summary>
      /// The lower list of trace rows, filled only by DisplayMsg. The designer sets it to sort
      /// descending by the first column's text, the counter, compared as text. For example, a
      /// counter "9" sorts above "10", because '9' compares greater than '1'.
      /// </summary>
      private ListView         m_ListViewTrace                    = null;
      /// <summary>
      /// The upper list shared by all three views. Each Show method clears it and adds its own
      /// columns and rows. Each row's Tag holds the Recording or Job that the buttons read back.
      /// </summary>
      private System.Windows.Forms.ListView m_ListView            = null;

      /// <summary>
      /// Its click handler ends and drops any session, writes the End status and closes the form.
      /// </summary>
      private System.Windows.Forms.Button m_ButtonAbort           = null;
      private System.Windows.Forms.Button m_ButtonSelect          = null;
      private System.Windows.Forms.Button m_ButtonComtradeInRec   = null;
      private System.Windows.Forms.Button m_ButtonRunSession      = null;
      private System.Windows.Forms.Button m_ButtonLoadInputData   = null;
      private System.Windows.Forms.Button m_ButtonRunDiagnostic   = null;
      private System.Windows.Forms.Button m_ButtonComtradeInJob   = null;
      private System.Windows.Forms.Button m_ButtonComtradeInSession = null;
      private System.Windows.Forms.Button m_ButtonStoreResults    = null;
      private System.Windows.Forms.Button m_ButtonProduceResults  = null;
      private System.Windows.Forms.Button m_ButtonOutputIniFile   = null;
      private System.Windows.Forms.Button m_ButtonCreateReport    = null;
      private System.Windows.Forms.Button m_ButtonGetMainResult   = null;
      private System.Windows.Forms.Button m_ButtonGoBack          = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The two times are only read and copied into fields, and Init later uses them as the
		/// recording filter range.
		/// </summary>
		public ShowRecordingForm(ref DateTime dateTimeFrom, ref DateTime dateTimeTo)
		{

			// InitializeComponent creates the trace list and every button field, so it must run
			// before the columns and captions below are set. Otherwise these lines would reach
			// null fields.
			InitializeComponent();

         // The list starts empty here. Init only appends to it and never clears it, so a second
         // Init call adds the recordings again after the earlier ones.
         m_RecList = new ArrayList();

         // The same -2 width is used for every trace column, and DisplayMsg applies it again after
         // each added row.
         int width = -2;
         string label;

        // The six trace columns match, in order, the six values that DisplayMsg adds per row.
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/TraceTable/RowNames/RowNumber");
        m_ListViewTrace.Columns.Add(label, width, HorizontalAlignment.Right);

        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/TraceTable/RowNames/DateTime");
        m_ListViewTrace.Columns.Add(label, width, HorizontalAlignment.Left);

        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/TraceTable/RowNames/TextTitle");
        m_ListViewTrace.Columns.Add(label, width, HorizontalAlignment.Left);

        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/TraceTable/RowNames/Topic");
        m_ListViewTrace.Columns.Add(label, width, HorizontalAlignment.Left);

        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/TraceTable/RowNames/Values");
        m_ListViewTrace.Columns.Add(label, width, HorizontalAlignment.Left);

        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/TraceTable/RowNames/Line");
        m_ListViewTrace.Columns.Add(label, width, HorizontalAlignment.Left);

        m_DateTimeFrom = new DateTime();
        m_DateTimeTo = new DateTime();

        // DateTime is a value type, so the fields hold copies. The ref parameters are never
        // written back, so the caller's variables stay unchanged.
        m_DateTimeFrom = dateTimeFrom;
        m_DateTimeTo = dateTimeTo;

      // initialize texts in resource dependence
      m_ButtonSelect.Text         = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/TeflCalculation");
      // All three Comtrade buttons share one caption. Each is shown in a different view.
      m_ButtonComtradeInRec.Text  = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/ExportComtrade");
      m_ButtonRunSession.Text     = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/RunSession");
      m_ButtonComtradeInJob.Text  = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/ExportComtrade");
      // This button's field name, its designer Name ("m_ButtonPsdIniFile") and its handler
      // buttonCreatePsdIniFile_Click all refer to the same control.
      m_ButtonOutputIniFile.Text   = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/CreatePsd");
      m_ButtonLoadInputData.Text  = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/LoadInputData");
      m_ButtonRunDiagnostic.Text  = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/RunDiagnostic");
      m_ButtonProduceResults.Text  = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/ProduceResults");
      m_ButtonComtradeInSession.Text = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/ExportComtrade");
      m_ButtonStoreResults.Text   = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/StoreResults");
      m_ButtonGetMainResult.Text  = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/GetMainResult");
      m_ButtonCreateReport.Text   = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/CreateReport");
      m_ButtonGoBack.Text         = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/GoBack");
      m_ButtonAbort.Text          = TeflAgentFrame.GetResText("##/Resources/TestUIView/ButtonText/Abort");
		}

      // Methods
      public bool Init()
      {
         // Init returns this flag. It starts true, and each of the three catch blocks sets it to
         // false after tracing the exception's type name and message.
         bool ok = true;

         // The StructDBTime values carry the time text into stringToUnix by ref and are read again
         // later as arguments of the Found message.
         OsDat.StructDBTime dbTimeFrom, dbTimeTo;
         int unixFrom, unixTo;
         string dateTimeFrom, dateTimeTo;

         // This builds day.month.year hour:minute:second text for OsDat.stringToUnix. "00" pads to
         // at least two digits, so day 5 and month 3 give "05.03.", while the year keeps all its
         // digits.
         dateTimeFrom = string.Format("{0:00}.{1:00}.{2:00} {3:00}:{4:00}:{5:00}", m_DateTimeFrom.Day, 
            m_DateTimeFrom.Month, m_DateTimeFrom.Year, m_DateTimeFrom.Hour, m_DateTimeFrom.Minute, m_DateTimeFrom.Second);
			 					 
	     // The upper end uses the same pattern. With hour 9, minute 7 and second 0, the time part
	     // reads "09:07:00".
	     dateTimeTo  = string.Format("{0:00}.{1:00}.{2:00} {3:00}:{4:00}:{5:00}", m_DateTimeTo.Day,
            m_DateTimeTo.Month, m_DateTimeTo.Year, m_DateTimeTo.Hour, m_DateTimeTo.Minute, m_DateTimeTo.Second);

         // Substring over the full length copies the whole string into the struct field.
         dbTimeFrom.db_time = dateTimeFrom.Substring(0, dateTimeFrom.Length);
         dbTimeTo.db_time   = dateTimeTo.Substring(0, dateTimeTo.Length);

         // Both conversions run before the try block, so an exception from stringToUnix is not
         // caught by the handlers below and reaches the caller of Init.
         unixFrom = OsDat.stringToUnix(ref dbTimeFrom);
         unixTo   = OsDat.stringToUnix(ref dbTimeTo);

         try
         {
            // The read transaction is paired with EndRead in the finally block, so it is closed on
            // success and on every caught exception.
            Transaction.StartRead();

            // recording directory
            OsDat.StructOS_DIRECTORY dir = new OsDat.StructOS_DIRECTORY();
            // The filter times are assigned after initRecordingDir, so the converted range
            // replaces whatever initRecordingDir put in those fields.
            OsDat.initRecordingDir(ref dir);
            dir.filter.startTime = unixFrom;  
            dir.filter.endTime = unixTo;      
            // The second argument is passed through as it stands. Only a result of zero or more
            // lets the loop below run over dir.nCountElements entries.
            short result = OsDat.loadRecordingDir(ref dir, 524289);
            // A negative result is an error code, as RecordingRepository reads it.
            if(result < 0)
               throw new OsDatException(result);

            string foundMsg  = TeflAgentFrame.GetResText("##/Resources/Recording/Records/Found");

            // The format arguments are the element count followed by the from and to time texts.
            string msg =  string.Format(foundMsg, dir.nCountElements, dbTimeFrom.db_time, dbTimeTo.db_time);

            // The trace is written before any entry is read, so its count includes recordings the
            // writer check later drops. For example, 5 found with 2 from another writer gives a
            // message saying 5 and a list of 3 rows.
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.OscServer, msg, "ShowRecordingForm::Init", "", "");

            // read items
            for(short n=0; n<dir.nCountElements; n++)
            {
               OsDat.StructOS_RECORDING recording = new OsDat.StructOS_RECORDING();
               bool getResultOk = OsDat.getAt(ref dir, n, ref recording);
               if(getResultOk)
               {
                  // Only recordings whose writer is FM_OSCAR or FM_PQDIF are listed. All others
                  // are skipped without a trace entry.
                  const int FM_OSCAR = 1;
                  const int FM_PQDIF = 3;

                  if(recording.mv_writer == FM_OSCAR || recording.mv_writer == FM_PQDIF)
                  {
                     Recording rec = new Recording();

                     // These copied fields feed the record view's cells. DeviceName and Conclusion
                     // are not set here, and ElementName can be replaced later by SetElementNames
                     // in ShowRecList.
                     rec.RecordId = recording.record_id;
                     rec.DeviceId = recording.device_id;
                     rec.EventId = recording.event_id;
                     rec.TimeString = recording.time;
                     rec.SubstationName = recording.substation_name;
                     rec.ElementName = recording.element_name;
                     rec.StorageTimeSec = recording.storage_time_sec;

                     // Load is called with the same record id for each accepted recording, still
                     // inside the read transaction and before the Recording joins m_RecList.
                     rec.Load(recording.record_id);

                     m_RecList.Add(rec);
                  }
               }
            }

            // Recording-buffer löschen
            OsDat.deleteRecordingDirContents(ref dir);
         }
         catch ( OsDatException e )
         {
            // This catch receives the OsDatException thrown above for a negative loadRecordingDir
            // result, and it traces at VeryHigh instead of the Medium level used on success.
            string msg1 = string.Format("{0}: {1}", e.GetType().Name, e.Message);
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.VeryHigh, (int) TeflAgentFrame.TraceType.OscServer, msg1, "ShowRecordingForm::Init", "", "");
            ok = false;
         }
         catch ( InfoException e )
         {
            // InfoException gets the same trace and result. Its catch comes before
            // System.Exception, so C# matches it by its own type first.
            string msg = string.Format("{0}: {1}", e.GetType().Name, e.Message);
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.VeryHigh, (int) TeflAgentFrame.TraceType.OscServer, msg, "ShowRecordingForm::Init", "", "");
            ok = false;
         }
         catch ( System.Exception e )
         {
            // Any other exception raised inside the try also ends as a VeryHigh trace entry and a
            // false return instead of leaving Init.
            string msg = string.Format("{0}: {1}", e.GetType().Name, e.Message);
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.VeryHigh, (int) TeflAgentFrame.TraceType.OscServer, msg, "ShowRecordingForm::Init", "", "");
            ok = false;
         }
         finally
         {
            // EndRead runs before ShowRecList, so the list is drawn only after the read
            // transaction has been closed.
            Transaction.EndRead();
         }

         // The list is only rebuilt when loading succeeded. Otherwise the caller gets false and
         // the failure is recorded in the trace.
         if (ok)
         {
            // show recording list
            ShowRecList();
         }
         return ok;
      }


      /// <summary>
      /// The row is added as one ListViewItem whose Text is the counter, followed by five subitems.
      /// Because the trace list is sorted, the new row is placed by its counter text rather than
      /// always at the end.
      /// </summary>
      public void DisplayMsg(string traceCounter, string dateTime, string text, string topic, string values, string line)
      {
      
          // Each row holds six values, one per trace column created in the constructor.
          if (m_ListViewTrace != null)
          {
             ListViewItem item =  new ListViewItem(traceCounter);
             item.SubItems.Add(dateTime);
             item.SubItems.Add(text);
             item.SubItems.Add(topic);
             item.SubItems.Add(values);
             item.SubItems.Add(line);
             m_ListViewTrace.Items.Add(item);
          }
          // resize columns
          int width = -2;
          // Only the first two trace columns are resized. The loop stops after index 1.
          for (int i = 0; i < m_ListViewTrace.Columns.Count; i++)
          {
             m_ListViewTrace.Columns[i].Width = width;

             if (i == 1)
             {
               break;
             }
          }
      }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer's component container is released, and only when disposing is
			// true. base.Dispose runs in both cases.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ShowRecordingForm));
			m_ListView = new System.Windows.Forms.ListView();
			m_ButtonSelect = new System.Windows.Forms.Button();
			m_ButtonAbort = new System.Windows.Forms.Button();
			m_ButtonComtradeInRec = new System.Windows.Forms.Button();
			m_ButtonGoBack = new System.Windows.Forms.Button();
			m_ButtonRunSession = new System.Windows.Forms.Button();
			m_ListViewTrace = new System.Windows.Forms.ListView();
			m_ButtonLoadInputData = new System.Windows.Forms.Button();
			m_ButtonRunDiagnostic = new System.Windows.Forms.Button();
			m_ButtonProduceResults = new System.Windows.Forms.Button();
			m_ButtonComtradeInJob = new System.Windows.Forms.Button();
			m_ButtonComtradeInSession = new System.Windows.Forms.Button();
			m_ButtonStoreResults = new System.Windows.Forms.Button();
			m_ButtonOutputIniFile = new System.Windows.Forms.Button();
			m_ButtonCreateReport = new System.Windows.Forms.Button();
			m_ButtonGetMainResult = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_ListView
			// 
			this.m_ListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_ListView.FullRowSelect = true;
			this.m_ListView.HideSelection = false;
			this.m_ListView.Location = new System.Drawing.Point(0, 0);
			this.m_ListView.MultiSelect = false;
			this.m_ListView.Name = "m_ListView";
			this.m_ListView.Size = new System.Drawing.Size(752, 373);
			this.m_ListView.TabIndex = 0;
			this.m_ListView.View = System.Windows.Forms.View.Details;
			// 
			// m_ButtonSelect
			// 
			this.m_ButtonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonSelect.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonSelect.Location = new System.Drawing.Point(760, 8);
			this.m_ButtonSelect.Name = "m_ButtonSelect";
			this.m_ButtonSelect.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonSelect.TabIndex = 2;
			this.m_ButtonSelect.Text = "Tefl Calculation";
			this.m_ButtonSelect.Click += new System.EventHandler(this.buttonSelectRec_Click);
			// 
			// m_ButtonAbort
			// 
			this.m_ButtonAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonAbort.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonAbort.Location = new System.Drawing.Point(760, 560);
			this.m_ButtonAbort.Name = "m_ButtonAbort";
			this.m_ButtonAbort.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonAbort.TabIndex = 15;
			this.m_ButtonAbort.Text = "Abort";
			this.m_ButtonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
			// 
			// m_ButtonComtradeInRec
			// 
			this.m_ButtonComtradeInRec.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonComtradeInRec.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonComtradeInRec.Location = new System.Drawing.Point(760, 64);
			this.m_ButtonComtradeInRec.Name = "m_ButtonComtradeInRec";
			this.m_ButtonComtradeInRec.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonComtradeInRec.TabIndex = 5;
			this.m_ButtonComtradeInRec.Text = "Export to Comtrade";
			this.m_ButtonComtradeInRec.Click += new System.EventHandler(this.buttonComtradeInRec_Click);
			// 
			// m_ButtonGoBack
			// 
			this.m_ButtonGoBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonGoBack.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonGoBack.Location = new System.Drawing.Point(760, 496);
			this.m_ButtonGoBack.Name = "m_ButtonGoBack";
			this.m_ButtonGoBack.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonGoBack.TabIndex = 14;
			this.m_ButtonGoBack.Text = "Go back";
			this.m_ButtonGoBack.Click += new System.EventHandler(this.buttonGoBack_Click);
			// 
			// m_ButtonRunSession
			// 
			this.m_ButtonRunSession.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonRunSession.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonRunSession.Location = new System.Drawing.Point(760, 8);
			this.m_ButtonRunSession.Name = "m_ButtonRunSession";
			this.m_ButtonRunSession.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonRunSession.TabIndex = 4;
			this.m_ButtonRunSession.Text = "Run session";
			this.m_ButtonRunSession.Click += new System.EventHandler(this.buttonRunSession_Click);
			// 
			// m_ListViewTrace
			// 
			this.m_ListViewTrace.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_ListViewTrace.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ListViewTrace.FullRowSelect = true;
			this.m_ListViewTrace.Location = new System.Drawing.Point(0, 384);
			this.m_ListViewTrace.MultiSelect = false;
			this.m_ListViewTrace.Name = "m_ListViewTrace";
			this.m_ListViewTrace.Size = new System.Drawing.Size(752, 224);
			this.m_ListViewTrace.Sorting = System.Windows.Forms.SortOrder.Descending;
			this.m_ListViewTrace.TabIndex = 1;
			this.m_ListViewTrace.View = System.Windows.Forms.View.Details;
			// 
			// m_ButtonLoadInputData
			// 
			this.m_ButtonLoadInputData.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonLoadInputData.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonLoadInputData.Location = new System.Drawing.Point(760, 120);
			this.m_ButtonLoadInputData.Name = "m_ButtonLoadInputData";
			this.m_ButtonLoadInputData.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonLoadInputData.TabIndex = 8;
			this.m_ButtonLoadInputData.Text = "Load input data";
			this.m_ButtonLoadInputData.Click += new System.EventHandler(this.buttonLoadInputData_Click);
			// 
			// m_ButtonRunDiagnostic
			// 
			this.m_ButtonRunDiagnostic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonRunDiagnostic.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonRunDiagnostic.Location = new System.Drawing.Point(760, 176);
			this.m_ButtonRunDiagnostic.Name = "m_ButtonRunDiagnostic";
			this.m_ButtonRunDiagnostic.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonRunDiagnostic.TabIndex = 9;
			this.m_ButtonRunDiagnostic.Text = "Run diagnostic";
			this.m_ButtonRunDiagnostic.Click += new System.EventHandler(this.buttonRunDiagnostic_Click);
			// 
			// m_ButtonProduceResults
			// 
			this.m_ButtonProduceResults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonProduceResults.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonProduceResults.Location = new System.Drawing.Point(760, 232);
			this.m_ButtonProduceResults.Name = "m_ButtonProduceResults";
			this.m_ButtonProduceResults.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonProduceResults.TabIndex = 10;
			this.m_ButtonProduceResults.Text = "Produce results";
			this.m_ButtonProduceResults.Click += new System.EventHandler(this.buttonProduceResults_Click);
			// 
			// m_ButtonComtradeInJob
			// 
			this.m_ButtonComtradeInJob.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonComtradeInJob.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonComtradeInJob.Location = new System.Drawing.Point(760, 64);
			this.m_ButtonComtradeInJob.Name = "m_ButtonComtradeInJob";
			this.m_ButtonComtradeInJob.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonComtradeInJob.TabIndex = 5;
			this.m_ButtonComtradeInJob.Text = "Export to Comtrade";
			this.m_ButtonComtradeInJob.Click += new System.EventHandler(this.buttonComtradeInJob_Click);
			// 
			// m_ButtonComtradeInSession
			// 
			this.m_ButtonComtradeInSession.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonComtradeInSession.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonComtradeInSession.Location = new System.Drawing.Point(760, 64);
			this.m_ButtonComtradeInSession.Name = "m_ButtonComtradeInSession";
			this.m_ButtonComtradeInSession.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonComtradeInSession.TabIndex = 7;
			this.m_ButtonComtradeInSession.Text = "Export to Comtrade";
			this.m_ButtonComtradeInSession.Click += new System.EventHandler(this.buttonComtradeInSession_Click);
			// 
			// m_ButtonStoreResults
			// 
			this.m_ButtonStoreResults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonStoreResults.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonStoreResults.Location = new System.Drawing.Point(760, 400);
			this.m_ButtonStoreResults.Name = "m_ButtonStoreResults";
			this.m_ButtonStoreResults.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonStoreResults.TabIndex = 13;
			this.m_ButtonStoreResults.Text = "Store results";
			this.m_ButtonStoreResults.Click += new System.EventHandler(this.buttonStoreResults_Click);
			// 
			// m_ButtonOutputIniFile
			// 
			this.m_ButtonOutputIniFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonOutputIniFile.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonOutputIniFile.Location = new System.Drawing.Point(760, 8);
			this.m_ButtonOutputIniFile.Name = "m_ButtonPsdIniFile";
			this.m_ButtonOutputIniFile.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonOutputIniFile.TabIndex = 6;
			this.m_ButtonOutputIniFile.Text = "Create PSD.ini";
			this.m_ButtonOutputIniFile.Click += new System.EventHandler(this.buttonCreatePsdIniFile_Click);
			// 
			// m_ButtonCreateReport
			// 
			this.m_ButtonCreateReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonCreateReport.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonCreateReport.Location = new System.Drawing.Point(760, 344);
			this.m_ButtonCreateReport.Name = "m_ButtonCreateReport";
			this.m_ButtonCreateReport.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonCreateReport.TabIndex = 12;
			this.m_ButtonCreateReport.Text = "Create report";
			this.m_ButtonCreateReport.Click += new System.EventHandler(this.buttonCreateReport_Click);
			// 
			// m_ButtonGetMainResult
			// 
			this.m_ButtonGetMainResult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ButtonGetMainResult.Cursor = System.Windows.Forms.Cursors.Hand;
			this.m_ButtonGetMainResult.Location = new System.Drawing.Point(760, 288);
			this.m_ButtonGetMainResult.Name = "m_ButtonGetMainResult";
			this.m_ButtonGetMainResult.Size = new System.Drawing.Size(96, 48);
			this.m_ButtonGetMainResult.TabIndex = 11;
			this.m_ButtonGetMainResult.Text = "Get main result";
			this.m_ButtonGetMainResult.Click += new System.EventHandler(this.buttonGetMainResult_Click);
			// 
			// ShowRecordingForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(872, 613);
			this.Controls.Add(this.m_ButtonGetMainResult);
			this.Controls.Add(this.m_ButtonCreateReport);
			this.Controls.Add(this.m_ButtonStoreResults);
			this.Controls.Add(this.m_ListViewTrace);
			this.Controls.Add(this.m_ButtonGoBack);
			this.Controls.Add(this.m_ButtonAbort);
			this.Controls.Add(this.m_ListView);
			this.Controls.Add(this.m_ButtonSelect);
			this.Controls.Add(this.m_ButtonRunSession);
			this.Controls.Add(this.m_ButtonProduceResults);
			this.Controls.Add(this.m_ButtonRunDiagnostic);
			this.Controls.Add(this.m_ButtonComtradeInRec);
			this.Controls.Add(this.m_ButtonLoadInputData);
			this.Controls.Add(this.m_ButtonComtradeInJob);
			this.Controls.Add(this.m_ButtonComtradeInSession);
			this.Controls.Add(this.m_ButtonOutputIniFile);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ShowRecordingForm";
			this.Text = "Recording";
			this.Closed += new System.EventHandler(this.buttonClosed_Click);
			this.ResumeLayout(false);

		}
		#endregion

      ////////////////////////////////////////////////////////////////////////////////////////////////

      private void ShowRecList()
      {
         // The view must be set before ShowButtons, because ShowButtons picks its buttons by
         // m_ViewStep.
         m_ViewStep = m_RecView;

         // Init and Go back both reach the record view through this method, and either way Select,
         // its Comtrade export and Abort come out enabled.
         ShowButtons(true);
 
         // create list-views
         m_ListView.BeginUpdate();
         // ListView.Clear removes the columns as well as the items, so the columns are added again
         // on every call and never pile up.
         m_ListView.Clear();
         int width = -2;
         string label;

        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/RecTable/RowNames/RowNumber");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Right);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/RecTable/RowNames/DateTime");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/RecTable/RowNames/DeviceName");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/RecTable/RowNames/RecordId");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/RecTable/RowNames/DeviceId");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/RecTable/RowNames/EventId");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/RecTable/RowNames/SubstationName");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/RecTable/RowNames/ElementName");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/RecTable/RowNames/Conclusion");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
 
         // i walks m_RecList in stored order and lineNo stays one ahead of it, so the first
         // recording is shown as row 1.
         int i = 0;
         int lineNo = 1;
         while(i < this.m_RecList.Count)
         {
            ListViewItem item =  new ListViewItem(lineNo.ToString());    // row

            Recording rec = (Recording) this.m_RecList[i];
            // The element names are taken from the feeder of the first analog channel. A recording
            // without analog channels keeps the names read from the database.
            if(rec.m_AnalogRecChannelList.Count > 0)
            {
               // get FeederElementId from first Channel
               AnalogRecordingChannel analogRecordingChannel = (AnalogRecordingChannel) rec.m_AnalogRecChannelList[0];
               // This runs before the cells below are filled, so the element and substation cells
               // show whatever SetElementNames left on the Recording.
               rec.SetElementNames(analogRecordingChannel.FeederId, 0);
            }
            item.SubItems.Add(rec.TimeString);    
            item.SubItems.Add(rec.DeviceName);    
            item.SubItems.Add(rec.RecordId.ToString());    
            item.SubItems.Add(rec.DeviceId.ToString());    
            item.SubItems.Add(rec.EventId.ToString());    
            item.SubItems.Add(rec.SubstationName);    
            item.SubItems.Add(rec.ElementName);    
            // Each row has nine values, matching the nine columns added above in the same order.
            item.SubItems.Add(rec.Conclusion);    
            // The Recording is kept in the row so the record-view buttons can read it back from
            // the focused item.
            item.Tag = rec;

            m_ListView.Items.Add(item);
            i += 1;
            lineNo += 1;
         }
         // resize columns
         for (int n = 0; n < m_ListView.Columns.Count; n++)
         {
            // A width of -2 makes Windows Forms size each column to its header text.
            m_ListView.Columns[n].Width = width;
         }
         m_ListView.EndUpdate();
      }

      ////////////////////////////////////////////////////////////////////////////////////////////////

      private void ShowColumName()
      {
         // ListViewColumn
         int width = -2;
         // Ten job columns are added without clearing first, so callers must Clear the list
         // beforehand, as ShowJobList and ShowSession do. Their order fixes the subitem indexes: 0
         // is the row number, 1 the session number, 2 the local record id, 3 to 5 the local
         // device, element and substation, and 6 to 9 the same four values for the remote record.
         string label;

        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/JobTable/RowNames/RowNumber");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Right);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/JobTable/RowNames/SessionNumber");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Right);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/JobTable/RowNames/RecId");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/JobTable/RowNames/DeviceName");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/JobTable/RowNames/ElementName");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/JobTable/RowNames/SubstationName");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);

        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/JobTable/RowNames/RemoteRecId");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/JobTable/RowNames/RemoteDeviceName");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/JobTable/RowNames/RemoteElementName");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);
        label  = TeflAgentFrame.GetResText("##/Resources/TestUIView/JobTable/RowNames/RemoteSubstationName");
        m_ListView.Columns.Add(label, width, HorizontalAlignment.Left);

      }

     ////////////////////////////////////////////////////////////////////////////////////////////////

      private void ShowJobList(int viewMode)
      {
         // The repository is loaded for m_RecordId, so callers set that field first. Select does
         // this before calling, and Go back reuses whatever the field holds at that moment, which
         // buttonComtradeInJob_Click may have replaced with a job row's record id.
         RecordingRepository rec = new RecordingRepository();

         rec.Load(m_RecordId);

         // A new JobManager is built from the freshly loaded repository on every call.
         JobManager jobs = null;
                 
         if (jobs == null)
         {
            jobs = new JobManager();
         }
         // Initialize receives the repository by ref, and the value limit is checked right after
         // it, before any row is built.
         jobs.Initialize(ref rec);

         // When the value limit is reached this returns before m_ViewStep changes and before the
         // list is cleared. The previous view and its buttons stay as they were.
         if (jobs.IsLimitedValuesReached ())
         {
           string s = "";

           s = TeflAgentFrame.GetResText("##/Resources/Recording/LimitedValuesReached/ToManyValues");

           TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::ShowJobList", "", "");

           // The same text also goes to the trace at Medium. MessageBox.Show blocks until the user
           // closes the box, and only then does the method return.
           MessageBox.Show(this, s);
           return;
         }
         // viewMode becomes the step, and both callers pass m_JobView.
         m_ViewStep = viewMode;
            // create ListView
         m_ListView.BeginUpdate();
         m_ListView.Clear();
         ShowColumName();

         int i = 0;
         int lineNo = 1;
         string sessionNo;
         // GetJobsSize is read again on every pass, and rows are numbered from 1 as in the
         // recording list.
         while(i < jobs.GetJobsSize())
         {
             ListViewItem item = new ListViewItem(lineNo.ToString());    // row
             Job job = new Job(0, 0, 0);
             job = jobs.GetJob(i);

             sessionNo = "";
             // Every row shows the same session number, taken from the current session. The cell
             // is empty while no session exists.
             if (m_Session != null)
             {
                 sessionNo = m_Session.SessionNumber.ToString();
             }

             item.SubItems.Add(sessionNo);
             item.SubItems.Add(job.JobRec.RecordId.ToString());
             item.SubItems.Add(job.JobRec.DeviceName);
             item.SubItems.Add(job.JobRec.ElementName);
             item.SubItems.Add(job.JobRec.SubstationName);
             // The remote columns are only filled when a remote record exists (id > 0). Rows
             // without one carry fewer subitems than there are columns.
             if (job.RemoteJobRec.RecordId > 0)
             {
                 item.SubItems.Add(job.RemoteJobRec.RecordId.ToString());
                 item.SubItems.Add(job.RemoteJobRec.DeviceName);
                 item.SubItems.Add(job.RemoteJobRec.ElementName);
                 item.SubItems.Add(job.RemoteJobRec.SubstationName);
             }
             // The Job is kept in the row so buttonRunSession_Click can read it back from the
             // focused item.
             item.Tag = job;
             m_ListView.Items.Add(item);
             i += 1;
             lineNo += 1;
         }

         // resize columns
         int width = -2;
         for (int n = 0; n < m_ListView.Columns.Count; n++)
         {
            m_ListView.Columns[n].Width = width;
         }

         m_ListView.EndUpdate();
      }

      ////////////////////////////////////////////////////////////////////////////////////////////////

      private void ShowSession(ref Job job)
      {
         // Unlike ShowJobList, this sets the step with no early return, and its session number
         // cell comes from job.SessionNumber rather than from m_Session.
         m_ViewStep = m_SessionView;

         // create ListView
         m_ListView.BeginUpdate();
         m_ListView.Clear();
         ShowColumName();

         // The session view shows exactly one row, for the job the session was created from.
         ListViewItem item = new ListViewItem("1");    // row
         item.SubItems.Add(job.SessionNumber.ToString());
         item.SubItems.Add(job.JobRec.RecordId.ToString());
         item.SubItems.Add(job.JobRec.DeviceName);
         item.SubItems.Add(job.JobRec.ElementName);
         item.SubItems.Add(job.JobRec.SubstationName);
         if (job.RemoteJobRec.RecordId > 0)
         {
            item.SubItems.Add(job.RemoteJobRec.RecordId.ToString());
            item.SubItems.Add(job.RemoteJobRec.DeviceName);
            item.SubItems.Add(job.RemoteJobRec.ElementName);
            item.SubItems.Add(job.RemoteJobRec.SubstationName);
         }
         // The Tag again holds the Job, but the session buttons work through m_Session and
         // m_ResultManager and only check that a row is selected. Because a freshly added row is
         // not selected, each session button shows the select-item message until the user clicks
         // this one row.
         item.Tag = job;
         m_ListView.Items.Add(item);

         // resize columns
         int width = -2;
         for (int n = 0; n < m_ListView.Columns.Count; n++)
         {
            m_ListView.Columns[n].Width = width;
         }

         m_ListView.EndUpdate();
      }

      ////////////////////////////////////////////////////////////////////////////////////////////////
   
      private void ShowButtons(bool buttonsActive)
      {
         // buttonsActive changes only Enabled, and which buttons are visible depends on m_ViewStep
         // alone. Callers pass false before long work and true afterwards, and that second call
         // enables the buttons of whatever step is current by then.
         switch(m_ViewStep)
         {
            case m_RecView:
               m_ButtonSelect.Show();
               m_ButtonComtradeInRec.Show();

               // Abort is visible in every view. Only its enabled state follows buttonsActive.
               if (buttonsActive)
               {
                  m_ButtonSelect.Enabled = true;
                  m_ButtonComtradeInRec.Enabled = true;
                  m_ButtonAbort.Enabled = true;
               }
               else
               {
                  m_ButtonSelect.Enabled = false;
                  m_ButtonComtradeInRec.Enabled = false;
                  m_ButtonAbort.Enabled = false;
               }

               // Several buttons share a location: Select, Run session and Create PSD.ini all sit
               // at (760, 8), and the three Comtrade buttons sit at (760, 64). Hiding the buttons
               // of the other views is what keeps them from covering each other.
               m_ButtonGoBack.Hide();
               m_ButtonComtradeInJob.Hide();
               m_ButtonRunSession.Hide();

               m_ButtonLoadInputData.Hide();
               m_ButtonRunDiagnostic.Hide();
               m_ButtonProduceResults.Hide();
               m_ButtonComtradeInSession.Hide();
               m_ButtonStoreResults.Hide();
               m_ButtonOutputIniFile.Hide();
               m_ButtonGetMainResult.Hide();
               m_ButtonCreateReport.Hide();
               break;
            // The job view shows Go back, its own Comtrade export and Run session, and hides every
            // record-view and session-view button.
            case m_JobView:
               m_ButtonGoBack.Show();
               m_ButtonComtradeInJob.Show();
               m_ButtonRunSession.Show();

               if (buttonsActive)
               {
                  m_ButtonGoBack.Enabled = true;
                  m_ButtonComtradeInJob.Enabled = true;
                  m_ButtonRunSession.Enabled = true;
                  m_ButtonAbort.Enabled = true;
               }
               else
               {
                  m_ButtonGoBack.Enabled = false;
                  m_ButtonComtradeInJob.Enabled = false;
                  m_ButtonRunSession.Enabled = false;
                  m_ButtonAbort.Enabled = false;
               }

               m_ButtonSelect.Hide();
               m_ButtonComtradeInRec.Hide();

               m_ButtonLoadInputData.Hide();
               m_ButtonRunDiagnostic.Hide();
               m_ButtonProduceResults.Hide();
               m_ButtonComtradeInSession.Hide();
               m_ButtonStoreResults.Hide();
               m_ButtonOutputIniFile.Hide();
               m_ButtonGetMainResult.Hide();
               m_ButtonCreateReport.Hide();
               break;
            // The session view shows Go back and eight session buttons. Its Comtrade and PSD.ini
            // buttons sit where the job view's export and Run session buttons were.
            case m_SessionView:
               m_ButtonGoBack.Show();
               m_ButtonLoadInputData.Show();
               m_ButtonRunDiagnostic.Show();
               m_ButtonProduceResults.Show();
               m_ButtonComtradeInSession.Show();
               m_ButtonStoreResults.Show();
               m_ButtonOutputIniFile.Show();
               m_ButtonGetMainResult.Show();
               m_ButtonCreateReport.Show();

               if (buttonsActive)
               {
                  m_ButtonGoBack.Enabled = true;
                  m_ButtonLoadInputData.Enabled = true;
                  m_ButtonRunDiagnostic.Enabled = true;
                  m_ButtonProduceResults.Enabled = true;
                  m_ButtonComtradeInSession.Enabled = true;
                  m_ButtonAbort.Enabled = true;
                  m_ButtonStoreResults.Enabled = true;
                  m_ButtonOutputIniFile.Enabled = true;
                  m_ButtonGetMainResult.Enabled = true;
                  m_ButtonCreateReport.Enabled = true;
               }
               else
               {
                  m_ButtonGoBack.Enabled = false;
                  m_ButtonLoadInputData.Enabled = false;
                  m_ButtonRunDiagnostic.Enabled = false;
                  m_ButtonProduceResults.Enabled = false;
                  m_ButtonComtradeInSession.Enabled = false;
                  m_ButtonAbort.Enabled = false;
                  m_ButtonStoreResults.Enabled = false;
                  m_ButtonOutputIniFile.Enabled = false;
                  m_ButtonGetMainResult.Enabled = false;
                  m_ButtonCreateReport.Enabled = false;
               }

               m_ButtonSelect.Hide();
               m_ButtonComtradeInRec.Hide();
               m_ButtonComtradeInJob.Hide();
               m_ButtonRunSession.Hide();
               break;

            // This branch runs only for a step outside 0 to 2. It hides nine buttons and leaves
            // Abort as it was.
            default:
               m_ButtonSelect.Hide();
               m_ButtonGoBack.Hide();
               m_ButtonComtradeInRec.Hide();
               m_ButtonComtradeInJob.Hide();
               m_ButtonRunSession.Hide();
               m_ButtonLoadInputData.Hide();
               m_ButtonRunDiagnostic.Hide();
               m_ButtonProduceResults.Hide();
               m_ButtonComtradeInSession.Hide();
               break;
         }
      }

      /// <summary>
      /// ShowButtons runs again after the switch, so the buttons of the view just entered end up
      /// enabled.
      /// </summary>
      private void buttonGoBack_Click(object sender, System.EventArgs e)
      {
         // The views are numbered 0, 1 and 2 in the order the user moves through them, so stepping
         // back is just a decrement. The view constants must stay consecutive and in this order.
         // Session view returns to the job list, and the job list returns to the recording list.
         m_ViewStep--;

         // Go back is hidden in the record view, so when it is clicked the step was 1 or 2, and
         // after the decrement the switch sees 0 or 1.
         switch(m_ViewStep)
         {
            case m_RecView:
               ShowRecList();
               break;
            case m_JobView:
               // The job list is rebuilt before the session is ended, so its session number cells
               // still show the number of the session being left.
               ShowButtons(false);
               ShowJobList(m_JobView);
               ShowButtons(true);

               // für die Neuberechnung
               if (m_Session != null && m_ResultManager != null)
               {
                  // EndSession comes before CloseSession, both with the result manager, and only
                  // when both fields are set. The runtime folder is deleted whenever a session
                  // exists.
                  m_Session.EndSession(ref m_ResultManager);
                  m_Session.CloseSession(ref m_ResultManager);
               }
               if (m_Session != null)
               {
                  m_Session.DeleteRuntimeFolder();
               }
               // Once all three fields are cleared, the next job list rebuild leaves the session
               // number cells empty. The session buttons also take their trace-only path until Run
               // session runs again.
               m_Session = null;
               m_ResultManager = null;
               m_MainResult = null;
               // GC.Collect runs after the last references held here are dropped, so the old
               // Session and ResultManager can be collected in that pass.
               GC.Collect();
               break;

            case m_SessionView:
               break;
         }
         ShowButtons(true);
      }

      /// <summary>
      /// Abort ends the whole application, not just this form.
      /// </summary>
      private void buttonAbort_Click(object sender, System.EventArgs e)
      {

      
        // Tracing comes first, then the teardown and the End status. The Close that follows raises
        // Closed, so buttonClosed_Click runs next, finds the fields already null, skips the
        // teardown, and traces and writes the status again.
        string s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonAbort");
        TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonAbort_Click", "", "");



         // The session is only ended and closed while in session view. The runtime folder is still
         // removed whenever a session exists.
         if (m_ViewStep == m_SessionView && m_Session != null && m_ResultManager != null)
         {
            m_Session.EndSession(ref m_ResultManager);
            m_Session.CloseSession(ref m_ResultManager);
         }

         if (m_Session != null)
         {
            m_Session.DeleteRuntimeFolder();
         }
         // With the fields cleared first, buttonClosed_Click finds no session to end if it runs
         // during shutdown.
         m_Session = null;
         m_ResultManager = null;
         m_MainResult = null;

         // System-Garbage-Collector "explizit" aufrufen
         GC.Collect();

         // The status is written before the window closes, so it is recorded even though every
         // open form closes right after.
         TeflAgentFrame.WriteIniValue("Application", "Status", "End");

         // Closing this dialog ends the run, and StartCalc then closes all open windows. An
         // Application.Exit from within the dialog's loop would, under Mono, leave the main loop
         // of the program waiting.
         Close();
      }

      /// <summary>
      /// This runs when the form closes, including after Application.Exit.
      /// </summary>
      private void buttonClosed_Click(object sender, System.EventArgs e)
      {
          // This handler is wired to the form's Closed event in InitializeComponent, so it runs
          // after Abort and after any other way the window closes. After Abort, only this trace
          // entry and the second End status are written here.
          string s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonClosed");
          TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonClosed_Click", "", "");

         // Unlike Abort, this tears down whatever session exists, whatever the current view.
         if (m_Session != null && m_ResultManager != null)
         {
            m_Session.EndSession(ref m_ResultManager);
            m_Session.CloseSession(ref m_ResultManager);
         }

         if (m_Session != null)
         {
            m_Session.DeleteRuntimeFolder();
         }
         m_Session = null;
         m_ResultManager = null;
         m_MainResult = null;

         // System-Garbage-Collector "explizit" aufrufen
         GC.Collect();

         // The status is written on every close, whether or not a session existed.
         TeflAgentFrame.WriteIniValue("Application", "Status", "End");
      }

      private void buttonSelectRec_Click(object sender, System.EventArgs e)
      {
          string s;
          string msgType;
         ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
         // Every handler that acts on a row first checks the selection count and shows the same
         // select-item message box when nothing is selected.
         if (SelectedItems.Count < 1)
         {
        	s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
        	msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
            MessageBox.Show(this, s, msgType);
            return;
         }
         // The cast to Recording holds only in the record view, which is the only view where this
         // button is shown.
         Recording rec = (Recording) m_ListView.FocusedItem.Tag;

         // m_RecordId must be set before ShowJobList, which loads the repository for this id.
         m_RecordId = rec.RecordId;
    

        s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonSelectRec");
        // The resource text is used as a format string, with the record id passed as argument 0.
        // info carries the id again in "RecId:" form for the trace's extra field.
        string param = string.Format (s, m_RecordId);
        string info = string.Format("RecId:{0}", m_RecordId);

        TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, param, "ShowRecordingForm::buttonSelectRec_Click", info , "");

         // Disabling the buttons around ShowJobList keeps them from being clicked while the job
         // list loads. The second call enables the buttons of whichever view ShowJobList left
         // active.
         ShowButtons(false);
         ShowJobList(m_JobView);
         ShowButtons(true);
      }

      private void buttonComtradeInRec_Click(object sender, System.EventArgs e)
      {
          string s;
          string msgType;
          ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
          if (SelectedItems.Count < 1)
          {
              s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
              msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
              MessageBox.Show(this, s, msgType);
              return;
          }

          JobManager jobs = null;
          Recording rec = (Recording) m_ListView.FocusedItem.Tag;
          // This sets m_RecordId without changing the view, so later trace messages use this
          // record until Select sets the field again.
          this.m_RecordId = rec.RecordId;


          s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonExportComtrade");
          string param = string.Format (s, m_RecordId);
          string info = string.Format("RecId:{0}", m_RecordId);

          TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, param, "ShowRecordingForm::buttonComtradeInRec_Click", info , "");



          // This loads the same repository and applies the same limit check as ShowJobList.
          // Instead of building rows, it hands the repository to the JobManager instance's
          // ExportComtrade.
          RecordingRepository repository = new RecordingRepository();
          repository.Load(m_RecordId);

          if (jobs == null)
          {
              jobs = new JobManager();
          }
          jobs.Initialize(ref repository);

          // Export is refused when the value limit is reached, and the user is told why in a
          // message box.
          if (jobs.IsLimitedValuesReached ())
          {
        	s  = TeflAgentFrame.GetResText("##/Resources/Recording/LimitedValuesReached/ToManyValues");

              TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonComtradeInRec_Click", "", "");
 
              MessageBox.Show(this, s);
              return;
          }

          jobs.ExportComtrade (ref repository);
      }
    private void buttonComtradeInJob_Click(object sender, System.EventArgs e)
    {
        string s;
        string msgType;
        ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
        if (SelectedItems.Count < 1)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
            msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
            MessageBox.Show(this, s, msgType);
            return;
        }

        // Column 2 of a job row is the local record id, because ShowColumName puts row number,
        // session number and then RecId first. The remote record id is never read here.
        m_RecordId = Convert.ToInt32(m_ListView.FocusedItem.SubItems[2].Text);
        // Only the selected job is exported, from the Job kept in its row.
        Job job = (Job)m_ListView.FocusedItem.Tag;


        s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonExportComtrade");
        string param = string.Format (s, m_RecordId);
        string info = string.Format("RecId:{0}", m_RecordId);

        TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, param, "ShowRecordingForm::buttonComtradeInJob_Click", info , "");



        // The static JobManager.ExportComtrade takes only the row's Job by ref, and no repository
        // is loaded here, unlike the record view's export.
        JobManager.ExportComtrade(ref job);
    }

    private void buttonRunSession_Click(object sender, System.EventArgs e)
    {
        string s = "";

        // These handlers fetch the singleton without using it further.
        ResourceManager ressources = ResourceManager.Singleton;

        ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
        if (SelectedItems.Count < 1)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
            string msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
            MessageBox.Show(this, s, msgType);
            return;
        }

        // Buttons are disabled while the session is created and enabled again on both exit paths.
        ShowButtons(false);

        s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonCreateSession");
        // m_RecordId still holds the record chosen in the recording list or by the last export.
        string param = string.Format (s, m_RecordId);
        string info = string.Format("RecId:{0}", m_RecordId);

        TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, param, "ShowRecordingForm::buttonRunSession_Click", info , "");

        Job job = (Job)m_ListView.FocusedItem.Tag;

        // Create session
        m_Session = new Session();
        m_ResultManager = new ResultManager();

        // The session is created from the Job stored in the focused row, so this only works while
        // the job list is shown.
        m_Session.CreateSession(ref job);

        // If Initialize fails, the view stays on the job list. m_Session and m_ResultManager
        // remain assigned, so Go back, Abort and closing still tear them down.
        if ( !  m_Session.Initialize(ref m_ResultManager))
        {
          ShowButtons(true);
          return;
        }

        // Only after a successful Initialize does the view move to the single-row session list for
        // the same Job.
        ShowSession(ref job);
        ShowButtons(true);
    }

    private void buttonCreatePsdIniFile_Click(object sender, System.EventArgs e)
    {
        string s = "";

        ResourceManager ressources = ResourceManager.Singleton;

        ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
        if (SelectedItems.Count < 1)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
            string msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
            MessageBox.Show(this, s, msgType);
            return;
        }
 
        // The session steps require a session created by Run session. Without one, the click is
        // only written to the trace and no message is shown.
        if (m_Session != null)
        {

            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonCreatePsdIniFile");
            string param = string.Format (s, m_RecordId);
            string info = string.Format("RecId:{0}", m_RecordId);

            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, param, "ShowRecordingForm::buttonCreatePsdIniFile_Click", info , "");

            ShowButtons(false);
            // CreatePsdIniFile is called with no result manager, unlike the load, diagnostic and
            // produce steps.
            m_Session.CreatePsdIniFile();
            ShowButtons(true);
        }
        else
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonInvalid");
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonComtradeInSession_Click", "" , "");
        }
    }

    private void buttonComtradeInSession_Click(object sender, System.EventArgs e)
    {
        string s;


        ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
        if (SelectedItems.Count < 1)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
            string msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
            MessageBox.Show(this, s, msgType);
            return;
        }


        if (m_Session != null)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonExportComtrade");
            string param = string.Format (s, m_RecordId);
            string info = string.Format("RecId:{0}", m_RecordId);

            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, param, "ShowRecordingForm::buttonComtradeInSession_Click", info , "");



            ShowButtons(false);
            // The session exports on its own, with no Job or repository passed in, unlike the two
            // list-view exports.
            m_Session.ExportComtrade();
            ShowButtons(true);
        }
        else
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonInvalid");
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonComtradeInSession_Click", "" , "");
        }
    }

    private void buttonLoadInputData_Click(object sender, System.EventArgs e)
    {
        string s;

        ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
        if (SelectedItems.Count < 1)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
            string msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
            MessageBox.Show(this, s, msgType);
            return;
        }


        if (m_Session != null)
        {

            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonLoadInputData");
            string param = string.Format (s, m_RecordId);
            string info = string.Format("RecId:{0}", m_RecordId);

            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, param, "ShowRecordingForm::buttonLoadInputData_Click", info , "");


            ShowButtons(false);
            // The session buttons sit top to bottom as Create PSD.ini, Export Comtrade, Load input
            // data, Run diagnostic, Produce results, Get main result, Create report and Store
            // results. This step and the next two pass m_ResultManager by ref.
            m_Session.LoadInputData(ref m_ResultManager);
            ShowButtons(true);
        }
        else
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonInvalid");
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonComtradeInSession_Click", "" , "");
        }
    }

    private void buttonRunDiagnostic_Click(object sender, System.EventArgs e)
    {
        string s;

        ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
        if (SelectedItems.Count < 1)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
            string msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
            MessageBox.Show(this, s, msgType);
            return;
        }

        if (m_Session != null)
        {

            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonRunDiagnostic");
            string param = string.Format (s, m_RecordId);
            string info = string.Format("RecId:{0}", m_RecordId);

            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, param, "ShowRecordingForm::buttonRunDiagnostic_Click", info , "");


            ShowButtons(false);
            // Same guard and bracketing as Load input data, with RunDiagnostic called on the
            // session and given the result manager by ref.
            m_Session.RunDiagnostic(ref m_ResultManager);
            ShowButtons(true);
        }
        else
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonInvalid");
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonComtradeInSession_Click", "" , "");
        }
    }

    private void buttonProduceResults_Click(object sender, System.EventArgs e)
    {
        string s;

        ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
        if (SelectedItems.Count < 1)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
            string msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
            MessageBox.Show(this, s, msgType);
            return;
        }

        if (m_Session != null)
        {

            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonProduceResults");
            string param = string.Format (s, m_RecordId);
            string info = string.Format("RecId:{0}", m_RecordId);

            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, param, "ShowRecordingForm::buttonProduceResults_Click", info , "");


            ShowButtons(false);
            // PickUpResults sets no field of this form. Get main result reads from m_ResultManager
            // afterwards.
            m_Session.PickUpResults(ref m_ResultManager);
            ShowButtons(true);
        }
        else
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonInvalid");
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonComtradeInSession_Click", "" , "");
        }
    }

    private void buttonGetMainResult_Click(object sender, System.EventArgs e)
    {
        string s;

        ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
        if (SelectedItems.Count < 1)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
            string msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
            MessageBox.Show(this, s, msgType);
            return;
        }

        // The main result comes from the result manager, which exists from Run session until the
        // session is torn down.
        if (m_ResultManager != null)
        {
            // Unlike the session steps, this trace carries no record id and no info field.
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonGetMainResult");
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonGetMainResult_Click", "" , "");

            ShowButtons(false);
            // The main result is kept in m_MainResult, and Create report needs it to have been
            // fetched first.
            m_MainResult = m_ResultManager.GetMainResult();
            ShowButtons(true);
        }
        else
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonInvalid");
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonComtradeInSession_Click", "" , "");
        }
    }

    private void buttonCreateReport_Click(object sender, System.EventArgs e)
    {
        string s;

        ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
        if (SelectedItems.Count < 1)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
            string msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
            MessageBox.Show(this, s, msgType);
            return;
        }

        // A report needs a main result fetched by Get main result. Otherwise the click is only
        // traced.
        if (m_MainResult != null)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonCreateReport");
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonCreateReport_Click", "" , "");

            ShowButtons(false);
            // The second argument asks CreateAsciiReport to open the ASCII report once it is
            // written.
            bool openAscii = true;
             // m_MainResult is passed by ref, so CreateAsciiReport is able to replace the result
             // this form holds.
             m_ResultManager.CreateAsciiReport (ref m_MainResult, openAscii);
            ShowButtons(true);
        }
        else
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonInvalid");
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonComtradeInSession_Click", "" , "");
        }
    }

    private void buttonStoreResults_Click(object sender, System.EventArgs e)
    {
        string s;

        ListView.SelectedListViewItemCollection SelectedItems = this.m_ListView.SelectedItems;
        if (SelectedItems.Count < 1)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Info");
            string msgType = TeflAgentFrame.GetResText("##/Resources/TestUIView/MessageBox/SelectItem/Caption");
            MessageBox.Show(this, s, msgType);
            return;
        }

        // Storing is guarded by the result manager alone, and it passes whatever m_MainResult
        // currently holds.
        if (m_ResultManager != null)
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonStoreResults");
            string param = string.Format (s, m_RecordId);
            string info = string.Format("RecId:{0}", m_RecordId);

            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, param, "ShowRecordingForm::buttonStoreResults_Click", info , "");


            ShowButtons(false);
            // Store also receives m_MainResult by ref, and the field is null if Get main result
            // has not run since the last teardown.
            m_ResultManager.Store (ref m_MainResult);
            ShowButtons(true);
        }
        else
        {
            s = TeflAgentFrame.GetResText("##/Resources/TestUIView/ClickButtonInvalid");
            TeflAgentFrame.Trace((int) TeflAgentFrame.TraceLevels.Medium, (int) TeflAgentFrame.TraceType.ResultManager, s, "ShowRecordingForm::buttonComtradeInSession_Click", "" , "");
        }
    }
    }
}
