/*
 * Presentation wrapper over PSDGroupBase for group-station business objects. It exposes a
 * localized type name and an icon as static members, and the instance TypeName and Icon overrides
 * forward to them. Translation and help tables are built lazily into static fields, so one copy
 * serves all instances. ModulTest exercises the resources without an object, and ObjectTest
 * delegates to the inherited test after a heading.
 */
using System;
using System.Drawing;
using Siemens.EVDAVIO.Sicam.PSD.Common;


namespace Siemens.EVDAVIO.Sicam.PSD.UI.Presentation
{
	public class PSDGroupStation:PSDGroupBase
	{
		#region Session
		/// <summary>
		/// Saves all static data of this class (Session). Is called during application log off.
		/// </summary>
		public static void SaveClassSessionData (SessionManager sessionManager)
		{
		}	// SaveClassSessionData
		#endregion

		#region Translation Table
		private static System.Collections.Hashtable s_TranslationTable=null;

		protected override System.Collections.Hashtable TranslationTable
		{
			get
			{
				// The table is built once on first access and reused afterwards; a null result
				// from the fill leaves the field null, so the next read rebuilds it.
				if (s_TranslationTable==null)
				{
					s_TranslationTable = FillTranslationFromBusinessToView ();
				}

				return s_TranslationTable;
			}	// get
		}	// TranslationTable
		#endregion

		#region Help Table
		private static System.Collections.Hashtable s_HelpTable=null;

		protected override System.Collections.Hashtable HelpTable
		{
			get
			{
				if (s_HelpTable==null)
				{
					// Uses the reading instance's FillHelpTable, but the result is stored
					// statically, so it serves every PSDGroupStation.
					s_HelpTable = this.FillHelpTable();
				}

				return s_HelpTable;
			}	// get
		}	// HelpTable
		#endregion

		#region Navigation Tree
		public static string TypeName_static
		{
			get 
			{
				string l_Key;
				// The key carries the class name; ResourceManager.Singleton turns it into display
				// text without needing an object.
				l_Key = "##/Resources/PSDGroupStation/TypeName";
								
				ResourceManager l_ResourceManager = ResourceManager.Singleton;
				return l_ResourceManager.GetText (l_Key);
			}	// get
		}	// TypeName_static


		public static System.Drawing.Icon Icon_static(int p_Width, int p_Height)
		{
			return ResourceManager.GetIcon ("PSDGroupStation.ico", p_Width, p_Height);
		}	// Icon_static
		#endregion

		#region IView Interface
		public override string TypeName
		{
			get 
			{
				return PSDGroupStation.TypeName_static;
			}
		}

		public override System.Drawing.Icon Icon(int p_Width, int p_Height)
		{
			return Icon_static (p_Width, p_Height);
		}
		#endregion

		#region Construktor
		/// <summary>
		/// The factory's CreatePresentationObject looks up a constructor taking exactly one
		/// Business.IObjectBase. It throws CriticalException if the class it maps a business type
		/// to has none, so this signature must remain.
		/// </summary>
		public PSDGroupStation (Siemens.EVDAVIO.Sicam.PSD.UI.Business.IObjectBase  p_iBusinessObject) : base (p_iBusinessObject)
		{
		}	// PSDGroupStation
		#endregion
		
		#region Test
		#region Modul
		public static bool ModulTest ()
		{
			PrintManager l_PrintManager = PrintManager.Singleton;
			l_PrintManager.AddHeading (1, "Presentation.PSDGroupStation.ModulTest()");

			// Any failing check clears this but does not stop the remaining checks, so all
			// failures appear in one report.
			bool l_RetVal = true;

			// TypeName
			l_PrintManager.AddHeading (2, "Get TypeName for PSDGroupStation");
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
			l_PrintManager.AddHeading (2, "Get Icon for PSDGroupStation");
			try
			{
				// A null return from GetIcon makes the Size access throw, which is then logged as
				// not found.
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
			l_PrintManager.AddHeading (3, "Presentation.PSDGroupStation.ObjectTest()");
	
			return base.ObjectTest ();
		}	// ObjectTest
		#endregion
		#endregion
	}	// PSDGroupStation
}
