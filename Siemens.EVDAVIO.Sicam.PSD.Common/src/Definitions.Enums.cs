namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
	// Enums definitions
	public enum ResourceType
	{
		/// <summary>
		/// Values run 0 to 4 in order; reordering changes stored numbers.
		/// </summary>
		Text	= 0, 
		ToolTip,
		HelpKey,
		Language,
		Value
	}

	public enum HardwareResourceType
	{
		/// <summary>
		/// Cast to int and stored in resourceTypeId, so the order must not change: Modem is 2,
		/// ComPort 1, CP56 3.
		/// </summary>
		Unspecified,
		ComPort,
		Modem,
		CP56,
		IPPort
	}
	// length unit of the session (ResourceManager.LengthUnit): 1 when oscop.ini sets miles
	public enum LengthUnits
	{
		MILES = 1
	}

	// the operations of an object that offers none of ObjectOperations
	public enum Operation
	{
		None = 0
	}
	// define dongle status codes
	public enum DongleResultCode
	{
		ALL_OK                     =  0,
		SOFTWARE_KEY_NOT_FOUND     =  3,
		PORT_IS_BUSY               =  7,
		WRITE_NOT_READY            =  8,
		NO_PORT_INSTALLED          =  9,
		DRIVER_NOT_INSTALLED       = 12,
		COMMUNICATIONS_ERROR       = 13,
		VERSION_NOT_SUPPORTED      = 18,
		DRIVER_IS_BUSY             = 30,
		PORT_ALLOCATION_FAILURE    = 31,
		PORT_RELEASE_FAILURE       = 32,
		ACQUIRE_PORT_TIMEOUT       = 39,
		DRIVER_TYPE_NOT_SUPPORTED  = 58,
		INVALID_STATUS             = 255,

		/// <summary>
		/// Values 100 to 103 are kept clear of the lower status codes.
		/// </summary>
		NOT_A_VALID_PRODUCT                    = 100,
		PRODUCT_KEY_NOT_OPENED                 = 101,
		PRODUCT_NOT_PURCHASED_OR_INITIALIZED   = 102,
		NOT_A_VALID_PASSWORD                   = 103,

		/// <summary>
		/// Two size limits are kept in this enum; MAX_SEED_LENGTH shares 6 with no other member,
		/// but they are not status codes.
		/// </summary>
		MAX_SEED_LENGTH   =   6,     // maximum password seed length
		MAX_VISIBLE_NAME  =  32      // maximum visible name length
	}
}
