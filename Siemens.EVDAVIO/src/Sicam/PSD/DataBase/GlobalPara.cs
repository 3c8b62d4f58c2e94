/*
 * Holds only compile-time string constants, so every use is built into the calling code as the
 * literal text; a caller compiled against these values keeps the old text until it is rebuilt, and
 * changing one here also changes which row or column that caller's lookups match.
 */
using System;

namespace Siemens.EVDAVIO.Sicam.PSD.DataBase
{
	/// <summary>
	/// Names of the attribute rows and of the value column in the attribute tables built by Items.
	/// </summary>
	public class GlobalPara
	{
		public const string CD_ATTRIBUTE_V           = "attributeValue";
		public const string CD_FOLDER_NAME           = "folderName";
		public const string CD_FOLDER_NAME_ID        = "folderNameId";
		public const string CD_SUBSTATION_ID         = "substationId";
		public const string CD_ELEMENT_ID            = "elementId";
		public const string CD_LEGEND                = "legend";
		public const string CD_SHORT_NAME            = "shortName";
		public const string CD_CHANNEL_NUMBER        = "channelNumber";
		public const string CD_CHANNEL_GROUP_NUMBER  = "channelGroupNumber";
		public const string CD_TIME_SKEW             = "timeSkew";
		public const string CD_PHASE                 = "phase";
		public const string CD_INVERTED              = "inverted";
		public const string CD_DAU_NAME              = "dauName";
		public const string CD_DAU_NUMBER            = "dauNumber";
		public const string CD_DAU_TYPE              = "dauType";
		/// <summary>
		/// These are two distinct keys that differ only in their last digit, so each has to be
		/// written out in full where it is used.
		/// </summary>
		public const string CD_WIRING_TYPE_1         = "wiringType1";
		public const string CD_WIRING_TYPE_2         = "wiringType2";
	}
}
