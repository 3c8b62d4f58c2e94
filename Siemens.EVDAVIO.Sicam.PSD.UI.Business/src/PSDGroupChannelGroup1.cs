using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	// Base class for measuring channel group.
	public class PSDGroupChannelGroup1 : PSDGroupChannelGroup
	{
		public PSDGroupChannelGroup1(long id, IObjectBase parent) : base(id, parent)
		{
		}
	}
}
