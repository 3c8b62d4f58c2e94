using System.Drawing;
using Siemens.EVDAVIO.Sicam.PSD.Common;

namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	/// <summary>
	/// This interface describes the specific members of an 
	/// object in the power system navigation tree
	/// </summary>
	public interface IObjectTree : IObjectBase
	{
		#region Methods

		/// <summary>
		/// get the icon of a selected navigation object
		/// </summary>
		/// <param name="p_Width">the width of the icon</param>
		/// <param name="p_Height">the height of the icon</param>
		System.Drawing.Icon Icon(int p_Width, int p_Height);

		#endregion

		#region Properties

		#region navigation tree typName

		/// <summary>
		/// the typeName of the Node
		/// </summary>
		string TypeName { get; }

		#endregion

		#endregion
		#region public methods
        /// <summary>
        /// Print members of the selected object
        /// </summary>
        void PrintTree(Siemens.EVDAVIO.Sicam.PSD.Common.PrinterSettings printerSettings,string treeType);
		#endregion


    }//public interface IObjectTree    
}//namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
