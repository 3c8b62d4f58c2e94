/*
 * Presentation wrapper over PSDGroupBase for the topology dummy kind. It offers a localized type
 * name and the project icon through static members that the instance overrides reuse. It declares
 * no translation or help tables, so the inherited PSDGroupBase members apply, and its class
 * session save only passes through to PSDGroupBase.
 */
using System;
using System.Drawing;
using Siemens.EVDAVIO.Sicam.PSD.Common;


namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	public class PSDTopologyDummy:PSDGroupBase
{
		#region Navigation Tree
		public static string TypeName_static
		{
			get 
			{
				string l_Key;
				l_Key = "##/Resources/PSDTopologyDummy/TypeName";
								
				ResourceManager l_ResourceManager = ResourceManager.Singleton;
				return l_ResourceManager.GetText (l_Key);
			}	// get
		}	// TypeName_static


		/// <summary>
		/// The factory locates this method with Type.GetMethod by name, and that call does not see
		/// static methods inherited from PSDGroupBase. This forwarding declaration lets the base
		/// class data be saved when SaveSessionData visits this type.
		/// </summary>
		public static new void SaveClassSessionData (SessionManager sessionManager)
		{
			PSDGroupBase.SaveClassSessionData (sessionManager);
		}	// SaveClassSessionData


		public static Icon Icon_static(int p_Width, int p_Height)
		{
			return ResourceManager.GetIcon ("Project.ico", p_Width, p_Height);
		}	// Icon_static
		#endregion

		#region IView Interface
		/// <summary>
		/// The factory's reflection-based creation requires a public constructor with exactly one
		/// Business.IObjectBase parameter, so this signature must stay.
		/// </summary>
		public PSDTopologyDummy (Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase  p_iBusinessObject) : base (p_iBusinessObject)
		{
		}	// PSDTopologyDummy


		public override string TypeName
		{
			get 
			{
				return PSDTopologyDummy.TypeName_static;
			}
		}	// TypeName


		public override System.Drawing.Icon Icon(int p_Width, int p_Height)
		{
			return Icon_static (p_Width, p_Height);
		}	// Icon
		#endregion		

		#region Test
		#region Modul
		public static bool ModulTest ()
		{
			PrintManager l_PrintManager = PrintManager.Singleton;
			l_PrintManager.AddHeading (1, "Presentation.PSDTopologyDummy.ModulTest()");

			bool l_RetVal = true;

			// TypeName
			l_PrintManager.AddHeading (2, "Get TypeName for PSDTopologyDummy");
			// Each check has its own catch, so a failure logs an error and sets the result false
			// while the remaining checks still run.
			try
			{
				l_PrintManager.AddParameter ("TypeName = ",TypeName_static);
			}
			catch 
			{
				l_PrintManager.AddError ("TypeName not found!");
				l_RetVal = false;
			}

			// Icon 
			l_PrintManager.AddHeading (2, "Get Icon for PSDTopologyDummy");
			try
			{
				// A null icon throws at Size below and is reported as not found.
				System.Drawing.Icon l_Icon = Icon_static (16, 16);
				l_PrintManager.AddParameter ("Icon (16*16) = ", l_Icon.Size.ToString());
			}
			catch 
			{
				l_PrintManager.AddError ("Icon (16*16) not found!");
				l_RetVal = false;
			}
			try
			{
				System.Drawing.Icon l_Icon = Icon_static (32, 32);
				l_PrintManager.AddParameter ("Icon (32*32) = ", l_Icon.Size.ToString());
			}
			catch 
			{
				l_PrintManager.AddError ("Icon (32*32) not found!");
				l_RetVal = false;
			}

			return l_RetVal;
		}	// ModulTest
		#endregion 

		#region Object
		public override bool ObjectTest ()
		{
			PrintManager l_PrintManager = PrintManager.Singleton;
			l_PrintManager.AddHeading (3, "Presentation.PSDTopologyDummy.ObjectTest()");
	
			return base.ObjectTest ();
		}	// ObjectTest
		#endregion
		#endregion
	}	// PSDTopologyDummy
}
