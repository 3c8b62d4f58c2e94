using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using Microsoft.Win32;

namespace Siemens.EVDAVIO.Sicam.PSD.Common
{

	#region header

	/**
	* <summary>
	* Item : Scanning for changes in the system resources
	* </summary>
	*/
	#endregion header
	
	#region Public Methods

	#region ScanAndMergeResources

	#region header
	/*
	* Summary: 
	*      Scans all resources and merges them with the database table
	* 
	* Details: 
	*      -
	* 
	* Parameters:
	* ============
	*  [<-] resourceTable : table in database 
	*  [<-] systemId      : ID of system from database
	*  [<-] systemName    : name of system
	* 
	* Returns:
	* =========
	*      -
	*/
	#endregion header	

	#region Coding
	public class SystemResources
	{
		#region Static members

		/// <summary>
		/// Table names kept for derived classes; nothing shown here reads them.
		/// </summary>
		protected static readonly string ResourceTableName = "Resources";
		protected static readonly string ResourceTypeDescTableName = "ResourceTypeDesc";
		/// <summary>
		/// Shared by every call to GetCPHardware and reset at the start of each scan, so card
		/// numbering restarts at 1 every time.
		/// </summary>
		protected static int Counter = 1;
	
		#endregion Static members
		
		// static class should have no constructor
		private SystemResources()
		{ }


		/// <summary>
		/// Adds rows only for hardware not already in the table; existing rows are never removed or
		/// changed, so a device that has gone away keeps its row.
		/// </summary>
		public static void ScanAndMergeResources(DataTable resourceTable, int systemId, string systemName)
		{
			// get modems
			ArrayList modems = GetModems(systemName);

			// get serial ports
			ArrayList serialPorts = GetSerialPorts(systemName);

			// get CP56
			ArrayList cpHardware = GetCPHardware(systemName);
		

			// loop over resource and check for changes
			foreach (DataRow row in resourceTable.Rows)
			{
				// The "as" casts give null for DBNull, and Contains(null) on the lists is simply
				// false, so rows with empty columns match nothing.
				string resourceName = row["resourceName"] as string;
				string resourceValue = row["resourceValue"] as string;

				// remove all modems
				if (modems.Contains(resourceValue))
				{
					// Remove drops only the first match, so a modem name found twice by the scan
					// still gets one new row.
					modems.Remove(resourceValue);
				}

				// remove all cp hardware
				if (cpHardware.Contains(resourceName))
				{
					// CP cards are matched on the name, because the scan builds names such as
					// "CP5613 (1)" and stores the same text in both columns.
					cpHardware.Remove(resourceName);
				}

				// remove all com ports
				if (serialPorts.Contains(resourceName))
				{
					// Ports are matched on both name and value so a row whose name was edited
					// still counts while its value is still the COM port.
					serialPorts.Remove(resourceName);
				}

				// remove all com ports
				if (serialPorts.Contains(resourceValue))
				{
					serialPorts.Remove(resourceValue);
				}
			}

			// New rows carry the same text as name and value, which lets the matching above find
			// them on the next scan.
			foreach (string modem in modems)
			{
				// add modem in database
				DataRow row = resourceTable.NewRow();
				row["resourceName"] = modem;
				row["resourceValue"] = modem;
				row["resourceTypeId"] = (int)HardwareResourceType.Modem;
				row["systemId"] = systemId;

				// Rows.Add can throw if the table has a constraint these rows break, leaving the
				// earlier rows already added.
				resourceTable.Rows.Add(row);
			}
			
			foreach (string serialPort in serialPorts)
			{
				// add serial port in database
				DataRow row = resourceTable.NewRow();
				row["resourceName"] = serialPort;
				row["resourceValue"] = serialPort;
				row["resourceTypeId"] = (int)HardwareResourceType.ComPort;
				row["systemId"] = systemId;

				resourceTable.Rows.Add(row);
			}

			foreach (string cpName in cpHardware)
			{
				// add card in database
				DataRow row = resourceTable.NewRow();
				row["resourceName"] = cpName;
				row["resourceValue"] = cpName;
				row["resourceTypeId"] = (int)HardwareResourceType.CP56;
				row["systemId"] = systemId;

				resourceTable.Rows.Add(row);
			}
		}

		#endregion Coding

		#region GetModems

		#region header
		/*
		* Summary: 
		*      Scans registry for installed modems
		* 
		* Details: 
		*      Opens registry key :
		*            SYSTEM\CurrentControlSet\Control\Class\4D36E96D-E325-11CE-BFC1-08002BE10318
		*      and alls subkeys <ModemNo>, checks for entry "FriendlyName" and returns
		*      all valid modem names
		*            
		* Parameters:
		* ============
		*      systemName : NET system name
		* 
		* Returns:
		* =========
		*      list with modem names
		*/
		#endregion header	

		#region Coding
		public static ArrayList GetModems(string systemName)
		{
			// path to search
			string path = @"SYSTEM\CurrentControlSet\Control\Class\" +
				@"{4D36E96D-E325-11CE-BFC1-08002BE10318}";

			// An empty systemName is taken by OpenRemoteBaseKey as the local machine.
			RegistryKey remoteKey;
			try
			{
				// open system registry
				remoteKey = RegistryKey.OpenRemoteBaseKey(
					RegistryHive.LocalMachine, systemName);
			}
			catch
			{
				// Any failure to reach the remote registry, such as a missing service or no
				// access, yields an empty list rather than an error.
				return new ArrayList(1);
			}

			RegistryKey key = remoteKey.OpenSubKey(path);
			if (key == null)
			{
				// path not found -> return empty list
				return new ArrayList(1);
			}

			// get all available modems
			string[] modemNos = key.GetSubKeyNames();

			ArrayList modems = new ArrayList(modemNos.Length);

			foreach (string modemNo in modemNos)
			{
				// Subkeys without a FriendlyName string are skipped; OpenSubKey is not checked for
				// null here.
				string modemName = key.OpenSubKey(modemNo).GetValue(
					"FriendlyName") as string;
				if (modemName != null)
				{
					modems.Add(modemName);
				}
			}

			return modems;
		}
		#endregion Coding

		#endregion GetModems

		#region GetSerialPorts

		#region header
		/*
		* Summary: 
		*      Scans registry for installed serial ports
		* 
		* Details: 
		*      Opens registry key HKEY_LOCAL_MACHINE
		*      and subkey Hardware\DeviceMap\SerialComm
		*      and returns all port whose name starts with "COM"
		*            
		* Parameters:
		* ============
		*  [<-] systemName   : system net name
		* 
		* Returns:
		*  list with serial port names
		*/
		#endregion header	

		#region Coding
		public static ArrayList GetSerialPorts(string systemName)
		{
			// serial ports
			string path = @"HARDWARE\DEVICEMAP\SERIALCOMM";

			RegistryKey remoteKey;
			try
			{
				// open system registry
				remoteKey = RegistryKey.OpenRemoteBaseKey(
					RegistryHive.LocalMachine, systemName);
			}
			catch
			{
				return new ArrayList(1);
			}


			// get serial port directory
			RegistryKey key = remoteKey.OpenSubKey(path);
			if (key == null)
			{
				// no serial port path in registry
				return new ArrayList(1);
			}

			// Under SERIALCOMM each value name is a device and its data is the port name, e.g.
			// "COM3".
			string[] valueNames = key.GetValueNames();
			ArrayList serialPorts = new ArrayList(valueNames.Length);

			foreach (string valueName in valueNames)
			{
				string port = key.GetValue(valueName) as string;
				// Case-sensitive, so a value such as "com3" is not counted.
				if (port.StartsWith("COM"))
				{
					// remove COM and verify
					string portNo = port.Remove(0,3);
					try
					{
						// Only the digits after "COM" are parsed; 0 to 255 pass as a byte, so
						// "COM3" is kept while "COM256" or "COMX" are dropped by the catch.
						System.Convert.ToByte(portNo);
						// found COM-Port add to list
						serialPorts.Add(port);
					}
					catch
					{}
				}
			}

			return serialPorts;
		}
		#endregion Coding

		#endregion GetSerialPorts

		#region GetIPAddresses

		#region header
		/*
		* Summary: 
		*      Get all available IP addresses
		* 
		* Details: 
		*      Fetches all IP addresses for given 
		*      host name
		*      
		* Parameters:
		* ============
		*  [<-] systemName : Name of PC
		*            
		* Returns:
		* =========
		*  ArrayList with IP addresses
		*/
		#endregion header	

		#region Coding
		public static ArrayList GetIPAddresses(string systemName)
		{
			ArrayList ipList = new ArrayList();

			System.Net.IPHostEntry ihe;
			try
			{
				// Any resolution failure, including an unknown host, returns the empty list.
				ihe = System.Net.Dns.GetHostByName(systemName);
			}
			catch
			{
				return ipList;
			}
		
			System.Net.IPAddress[] ipAddresses = ihe.AddressList;
			foreach (System.Net.IPAddress address in ipAddresses)
			{
				// The list holds IPAddress objects, not strings.
				ipList.Add(address);
			}

			return ipList;
		}
		#endregion Coding

		#endregion GetIPAddresses

		#region GetCPHardware

		#region header
		/*
		* Summary: 
		*      Scans registry for installed CP5613 cards
		* 
		* Details: 
		*      Open registry key 
		*      
		* Parameters:
		* ============
		*  [<-] systemName   : system net name
		* 
		* Returns:
		*  list with CP card names
		*/
		#endregion header	

		#region Coding
		public static ArrayList GetCPHardware(string systemName)
		{
			// Card names take the form "CP5613 (n)", numbered from the shared Counter.
			ArrayList cpList = new ArrayList();
			Counter = 1;

			// CP class key
			string cpKey = @"SYSTEM\CurrentControlSet\Control\Class\" +
				@"{E50AB995-39BE-11D3-95E5-006097819F6B}";

			RegistryKey classKey = null;
			string[] subKeys = null;

			// open remote key
			RegistryKey remoteKey;
			try
			{
				remoteKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine,
					systemName);

				classKey = remoteKey.OpenSubKey(cpKey);
				if (classKey == null)
				{
					return cpList;
				}

				subKeys = classKey.GetSubKeyNames();
			}
			catch
			{
				// Failing to open the remote registry or the class key yields an empty list.
				return cpList;
			}

			for (int i=0; i<subKeys.Length; i++)
			{
				string infSection = classKey.OpenSubKey(subKeys[i]).GetValue(
					"InfSection") as string;
				// Only subkeys whose InfSection is exactly "CP5613" count as cards; other cards in
				// the class are ignored.
				if (infSection == "CP5613")
				{
					// append control number if name exists
					while (cpList.Contains(String.Format("CP5613 ({0})", Counter)))
					{
						// Skips numbers already used in this scan; Counter is reset at the start
						// of each scan, so two cards give (1),(2) every time.
						Counter++;
					}
					cpList.Add(String.Format("CP5613 ({0})", Counter));
				}			
			}

			return cpList;
		}
		#endregion Coding

		#endregion GetCPHardware
	}
	#endregion ScanAndMergeResources
	#endregion Public Methods

}
