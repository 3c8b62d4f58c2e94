using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Business
{
	// Base class for measuring channel group.
	public class PSDGroupChannelGroup2 : PSDGroupChannelGroup
	{
		public PSDGroupChannelGroup2(long id, IObjectBase parent) : base(id, parent)
		{
		}
	}
}
