/*
 * Carries one request: its context, input data, result, status and any captured exception, typed
 * by RequestType. A new request starts as InProcess, and whoever handles it sets Status, Result
 * and, on failure, Exception. The type is fixed at construction while every other member stays
 * writable. The nested decision data describes a dialog's caption, message, help text, buttons and
 * chosen result. Both classes format themselves into a single line of text.
 */
using System;
using System.Windows.Forms;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	public sealed class RequestObject
	{
		public enum RequestType
		{
			RequestDecision,
			RequestDecisionWarning,
			RequestElementChoice,
			RequestObjectChoice,
			RequestHierarchicalName,
			RequestTranslation,
			RequestSessionDataChanged,
			RecreateValueTable,
			GetMaskingChar
		};
		
		public enum RequestStatus
		{
			InProcess,
			Ok,
			Error,
			NoServerDefined
		};

		private object		m_Context = null;
		private object		m_Data = null;
		private object		m_Result = null;
		private RequestType m_Type;
		private RequestStatus	m_Status;
		private Exception	m_Exception = null;	// Exception encapsulated in here to deal
													// with exceptions thrown on the other
													// side of .NET-Remoting

		public object Context
		{
			get
			{
				return this.m_Context;
			}
			set
			{
				this.m_Context = value;
			}
		}

		public object Data
		{
			get
			{
				return this.m_Data;
			}
			set
			{
				this.m_Data = value;
			}
		}

		public object Result
		{
			get
			{
				return this.m_Result;
			}
			set
			{
				this.m_Result = value;
			}
		}

		public Exception Exception
		{
			get
			{
				return this.m_Exception;
			}
			set
			{
				this.m_Exception = value;
			}
		}

		public RequestType Type
		{
			get
			{
				return this.m_Type;
			}
		}

		public RequestStatus Status
		{
			get
			{
				return this.m_Status;
			}
			set
			{
				this.m_Status = value;
			}
		}

		public RequestObject(RequestType requestType)
		{
			m_Type = requestType;
			m_Status = RequestStatus.InProcess;
		}

		public class DecisionDialogData
		{
			public enum ButtonType {Ok, Ok_Cancel, Yes_No, Yes_No_Cancel
									, Yes_YesAll_No_NoAll, Abort_Retry_Ignore, Retry_Cancel};
			public enum ResultType {Ok, Cancel, Yes, No, YesAll, NoAll, Abort, Retry, Ignore, Undecided};
			public string Caption = null;
			public string Message = null;
			public string Help = null;
			public ButtonType	Buttons = ButtonType.Ok_Cancel;
			/// <summary>
			/// Defaults to Ok rather than Undecided, so data whose Result is never assigned reads
			/// as Ok.
			/// </summary>
			public ResultType Result = ResultType.Ok;
			public override string ToString()
			{
				return "DecisionDialogData(Caption:" + this.Caption 
					+ " Message:" + this.Message
					+ " Buttons:" + this.Buttons 
					+ " Help:" + this.Help 
					+ " Result:" + this.Result
					+ ")";
			}
		}

		/// <summary>
		/// Null members appear as the word null, and the user message is the captured exception's
		/// Message.
		/// </summary>
		public override string ToString()
		{
			string context = "null";
			string data = "null";
			string result = "null";
			string userMessage = "null";

			if(this.Exception != null)
				userMessage = this.Exception.Message;

			if(this.m_Context != null)
				context = this.m_Context.ToString();
			if(this.m_Data != null)
				data = this.m_Data.ToString();
			if(this.m_Result != null)
				result = this.m_Result.ToString();

			return "RequestObject Type:" + this.m_Type
				+ " Status:" + this.m_Status
				+ " Context:" + context
				+ " Data:" + data
				+ " Result:" + result
				+ " UserMessage:" + userMessage;
		}
	}
}
