/*
 * Holds the user-interface text for two languages, English and Hungarian, as one static lookup
 * table that is built once when the class is first used. Callers pick the inner table by
 * EllaNix.Language and then look up a text key such as "Connect" or "StateTimeout". Both inner
 * tables use the same 39 keys, so switching language changes the displayed text without changing
 * any key.
 */
using System.Collections.Generic;

namespace CommonDeviceModules.Translate
{
	/// <summary>
	/// Has no methods; all of its content is the single table exposed below.
	/// </summary>
	public static class MainModule
	{
		/// <summary>
		/// The property has only a getter, but the dictionaries it returns can still be changed, so
		/// an edit made by a caller is seen everywhere. The collection initializer calls Add, so a
		/// repeated key in either table throws during type initialization. Reading with the indexer
		/// throws KeyNotFoundException for any language other than these two, or for a key that is
		/// not listed. A new key must go into both tables, or lookups in the language that lacks it
		/// will fail. The "DotNet" text holds a {0} format item, so it must be filled in through
		/// string.Format, for example with the detected .NET version.
		/// </summary>
		public static Dictionary<EllaNix.Language, Dictionary<string, string>> Dictionary { get; } = new Dictionary<EllaNix.Language, Dictionary<string, string>>{
			{ //English
				EllaNix.Language.English, new Dictionary<string, string>{
					//Menu items
					{"ConnectionType", "CONNECTION TYPE"},
					{"SerialConnection", "Serial Connection"},
					{"Modem", "Modem"},
					{"TCPIP", "TCP/IP"},
					{"UDP", "UDP"},
					{"SNMPV2", "SNMPV2"},
					{"SNMPV3", "SNMPV3"},
					{"Connect", "CONNECT"},
					//Panel Items in Serial connection
					{"TargetDevice", "Target Device"},
					{"ComPort", "Com port:"},
					{"BaudRate", "Baudrate:"},
					//Panel Items in SNMPV3
					{"SecurityParameters", "Security parameters"},
					{"UseAuthLabel", "Use Authentication"},
					{"UseEncLabel", "Use Encryption"},
					{"ReadPassword", "Read Password"},
					{"WritePassword", "Write Password"},
					{"AuthPassword", "Authentication Password"},
					{"EncPassword", "Encryption Password"},
					//Panel Items in Modem
					{"PhoneNumber", "Phone Number:"},
					//Panel items in TCPIP
					{"IPAddress", "IP Address:"},
					{"Port", "Port:"},
					//Panel items in SNMPV2
					{"SNMPCommunity", "SNMP Communities"},
					{"Read", "Read:"},
					{"Write", "Write:"},
					//Panel items in SNMPV3
					{"UserNameLabel", "Username:"},
					{"AuthKeyLabel", "Authentication Key:"},
					{"PrivKeyLabel", "Privacy Key:"},
					//Statusbar label
					{"DotNet", "Detected dotNet version: {0}"},
					{"Status", "Status:"},
					{"DeviceType", "Device Type(BXXXXX format, no leading ’B’ is needed –> e.g. BRTS28 as RTS28):"},
					{"DeviceSerial", "Device Serial(XXXXX format, prepend with 0s if shorter):"},
					{"AutoRecovery", "Perform Auto Recovery"},
					{"RecoveryArray", "Set Recovery Array"},
					{"LanguageLabel", "Language"},
					{ "StateTimeout", "Device not found"},
					{ "StateDetect", "Searching for device..."},
					{ "StateDeviceLost", "Device lost"},
					{ "StateInit", "Idle"},
					{ "RefreshOnRequest", "Refresh On Request Mode" }
				}
			},
			{ //Hungarian
				EllaNix.Language.Hungarian, new Dictionary<string, string>{
					//Menu items
					{"ConnectionType", "KAPCSOLÓDÁS TÍPUSA"},
					{"SerialConnection", "Soros kapcsolat"},
					{"Modem", "Modem"},
					{"TCPIP", "TCP/IP"},
					{"UDP", "UDP"},
					{"SNMPV2", "SNMPV2"},
					{"SNMPV3", "SNMPV3"},
					{"Connect", "KAPCSOLÓDÁS"},
					//Panel Items in Serial connection
					{"TargetDevice", "Eszköz"},
					{"ComPort", "Soros port:"},
					{"BaudRate", "Baudrate:"},
					//Panel Items in SNMPV3
					{"SecurityParameters", "Biztonsági paraméterek"},
					{"UseAuthLabel", "Hitelesítés használata"},
					{"UseEncLabel", "Titkosítás használata"},
					{"ReadPassword", "Olvasási jelszó"},
					{"WritePassword", "Írási jelszó"},
					{"AuthPassword", "Hitelesítési jelszó"},
					{"EncPassword", "Titkosítási jelszó"},
					//Panel Items in Modem
					{"PhoneNumber", "Telefonszám:"},
					//Panel items in TCPIP
					{"IPAddress", "IP cím:"},
					{"Port", "Port:"},
					//Panel items in SNMPV2
					{"SNMPCommunity", "SNMP community nevek"},
					{"Read", "Olvasás:"},
					{"Write", "Írás:"},
					//Panel items in SNMPV3
					{"UserNameLabel", "Felhasználónév:"},
					{"AuthKeyLabel", "Autentikációs kulcs:"},
					{"PrivKeyLabel", "Titkosítási kulcs:"},
					//Statusbar label
					{"DotNet", "Észlelt dotNET verzió: {0}"},
					{"Status", "Státusz:"},
					{"DeviceType", "Eszköz Típus(BXXXXX formátum, kezdő ’B’ betű nélkül, pl.: BRTS28 –> RTS28):"},
					{"DeviceSerial", "Eszköz sorszám(XXXXX formátum, nullákkal feltöltve ha rövidebb):"},
					{"AutoRecovery", "Automatikus Helyreállítás Indítása"},
					{"RecoveryArray", "Helyreállítási Sor Beállítása"},
					{"LanguageLabel", "Nyelv"},
					{ "StateTimeout", "Az eszköz nem található"},
					{ "StateDetect", "Eszköz keresése..."},
					{ "StateDeviceLost", "Az eszköz elveszett"},
					{ "StateInit", "Kezdeti állapot"},
					{ "RefreshOnRequest", "Gombnyomásos lekérdezési mód" }
				}
			}
		};
	}
}
