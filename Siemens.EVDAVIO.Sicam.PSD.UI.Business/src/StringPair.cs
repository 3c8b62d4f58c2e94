/*
 * A mutable pair of strings with no logic beyond storing them.
 */
namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	// Holds a pair of strings.
	public class StringPair
	{
		protected string m_strFirst;
		protected string m_strSecond;

		#region Public Properties
		public string First
		{
			get
			{
				return m_strFirst;
			}
			set
			{
				m_strFirst = value;
			}
		}

		public string Second
		{
			get
			{
				return m_strSecond;
			}
			set
			{
				m_strSecond = value;
			}
		}
		#endregion

		/// <summary>
		/// The parameterless constructor yields two empty strings, while the other stores its
		/// arguments as given, nulls included.
		/// </summary>
		public StringPair()
		{
			m_strFirst  = string.Empty;
			m_strSecond = string.Empty;
		}

		public StringPair(string p_strFirst, string p_strSecond)
		{
			m_strFirst  = p_strFirst;
			m_strSecond = p_strSecond;
		}
	}
}
