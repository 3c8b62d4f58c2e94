using System;

namespace Siemens.EVDAVIO.PowerQuality.OSCOP.OscopDatabase
{	
	/// <summary>
	/// Kind of device to send oscosto to
	/// </summary>
	public enum OSRecordingType: int	//! enum OSRecordingType	Typ of OSCO2SD writer, WriterType must be OR coded to use one of this
	{
		/// <summary>
		/// Negative like the All... members of the other enums, so it cannot be mistaken for a
		/// stored type code.
		/// </summary>
		UndefinedRecordingType	= -2,	//!< - ///No initialisation action
		OscillostoreRecordingType	= 1,	//!< - ///To send to SICAM OSCOP
		ProtectionRecordingType	= 2,	//!< - ///To send to Fault Record Corder
		BalanceType	= 101,	//!< - ///Balanz-Aufzeichnung
	};
	
	/// <summary>
	/// Kind of values stored in OSCOSTO
	/// </summary>
	public enum OSValueStructureTp: int	//! enum OSValueStructureTp	Kind of data stored in OsCoSD file
	{
		
		VS_Unknown	= 0,	//!< - ///unknown
		VS_Digit	= 1,	//!< - ///simple digital value like tap changer
		VS_Binary	= 2,	//!< - ///binary signal like relay alarm
		VS_RealValue	= 3,	//!< - ///floating point value
		
		/// <summary>
		/// The hundreds digit groups layouts: 0 for plain values, 100 for timed digital, 200 for
		/// timed real and 300 for data dependent.
		/// </summary>
		VS_TimeAndDigit	= 100,	//!< - ///synchronised tap changer
		VS_TimeAndTwoDigits	= 101,	//!< - ///two synchronised digital values (synchronised tap changer and relay)
		
		VS_TimeAndRealValue	= 200,	//!< - ///synchronised floating point value
		VS_TimeAndTwoRealValues	= 201,	//!< - ///two synchronised floating point values
		
		VS_DataDependent	= 300,	//!< - ///stored in binary segments with own value descriptor
	};
	
	/// <summary>
	/// Kind of floating point values
	/// </summary>
	public enum OSValueTypeTp: int	//! enum OSValueTypeTp	Type of data stored in OsCoSTo file
	{
		/// <summary>
		/// A negative filter value meaning any type; it is not a code found on a stored value.
		/// </summary>
		VT_AllValueTypes	= -2,	//!< - ///All value types
		
		VT_Unknown	= 0,	//!< - ///unknown
		VT_PeriodicMomValue	= 1,	//!< - ///momentary value (periodic)
		VT_MeanValue	= 2,	//!< - ///average (mean value)
		VT_MinValue	= 3,	//!< - ///minimum value
		VT_MaxValue	= 4,	//!< - ///maximum value
		VT_RMSValue	= 5,	//!< - ///RMS value
		VT_UnPeriodicMomValue	= 6,	//!< - ///momentary value (unperiodic)
		VT_LevelValue	= 7,	//!< - ///level after demodulation
		
		VT_BinaryGroup	= 100,
	};
	
	/// <summary>
	/// Kind of recordings
	/// </summary>
	public enum OSWriterTypeTp: int	//! enum OSWriterType	Type of data stored to OsCoSD file
	{
		/// <summary>
		/// Writer kinds are bit flags, so a single writer owns one bit and group members are ORs of
		/// those bits; test membership with (value &amp; group) != 0 rather than equality.
		/// </summary>
		WT_UnknownWriter	= 0x0,	// 0000.0000.0000
		
		WT_UIFaultWriter	= 0x1,	// 0000.0000.0001	//!< - ///Fault records from RecordGenerator
		WT_PQFaultWriter	= 0x2,	// 0000.0000.0010	//!< - ///Fault records from Spectrum analyser
		/// <summary>
		/// Equals 0x3, so a check against this mask matches both fault writer kinds.
		/// </summary>
		WT_FaultWriter	= WT_UIFaultWriter | WT_PQFaultWriter,	// 0000.0000.0011	//!< - ///Fault records from RecordGenerator or Spectrum analyser
		
		WT_UIMeanValueWriter	= 0x10,		//!< - ///Output file for momentary and mean values
		WT_PQMeanValueWriter	= 0x20,		//!< - ///Output file for PQ results
		WT_FSYMMeanValueWriter	= 0x40,		//!< - ///Output file for fundamential phasor measurements
		WT_HARMMeanValueWriter	= 0x80,		//!< - ///Output file for harmonics
		WT_THDMeanValueWriter	= 0x100,		//!< - ///Output file for total harmonic distortion and total demodulation distortion
		WT_DCMeanValueWriter	= 0x200,		//!< - ///Output file for frequency and power balance
		/// <summary>
		/// Covers bits 0x10 to 0x200, that is 0x3F0; flicker and energy writers stay outside this
		/// group.
		/// </summary>
		WT_MeanValueWriter	= WT_UIMeanValueWriter | WT_PQMeanValueWriter | WT_FSYMMeanValueWriter | WT_HARMMeanValueWriter | WT_THDMeanValueWriter | WT_DCMeanValueWriter,	//!< - ///Output file for every kind of mean values
		
		WT_FlickerMeanValueWriter	= 0x400,	//!< - ///Output file for flicker measurements
		WT_EnergyMeanValueWriter	= 0x800,	//!< - ///Output file for energy
		/// <summary>
		/// Adds 0x400 and 0x800 to the mean value group, giving 0xFF0, still without the fault
		/// writer bits.
		/// </summary>
		WT_ExtMeanValueWriter	= WT_MeanValueWriter | WT_FlickerMeanValueWriter | WT_EnergyMeanValueWriter,	//!< - ///Output file for extendet mean values
		
		/// <summary>
		/// Every bit from 0x1 to 0x800 is set, so this includes both fault writers and all mean
		/// value writers but not the binary or voltage dip writers.
		/// </summary>
		WT_AllRecordingWriter	= 0xFFF,
		
		/// <summary>
		/// Lies above WT_AllRecordingWriter, so binary writers never match a check against the
		/// all-recording mask.
		/// </summary>
		WT_BinaryWriter	= 0x1000,	//!< - ///Output file for binary changes
		
		/// <summary>
		/// Bit 0x2000 is skipped here; 0x4000 is still inside WT_AllWriter.
		/// </summary>
		WT_VoltageDipWriter	= 0x4000,	//!< - ///Output file for voltage dips
		
		/// <summary>
		/// Works out to 0x4FF0, the extended mean values plus voltage dips, and leaves out the
		/// fault and binary writers.
		/// </summary>
		WT_ContinuousWriter	= WT_ExtMeanValueWriter | WT_VoltageDipWriter,
		
		/// <summary>
		/// Sets the 15 low bits, so it covers every writer kind defined above.
		/// </summary>
		WT_AllWriter = 0x7FFF,

		// the fault records the agent evaluates (1 and 3)
		SICAM_TM = WT_UIFaultWriter,
		SICAM_TRANSIENT = WT_FaultWriter,
	};

	/// <summary>
	/// Kind of measured Phase
	/// </summary>
	public enum Phase : int       //! enum Phase       Phase of measured quantity
	{
		/// <summary>
		/// A filter meaning every phase, kept below the stored codes, which start at 0.
		/// </summary>
		AllPhases     = -2,       //!< - /// all phases
		UndefinedPhase= 0,        //!< - /// undefined
		PhaseA        = 1,        //!< - /// phase A
		PhaseB        = 2,        //!< - /// phase B
		PhaseC        = 3,        //!< - /// phase C
		PhaseAB       = 4,        //!< - /// phase-phase quantity in phase AB
		PhaseBC       = 5,        //!< - /// phase-phase quantity in phase BC
		PhaseCA       = 6,        //!< - /// phase-phase quantity in phase CA
		PhaseNeutral  = 7,        //!< - /// neutral quantity
		PhaseResidual = 8,        //!< - /// residual quantity
		SinglePhase   = 9,        //!< - /// recorded quantity is only in one phase
		AC            = 10,       //!< - /// alternating current measurements
		Field         = 11,       //!< - /// recorded field quantity
		DC            = 12,       //!< - /// direct current measurements
		Other         = 13,       //!< - /// undefined
		PhaseSum      = 14,       //!< - /// overall 3-phase magnitude (e.g. Power, Power factor, ...)

		// the agent's names of phases A to C
		PHASEL1 = PhaseA, PHASEL2 = PhaseB, PHASEL3 = PhaseC,
		L1 = PhaseA, L2 = PhaseB, L3 = PhaseC,
		PhaseR = PhaseA, PhaseS = PhaseB, PhaseT = PhaseC,
		P1 = PhaseA,
	};


	/// <summary>
	/// Kind of measured Quantity
	/// </summary>
	public enum Quantity : int    //! enum Quantity    Quantity that was recorded
	{
		/// <summary>
		/// Negative codes are filters or special kinds, not physical units.
		/// </summary>
		AllQuantities    = -2,
		BinaryQuantity   = -1,    //!< - /// binary signal
		UndefinedQuantity= 0,
		Voltage          = 1,     //!< - /// voltage [V]
		Current          = 2,     //!< - /// current [A]
		Torque           = 3,     //!< - /// torque [Nm]
		Speed            = 4,     //!< - /// speed [s^-1]
		Frequency        = 5,     //!< - /// frequency [Hz]
		/// <summary>
		/// Codes 6 and 7 are not assigned, so the values cannot be treated as a continuous range.
		/// </summary>
		ActivePower      = 8,     //!< - /// active power [W]
		ReactivePower    = 9,     //!< - /// reactive power [Var]
		ApparentPower    = 10,    //!< - /// apparent power [VA]
		PowerFactor      = 11,    //!< - /// power factor [%]
		DistortionFactor = 12,    //!< - /// distortion factor [%]
		PositiveSequenceU = 20,   //!< - /// positive sequency voltage [V]
		NegativeSequenceU = 21,   //!< - /// negative sequency voltage [V]
		AsymmetryU       = 22,    //!< - /// asymmetry voltage [%]
		PositiveSequenceI = 30,   //!< - /// positive sequency current [A]
		NegativeSequenceI = 31,   //!< - /// negative sequency current [A]
		AsymmetryI       = 32,    //!< - /// asymmetry current [%]
		FlickerShortTime = 40,    //!< - /// flicker short-time
		FlickerLongTime  = 41,    //!< - /// flicker long-time
		FlickerP5f		 = 42,    //!< - /// flicker Pseudo-5%
		EnergyPRecieve   = 50,    //!< - /// active energy received
		EnergyPDeliver   = 51,    //!< - /// active energy delivered
		EnergyQInductive = 52,    //!< - /// inductive portion of reactive energy
		EnergyQCapacitive= 53,    //!< - /// capacitive portion of reactive energy
		EnergyS          = 54,    //!< - /// apparent energy
		/// <summary>
		/// The harmonic order is the offset from this base, so the value is 100 plus the order; for
		/// example, order 5 is 105 and order 50 is 150.
		/// </summary>
		HarmonicU0		 =100,    //!< - /// lowest harmonic of voltage RMS, or harmonics 0 - 50
		HarmonicU1       =101,    //!< - /// fundamental harmonic of voltage RMS
		HarmonicU50      =150,    //!< - /// highest harmonic of voltage RMS
		/// <summary>
		/// Same scheme for current with base 200: order 3 is 203 and order 50 is 250.
		/// </summary>
		HarmonicI0		 =200,    //!< - /// lowest harmonic of current RMS, or harmonics 0 - 50
		HarmonicI1		 =201,    //!< - /// fundamental harmonic of current RMS
		HarmonicI50		 =250,    //!< - /// highest harmonic of current RMS

		// the agent's names of voltage and current; RMS is the feeder's current channel a job
		// starts from
		VOLTAGE = Voltage, U = Voltage, QuantityVoltage = Voltage,
		CURRENT = Current, QuantityCurrent = Current, RMS = Current,
	};

	/// <summary>
	/// Line section types (section_type), as the agent writes them to PSD.INI.
	/// </summary>
	public enum SectionType : int
	{
		UNDEFINED = 0, OVERHEAD = 1, CABLE = 2, CABLE1P = 3, TWISTED_CABLE = 4,
	};

	/// <summary>
	/// Modal transformation of a line section (modal_transformation).
	/// </summary>
	public enum ModalTransformation : int
	{
		UNDEFINED = 0, FORTESCUE = 1, CLARK_A = 2, CLARK_B = 3, CLARK_C = 4,
	};

	/// <summary>
	/// Grounding of a network (grounding_mode): 1 solid, 4 impedance, 5 isolated as in Network.cs.
	/// </summary>
	public enum GroundingMode : int
	{
		UNDEFINED = 0, SOLID = 1, RESISTANCE = 2, REACTANCE = 3, IMPEDANCE = 4, ISOLATED = 5,
		COMPENSATED = 6, TUNED = 7,
	};

	/// <summary>
	/// Kind of a feeder (feeder_type): 1 transmission as in Feeder.cs.
	/// </summary>
	public enum FeederType : int
	{
		UNDEFINED = 0, TRANSMISSION = 1, LOAD = 2, TRANSFORMER = 3, GENERATOR = 4, CAPACITOR = 5,
		INDUCTOR = 6, COUPLING = 7, GROUNDING = 8, SHUNT = 9, SPARE = 10,
	};

	/// <summary>
	/// Side of the current transformer's star point (ct_starpoint): 1 line, 2 busbar as in Feeder.cs.
	/// </summary>
	public enum CurrentTransformerSite : int
	{
		UNDEFINED = 0, LINE = 1, BUSBAR = 2,
	};
}
