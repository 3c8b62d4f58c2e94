using System;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	/// <summary>
	/// Identifier which identifies each datbase object in a clear way.
	/// </summary>
	public struct ObjectIdentifier
	{
		public ObjectIdentifier (long id, ObjectType type)
		{
      Id = id;
      Type = type;
    }

		/// <summary>
		/// Gives text in the form Type$Id, for example a type name, then $, then 42.
		/// </summary>
		public override string ToString ()
		{
			return Type.ToString () + "$" + Id.ToString ();
		}

		public long Id;
		public ObjectType Type;
	}
}
