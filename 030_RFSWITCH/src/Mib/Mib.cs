/*
 * Builds one name-keyed catalogue of SNMP parameter entries and answers lookups by name through
 * GetEntry. Nested blocks declare MibEntry fields holding a name, an OID string and a numeric
 * argument. Most blocks' static constructors append their entries to one list shared through
 * MibBlock and then pass that whole list to Mib.AddEntries, which inserts only names not yet
 * present. Mib's static constructor starts the chain through IXVEFEN.Initialize, whose nested
 * Initialize calls make those constructors run in a fixed order. That order decides which entry
 * keeps a name, and it decides when list-only entries get registered.
 */
using System;
using System.Collections.Generic;

namespace RF_SWITCH.Mib
{
    /// <summary>
    /// Catalogue of device parameters, looked up by name. Entries are registered by the static
    /// constructors of the nested IXVEFEN blocks, which this class's static constructor forces to
    /// run.
    /// </summary>
    public class Mib
    {
        /// <summary>
        /// Classifies an entry through the optional fourth MibEntry constructor argument. Among the
        /// blocks here, only Pam.GeneralProperties passes it, and all six of its entries pass Mom.
        /// Every other entry uses the three-argument constructor, so whatever MibEntry does without
        /// a ParameterType applies to them.
        /// </summary>
        public enum ParameterType
        {
            /// <summary>
            /// Mom, Ini and Factory line up with the Mom, Ini and Fac suffixes of the column
            /// entries in Pam.CenterProperties.Settings. Those settings entries are still built
            /// without a ParameterType argument, so the suffix appears only in their names.
            /// </summary>
            Mom,
            Ini,
            Factory,
            /// <summary>
            /// No entry in this class passes TableItem. This holds even for the Table, Entry and
            /// Index entries in SNMPSettings and the Pam blocks, which use the three-argument
            /// constructor.
            /// </summary>
            TableItem
        }
        /// <summary>
        /// Name-keyed catalogue shared by every block. It has to be assigned by a field initializer
        /// rather than inside the static constructor after IXVEFEN.Initialize, because the nested
        /// static constructors write to it during that call. The default string comparer is ordinal
        /// and case-sensitive, so a key matches only when every character, whitespace included, is
        /// identical.
        /// </summary>
        protected static Dictionary<string, MibEntry> _mibEntries = new Dictionary<string, MibEntry>();

        /// <summary>
        /// Copies each entry of the given list into the catalogue under its Name and keeps
        /// whichever entry claimed a name first. The callers here pass the whole shared MibBlock
        /// list, so each call walks the entries of earlier blocks again and inserts only the
        /// newcomers. Example: when Pam.Commands passes the list after growing it from 134 to 141
        /// entries, the first 134 names are found and skipped and 7 are inserted. A null list makes
        /// the foreach throw NullReferenceException.
        /// </summary>
        protected static void AddEntries(List<MibEntry> mibEntries)
        {
            // The walk is in list order, which is the order blocks appended their entries. If two
            // entries ever carried the same name, the one appended earlier would become the
            // catalogue value.
            foreach (MibEntry entry in mibEntries)
            {
                // This guard makes a repeated name a silent no-op instead of the ArgumentException
                // that Dictionary.Add would throw. An entry that loses a name clash can then be
                // reached only through its static field, never through GetEntry. The check
                // compares ordinally, so names that differ only in case are separate keys.
                if (!_mibEntries.ContainsKey(entry.Name))
                {
                    // The key is the entry's own Name and the value is the entry object itself, so
                    // GetEntry(entry.Name) returns this same instance.
                    _mibEntries.Add(((MibEntry)entry).Name, (MibEntry)entry);
                }
            }
        }

        /// <summary>
        /// Taken only by Init. The static constructor, AddEntries and GetEntry do not lock, and
        /// they rely on the runtime running Mib's type initialization once.
        /// </summary>
        private static object _lock = new object();
        /// <summary>
        /// Written only by Init. The lock together with the ?? operator means it is assigned a new
        /// IXVEFEN instance at most once.
        /// </summary>
        private static Mib.IXVEFEN _ixvefenMib;

        /// <summary>
        /// Returns the catalogue entry registered under exactly this string, or null when no entry
        /// has it. Example: GetEntry("ixvefenDHCP") yields NetworkSettings.ixvefenDHCP, while
        /// "ixvefendhcp" yields null because keys are case-sensitive. Pam.GeneralProperties
        /// registers display names, so GetEntry("Pam Type") finds its PamType field and
        /// "ixvefenBPBS84PAM1Type" finds nothing. Passing a Names constant from the right block
        /// avoids spelling mismatches.
        /// </summary>
        public static MibEntry? GetEntry(string entryName)
        {
            // The ?. turns a null dictionary into "not found" instead of an exception. The field
            // initializer assigns the dictionary before any code here runs, so in practice
            // TryGetValue always executes. A null entryName still throws ArgumentNullException
            // from TryGetValue.
            if (_mibEntries?.TryGetValue(entryName, out MibEntry entry) ?? false)
            {
                return entry;
            }

            // Unknown names, including variants that differ only in case or spacing, end here
            // without an exception, so callers must check the result for null.
            return null;
        }

        /// <summary>
        /// Runs once, on first use of any static member of Mib, so the first GetEntry call already
        /// sees every registered entry. IXVEFEN.Initialize walks the nested blocks, and each
        /// block's Initialize call makes the runtime run that block's static constructor, which is
        /// where the entries are actually registered. Those constructors call back into
        /// Mib.AddEntries while this constructor is still running. The runtime lets the same thread
        /// re-enter a type it is initializing, and the dictionary is already usable because static
        /// field initializers run before this body.
        /// </summary>
        static Mib()
        {
            // If any block's static constructor throws, the exception escapes this constructor. An
            // example is a repeated key in the direct Dictionary.Add calls of
            // Pam.CenterProperties.Alarms. Mib is then marked as failed, and every later access to
            // it, including GetEntry, throws TypeInitializationException.
            IXVEFEN.Initialize();
        }

        /// <summary>
        /// Creates the single IXVEFEN instance on demand. Two threads racing here still produce one
        /// instance, because the second thread enters the lock after the first has assigned the
        /// field and then finds it set. A repeat call assigns the existing instance to itself.
        /// </summary>
        private static void Init()
        {
            lock (_lock)
            {
                _ixvefenMib = _ixvefenMib ?? new Mib.IXVEFEN();
            }
        }

        /// <summary>
        /// Root of the block tree. Its static Initialize is the one entry point Mib calls, and the
        /// registering constructors of the nested blocks run as side effects of the Initialize
        /// chain beneath it.
        /// </summary>
        internal class IXVEFEN
        {
            /// <summary>
            /// Visits the three top-level blocks in a fixed order. AddEntries keeps the first entry
            /// under a name, so this order and the order inside each nested Initialize decide which
            /// entry GetEntry returns if two blocks ever declare the same name.
            /// </summary>
            internal static void Initialize()
            {
                Mib.IXVEFEN.CurrentDeviceInfo.Initialize();
                // AdminSettings has no static constructor of its own. Its Initialize forwards to
                // NetworkSettings and then SNMPSettings, which together take the shared list from
                // 4 to 47 entries.
                Mib.IXVEFEN.AdminSettings.Initialize();
                // This is the last and largest step. SwitchMatrix.Initialize registers the Pam
                // blocks before its own, takes the shared list from 47 to 166 entries, and has
                // Pam.CenterProperties.Alarms write 8 more keys straight into the dictionary.
                Mib.IXVEFEN.SwitchMatrix.Initialize();
            }

            /// <summary>
            /// Four scalar entries for the device itself, all under the same .3 branch. The fields
            /// are built from string literals that repeat the values in Names and Oid rather than
            /// referring to them.
            /// </summary>
            internal class CurrentDeviceInfo : MibBlock
            {
                /// <summary>
                /// Called once by IXVEFEN.Initialize. A second call only sets the flag again,
                /// because the runtime runs a static constructor at most once per type and does not
                /// rerun the registration.
                /// </summary>
                internal static void Initialize()
                {
                    // _initDone is one static field on MibBlock, so this assignment sets the same
                    // flag that every other block's Initialize sets. It turns true at this first
                    // call, and nothing here sets it back to false.
                    MibBlock._initDone = true;
                }

                /// <summary>
                /// Built from literals rather than from Names and Oid below, so editing a constant
                /// there changes neither the registered key nor the OID. The trailing .0 is the
                /// SNMP convention for the single instance of a scalar object.
                /// </summary>
                public static readonly MibEntry ixvefenCurrentDeviceName = new MibEntry("ixvefenCurrentDeviceName", ".1.3.6.1.4.1.38142.3.1.0", 4);
                public static readonly MibEntry ixvefenCurrentDeviceType = new MibEntry("ixvefenCurrentDeviceType", ".1.3.6.1.4.1.38142.3.2.0", 4);
                public static readonly MibEntry ixvefenCurrentDeviceSerial = new MibEntry("ixvefenCurrentDeviceSerial", ".1.3.6.1.4.1.38142.3.3.0", 4);
                public static readonly MibEntry ixvefenCurrentDeviceOID = new MibEntry("ixvefenCurrentDeviceOID", ".1.3.6.1.4.1.38142.3.4.0", 4);

                /// <summary>
                /// Static field initializers run before this body, so the four entries already
                /// exist when added. This is the first block IXVEFEN.Initialize reaches, so
                /// afterwards the shared list holds exactly these 4.
                /// </summary>
                static CurrentDeviceInfo()
                {
                    MibBlock._entries.Add(ixvefenCurrentDeviceName);
                    MibBlock._entries.Add(ixvefenCurrentDeviceType);
                    MibBlock._entries.Add(ixvefenCurrentDeviceSerial);
                    MibBlock._entries.Add(ixvefenCurrentDeviceOID);
                    Mib.AddEntries(MibBlock._entries);
                }

                /// <summary>
                /// Compile-time constants equal to the registered names, usable as GetEntry keys,
                /// for example GetEntry(CurrentDeviceInfo.Names.ixvefenCurrentDeviceSerial).
                /// Reading a const runs no static constructor, because the compiler inlines the
                /// value.
                /// </summary>
                internal class Names
                {
                    public const string ixvefenCurrentDeviceName = "ixvefenCurrentDeviceName";
                    public const string ixvefenCurrentDeviceType = "ixvefenCurrentDeviceType";
                    public const string ixvefenCurrentDeviceSerial = "ixvefenCurrentDeviceSerial";
                    public const string ixvefenCurrentDeviceOID = "ixvefenCurrentDeviceOID";
                }

                /// <summary>
                /// OID strings matching the entry fields above. This class is named Oid here, as it
                /// is in SwitchMatrix.GeneralProperties, SwitchMatrix.CenterProperties.Alarms and
                /// MonitoredParameters, and Pam.Commands, while the other blocks name it Oids.
                /// Check the block before writing a qualified reference.
                /// </summary>
                internal class Oid
                {
                    public const string ixvefenCurrentDeviceName = ".1.3.6.1.4.1.38142.3.1.0";
                    public const string ixvefenCurrentDeviceType = ".1.3.6.1.4.1.38142.3.2.0";
                    public const string ixvefenCurrentDeviceSerial = ".1.3.6.1.4.1.38142.3.3.0";
                    public const string ixvefenCurrentDeviceOID = ".1.3.6.1.4.1.38142.3.4.0";
                }
            }

            /// <summary>
            /// Container for the network and SNMP blocks. It declares no entry fields and no static
            /// constructor, so only its two nested blocks add anything to the list or the
            /// catalogue.
            /// </summary>
            internal class AdminSettings : MibBlock
            {
                /// <summary>
                /// NetworkSettings runs before SNMPSettings, so the six network entries come before
                /// the 37 SNMP entries in the shared list. They are also inserted first into the
                /// dictionary.
                /// </summary>
                internal static void Initialize()
                {
                    NetworkSettings.Initialize();
                    SNMPSettings.Initialize();
                }

                /// <summary>
                /// Both this class and Oids below are empty. The names and OIDs of this area live
                /// in NetworkSettings and SNMPSettings.
                /// </summary>
                internal class Names
                {

                }

                internal class Oids
                {

                }

                /// <summary>
                /// Scalar network-configuration entries under the .2.1 branch. Like
                /// CurrentDeviceInfo, the fields are built from literals that duplicate the nested
                /// Names and Oids constants.
                /// </summary>
                internal class NetworkSettings : MibBlock
                {
                    

                    /// <summary>
                    /// IXVEFEN reaches this block only through AdminSettings.Initialize. Calling
                    /// this method is what starts the static constructor below, and the body itself
                    /// only sets the shared flag.
                    /// </summary>
                    internal static void Initialize()
                    {
                        MibBlock._initDone = true;
                    }
                    /// <summary>
                    /// Sub-identifiers 1 to 5 and 7 of the .2.1 branch are used here. Every
                    /// SNMPSettings OID starts with .2.1.6, so the two blocks' OIDs do not overlap.
                    /// The six entries pass 64, 4 or 2 as the third argument, and MibEntry receives
                    /// these values unchanged.
                    /// </summary>
                    public static readonly MibEntry ixvefenCurrentIP = new MibEntry("ixvefenCurrentIP", ".1.3.6.1.4.1.38142.2.1.1.0", 64);
                    public static readonly MibEntry ixvefenMACAddress = new MibEntry("ixvefenMACAddress", ".1.3.6.1.4.1.38142.2.1.2.0", 4);
                    public static readonly MibEntry ixvefenDefaultIP = new MibEntry("ixvefenDefaultIP", ".1.3.6.1.4.1.38142.2.1.3.0", 64);
                    public static readonly MibEntry ixvefenIPMask = new MibEntry("ixvefenIPMask", ".1.3.6.1.4.1.38142.2.1.4.0", 64);
                    public static readonly MibEntry ixvefenDHCP = new MibEntry("ixvefenDHCP", ".1.3.6.1.4.1.38142.2.1.5.0", 2);
                    public static readonly MibEntry ixvefenGateway = new MibEntry("ixvefenGateway", ".1.3.6.1.4.1.38142.2.1.7.0", 64);

                    /// <summary>
                    /// Runs after CurrentDeviceInfo in IXVEFEN order. The shared list goes from 4
                    /// to 10 entries, and AddEntries inserts only these 6.
                    /// </summary>
                    static NetworkSettings()
                    {
                        MibBlock._entries.Add(ixvefenCurrentIP);
                        MibBlock._entries.Add(ixvefenMACAddress);
                        MibBlock._entries.Add(ixvefenDefaultIP);
                        MibBlock._entries.Add(ixvefenIPMask);
                        MibBlock._entries.Add(ixvefenDHCP);
                        MibBlock._entries.Add(ixvefenGateway);
                        Mib.AddEntries(MibBlock._entries);
                    }

                    /// <summary>
                    /// Constants matching the literal names in the fields above. Nothing ties the
                    /// two together, so a rename must change both or GetEntry(Names.x) will return
                    /// null.
                    /// </summary>
                    internal class Names
                    {
                        public const string ixvefenCurrentIP = "ixvefenCurrentIP";
                        public const string ixvefenMACAddress = "ixvefenMACAddress";
                        public const string ixvefenDefaultIP = "ixvefenDefaultIP";
                        public const string ixvefenIPMask = "ixvefenIPMask";
                        public const string ixvefenDHCP = "ixvefenDHCP";
                        public const string ixvefenGateway = "ixvefenGateway";
                    }

                    /// <summary>
                    /// OID constants for callers that need the OID string itself. GetEntry looks
                    /// entries up by name, never by these values.
                    /// </summary>
                    internal class Oids
                    {
                        public const string ixvefenCurrentIP = ".1.3.6.1.4.1.38142.2.1.1.0";
                        public const string ixvefenMACAddress = ".1.3.6.1.4.1.38142.2.1.2.0";
                        public const string ixvefenDefaultIP = ".1.3.6.1.4.1.38142.2.1.3.0";
                        public const string ixvefenIPMask = ".1.3.6.1.4.1.38142.2.1.4.0";
                        public const string ixvefenDHCP = ".1.3.6.1.4.1.38142.2.1.5.0";
                        public const string ixvefenGateway = ".1.3.6.1.4.1.38142.2.1.7.0";
                    }
                }
                /// <summary>
                /// SNMP agent configuration under .2.1.6, covering community tables, trap settings
                /// and user tables. Unlike the blocks above, its entry fields are built from its
                /// own Names and Oids classes, so the registered names and OIDs equal those
                /// constants by construction.
                /// </summary>
                internal class SNMPSettings : MibBlock
                {

                    /// <summary>
                    /// Reached from AdminSettings.Initialize after NetworkSettings. Calling it
                    /// starts the static constructor, which appends and registers the 37 entries.
                    /// </summary>
                    internal static void Initialize()
                    {
                        MibBlock._initDone = true;
                    }
                    /// <summary>
                    /// These are static readonly fields, not const, so they are read at run time.
                    /// Initializing the entry fields below touches Names and makes the runtime
                    /// initialize these strings first, whatever the textual order.
                    /// </summary>
                    internal class Names
                    {
                        public static readonly string ixvefenReadCommunityTable = "ixvefenReadCommunityTable";
                        public static readonly string ixvefenReadCommunityEntry = "ixvefenReadCommunityEntry";
                        public static readonly string ixvefenReadCommunityIndex = "ixvefenReadCommunityIndex";
                        public static readonly string ixvefenReadCommunityName = "ixvefenReadCommunityName";
                        public static readonly string ixvefenWriteCommunityTable = "ixvefenWriteCommunityTable";
                        public static readonly string ixvefenWriteCommunityEntry = "ixvefenWriteCommunityEntry";
                        public static readonly string ixvefenWriteCommunityIndex = "ixvefenWriteCommunityIndex";
                        public static readonly string ixvefenWriteCommunityName = "ixvefenWriteCommunityName";
                        public static readonly string ixvefenGlobalTrapEnable = "ixvefenGlobalTrapEnable";
                        public static readonly string ixvefenTrapTable = "ixvefenTrapTable";
                        public static readonly string ixvefenTrapEntry = "ixvefenTrapEntry";
                        public static readonly string ixvefenTrapIndex = "ixvefenTrapIndex";
                        public static readonly string ixvefenTrapEnable = "ixvefenTrapEnable";
                        public static readonly string ixvefenTrapCommunity = "ixvefenTrapCommunity";
                        public static readonly string ixvefenTrapDestination = "ixvefenTrapDestination";
                        public static readonly string ixvefenTrapIntervalFailed = "ixvefenTrapIntervalFailed";
                        public static readonly string ixvefenTrapIntervalHeartbeat = "ixvefenTrapIntervalHeartbeat";
                        public static readonly string ixvefenHeartbeatEnable = "ixvefenHeartbeatEnable";
                        public static readonly string ixvefenTrapInfoTable = "ixvefenTrapInfoTable";
                        public static readonly string ixvefenTrapInfoEntry = "ixvefenTrapInfoEntry";
                        public static readonly string ixvefenTrapInfoIndex = "ixvefenTrapInfoIndex";
                        public static readonly string ixvefenTrapInfoStr = "ixvefenTrapInfoStr";
                        public static readonly string ixvefenTrapInfoValue = "ixvefenTrapInfoValue";
                        public static readonly string ixvefenTrapsRequireAcknowledgement = "ixvefenTrapsRequireAcknowledgement";
                        public static readonly string ixvefenTrapsNumberOfRetries = "ixvefenTrapsNumberOfRetries";
                        public static readonly string ixvefenTrapsRetryPeriod = "ixvefenTrapsRetryPeriod";
                        public static readonly string ixvefenTrapsAcknowledge = "ixvefenTrapsAcknowledge";
                        public static readonly string ixvefenMinSnmpVersion = "ixvefenMinSnmpVersion";
                        public static readonly string ixvefenTrapSnmpVersion = "ixvefenTrapSnmpVersion";
                        public static readonly string ixvefenSnmpUsersTable = "ixvefenSnmpUsersTable";
                        public static readonly string ixvefenSnmpUsersEntry = "ixvefenSnmpUsersEntry";
                        public static readonly string ixvefenSnmpUsersIndex = "ixvefenSnmpUsersIndex";
                        public static readonly string ixvefenUsername = "ixvefenUsername";
                        public static readonly string ixvefenUserPrivilege = "ixvefenUserPrivilege";
                        public static readonly string ixvefenFirstTimeSetupDone = "ixvefenFirstTimeSetupDone";
                        public static readonly string ixvefenCurrentUserPrivilege = "ixvefenCurrentUserPrivilege";
                        public static readonly string ixvefenMaxSnmpVersion = "ixvefenMaxSnmpVersion";
                    }
                    /// <summary>
                    /// Tables follow the SNMP SMI layout. A Table OID has its Entry at Table.1, the
                    /// Index column at Entry.1, and value columns numbered under the entry. For
                    /// example, ReadCommunityTable is .6.1, its Entry .6.1.1, its Index .6.1.1.1
                    /// and its Name .6.1.1.2. Several scalars end in .0.
                    /// </summary>
                    internal class Oids
                    {
                        public static readonly string ixvefenReadCommunityTable = ".1.3.6.1.4.1.38142.2.1.6.1";
                        public static readonly string ixvefenReadCommunityEntry = ".1.3.6.1.4.1.38142.2.1.6.1.1";
                        public static readonly string ixvefenReadCommunityIndex = ".1.3.6.1.4.1.38142.2.1.6.1.1.1";
                        public static readonly string ixvefenReadCommunityName = ".1.3.6.1.4.1.38142.2.1.6.1.1.2";
                        public static readonly string ixvefenWriteCommunityTable = ".1.3.6.1.4.1.38142.2.1.6.2";
                        public static readonly string ixvefenWriteCommunityEntry = ".1.3.6.1.4.1.38142.2.1.6.2.1";
                        public static readonly string ixvefenWriteCommunityIndex = ".1.3.6.1.4.1.38142.2.1.6.2.1.1";
                        public static readonly string ixvefenWriteCommunityName = ".1.3.6.1.4.1.38142.2.1.6.2.1.2";
                        public static readonly string ixvefenGlobalTrapEnable = ".1.3.6.1.4.1.38142.2.1.6.3.0";
                        public static readonly string ixvefenTrapTable = ".1.3.6.1.4.1.38142.2.1.6.4";
                        public static readonly string ixvefenTrapEntry = ".1.3.6.1.4.1.38142.2.1.6.4.1";
                        public static readonly string ixvefenTrapIndex = ".1.3.6.1.4.1.38142.2.1.6.4.1.1";
                        public static readonly string ixvefenTrapEnable = ".1.3.6.1.4.1.38142.2.1.6.4.1.2";
                        public static readonly string ixvefenTrapCommunity = ".1.3.6.1.4.1.38142.2.1.6.4.1.3";
                        public static readonly string ixvefenTrapDestination = ".1.3.6.1.4.1.38142.2.1.6.4.1.4";
                        public static readonly string ixvefenTrapIntervalFailed = ".1.3.6.1.4.1.38142.2.1.6.5.0";
                        public static readonly string ixvefenTrapIntervalHeartbeat = ".1.3.6.1.4.1.38142.2.1.6.6.0";
                        public static readonly string ixvefenHeartbeatEnable = ".1.3.6.1.4.1.38142.2.1.6.7.0";
                        public static readonly string ixvefenTrapInfoTable = ".1.3.6.1.4.1.38142.2.1.6.8";
                        public static readonly string ixvefenTrapInfoEntry = ".1.3.6.1.4.1.38142.2.1.6.8.1";
                        public static readonly string ixvefenTrapInfoIndex = ".1.3.6.1.4.1.38142.2.1.6.8.1.1";
                        public static readonly string ixvefenTrapInfoStr = ".1.3.6.1.4.1.38142.2.1.6.8.1.2";
                        public static readonly string ixvefenTrapInfoValue = ".1.3.6.1.4.1.38142.2.1.6.8.1.3";
                        public static readonly string ixvefenTrapsRequireAcknowledgement = ".1.3.6.1.4.1.38142.2.1.6.20";
                        public static readonly string ixvefenTrapsNumberOfRetries = ".1.3.6.1.4.1.38142.2.1.6.25";
                        public static readonly string ixvefenTrapsRetryPeriod = ".1.3.6.1.4.1.38142.2.1.6.30";
                        public static readonly string ixvefenTrapsAcknowledge = ".1.3.6.1.4.1.38142.2.1.6.35";
                        public static readonly string ixvefenMinSnmpVersion = ".1.3.6.1.4.1.38142.2.1.6.40.0";
                        public static readonly string ixvefenTrapSnmpVersion = ".1.3.6.1.4.1.38142.2.1.6.45.0";
                        public static readonly string ixvefenSnmpUsersTable = ".1.3.6.1.4.1.38142.2.1.6.50";
                        public static readonly string ixvefenSnmpUsersEntry = ".1.3.6.1.4.1.38142.2.1.6.50.1";
                        public static readonly string ixvefenSnmpUsersIndex = ".1.3.6.1.4.1.38142.2.1.6.50.1.1";
                        public static readonly string ixvefenUsername = ".1.3.6.1.4.1.38142.2.1.6.50.1.5";
                        public static readonly string ixvefenUserPrivilege = ".1.3.6.1.4.1.38142.2.1.6.50.1.20";
                        public static readonly string ixvefenFirstTimeSetupDone = ".1.3.6.1.4.1.38142.2.1.6.55";
                        public static readonly string ixvefenCurrentUserPrivilege = ".1.3.6.1.4.1.38142.2.1.6.60";
                        public static readonly string ixvefenMaxSnmpVersion = ".1.3.6.1.4.1.38142.2.1.6.65.0";
                    }
                    /// <summary>
                    /// All 37 entries pass through MibEntry's three-argument constructor. The third
                    /// argument is 2 for most of them, with TrapCommunity passing 4 and
                    /// TrapDestination passing 64.
                    /// </summary>
                    public static readonly MibEntry ixvefenReadCommunityTable = new MibEntry(Names.ixvefenReadCommunityTable, Oids.ixvefenReadCommunityTable, 2);
                    public static readonly MibEntry ixvefenReadCommunityEntry = new MibEntry(Names.ixvefenReadCommunityEntry, Oids.ixvefenReadCommunityEntry, 2);
                    public static readonly MibEntry ixvefenReadCommunityIndex = new MibEntry(Names.ixvefenReadCommunityIndex, Oids.ixvefenReadCommunityIndex, 2);
                    public static readonly MibEntry ixvefenReadCommunityName = new MibEntry(Names.ixvefenReadCommunityName, Oids.ixvefenReadCommunityName, 2);
                    public static readonly MibEntry ixvefenWriteCommunityTable = new MibEntry(Names.ixvefenWriteCommunityTable, Oids.ixvefenWriteCommunityTable, 2);
                    public static readonly MibEntry ixvefenWriteCommunityEntry = new MibEntry(Names.ixvefenWriteCommunityEntry, Oids.ixvefenWriteCommunityEntry, 2);
                    public static readonly MibEntry ixvefenWriteCommunityIndex = new MibEntry(Names.ixvefenWriteCommunityIndex, Oids.ixvefenWriteCommunityIndex, 2);
                    public static readonly MibEntry ixvefenWriteCommunityName = new MibEntry(Names.ixvefenWriteCommunityName, Oids.ixvefenWriteCommunityName, 2);
                    public static readonly MibEntry ixvefenGlobalTrapEnable = new MibEntry(Names.ixvefenGlobalTrapEnable, Oids.ixvefenGlobalTrapEnable, 2);
                    public static readonly MibEntry ixvefenTrapTable = new MibEntry(Names.ixvefenTrapTable, Oids.ixvefenTrapTable, 2);
                    public static readonly MibEntry ixvefenTrapEntry = new MibEntry(Names.ixvefenTrapEntry, Oids.ixvefenTrapEntry, 2);
                    public static readonly MibEntry ixvefenTrapIndex = new MibEntry(Names.ixvefenTrapIndex, Oids.ixvefenTrapIndex, 2);
                    public static readonly MibEntry ixvefenTrapEnable = new MibEntry(Names.ixvefenTrapEnable, Oids.ixvefenTrapEnable, 2);
                    public static readonly MibEntry ixvefenTrapCommunity = new MibEntry(Names.ixvefenTrapCommunity, Oids.ixvefenTrapCommunity, 4);
                    public static readonly MibEntry ixvefenTrapDestination = new MibEntry(Names.ixvefenTrapDestination, Oids.ixvefenTrapDestination, 64);
                    public static readonly MibEntry ixvefenTrapIntervalFailed = new MibEntry(Names.ixvefenTrapIntervalFailed, Oids.ixvefenTrapIntervalFailed, 2);
                    public static readonly MibEntry ixvefenTrapIntervalHeartbeat = new MibEntry(Names.ixvefenTrapIntervalHeartbeat, Oids.ixvefenTrapIntervalHeartbeat, 2);
                    public static readonly MibEntry ixvefenHeartbeatEnable = new MibEntry(Names.ixvefenHeartbeatEnable, Oids.ixvefenHeartbeatEnable, 2);
                    public static readonly MibEntry ixvefenTrapInfoTable = new MibEntry(Names.ixvefenTrapInfoTable, Oids.ixvefenTrapInfoTable, 2);
                    public static readonly MibEntry ixvefenTrapInfoEntry = new MibEntry(Names.ixvefenTrapInfoEntry, Oids.ixvefenTrapInfoEntry, 2);
                    public static readonly MibEntry ixvefenTrapInfoIndex = new MibEntry(Names.ixvefenTrapInfoIndex, Oids.ixvefenTrapInfoIndex, 2);
                    public static readonly MibEntry ixvefenTrapInfoStr = new MibEntry(Names.ixvefenTrapInfoStr, Oids.ixvefenTrapInfoStr, 2);
                    public static readonly MibEntry ixvefenTrapInfoValue = new MibEntry(Names.ixvefenTrapInfoValue, Oids.ixvefenTrapInfoValue, 2);
                    public static readonly MibEntry ixvefenTrapsRequireAcknowledgement = new MibEntry(Names.ixvefenTrapsRequireAcknowledgement, Oids.ixvefenTrapsRequireAcknowledgement, 2);
                    public static readonly MibEntry ixvefenTrapsNumberOfRetries = new MibEntry(Names.ixvefenTrapsNumberOfRetries, Oids.ixvefenTrapsNumberOfRetries, 2);
                    public static readonly MibEntry ixvefenTrapsRetryPeriod = new MibEntry(Names.ixvefenTrapsRetryPeriod, Oids.ixvefenTrapsRetryPeriod, 2);
                    public static readonly MibEntry ixvefenTrapsAcknowledge = new MibEntry(Names.ixvefenTrapsAcknowledge, Oids.ixvefenTrapsAcknowledge, 2);
                    public static readonly MibEntry ixvefenMinSnmpVersion = new MibEntry(Names.ixvefenMinSnmpVersion, Oids.ixvefenMinSnmpVersion, 2);
                    public static readonly MibEntry ixvefenTrapSnmpVersion = new MibEntry(Names.ixvefenTrapSnmpVersion, Oids.ixvefenTrapSnmpVersion, 2);
                    public static readonly MibEntry ixvefenSnmpUsersTable = new MibEntry(Names.ixvefenSnmpUsersTable, Oids.ixvefenSnmpUsersTable, 2);
                    public static readonly MibEntry ixvefenSnmpUsersEntry = new MibEntry(Names.ixvefenSnmpUsersEntry, Oids.ixvefenSnmpUsersEntry, 2);
                    public static readonly MibEntry ixvefenSnmpUsersIndex = new MibEntry(Names.ixvefenSnmpUsersIndex, Oids.ixvefenSnmpUsersIndex, 2);
                    public static readonly MibEntry ixvefenUsername = new MibEntry(Names.ixvefenUsername, Oids.ixvefenUsername, 2);
                    public static readonly MibEntry ixvefenUserPrivilege = new MibEntry(Names.ixvefenUserPrivilege, Oids.ixvefenUserPrivilege, 2);
                    public static readonly MibEntry ixvefenFirstTimeSetupDone = new MibEntry(Names.ixvefenFirstTimeSetupDone, Oids.ixvefenFirstTimeSetupDone, 2);
                    public static readonly MibEntry ixvefenCurrentUserPrivilege = new MibEntry(Names.ixvefenCurrentUserPrivilege, Oids.ixvefenCurrentUserPrivilege, 2);
                    public static readonly MibEntry ixvefenMaxSnmpVersion = new MibEntry(Names.ixvefenMaxSnmpVersion, Oids.ixvefenMaxSnmpVersion, 2);
                    /// <summary>
                    /// Appends all 37 SNMP entries, taking the shared list from 10 to 47, and then
                    /// registers them. AddEntries finds the first 10 names already present and
                    /// inserts the remaining 37.
                    /// </summary>
                    static SNMPSettings()
                    {
                        MibBlock._entries.Add(ixvefenReadCommunityTable);
                        MibBlock._entries.Add(ixvefenReadCommunityEntry);
                        MibBlock._entries.Add(ixvefenReadCommunityIndex);
                        MibBlock._entries.Add(ixvefenReadCommunityName);
                        MibBlock._entries.Add(ixvefenWriteCommunityTable);
                        MibBlock._entries.Add(ixvefenWriteCommunityEntry);
                        MibBlock._entries.Add(ixvefenWriteCommunityIndex);
                        MibBlock._entries.Add(ixvefenWriteCommunityName);
                        MibBlock._entries.Add(ixvefenGlobalTrapEnable);
                        MibBlock._entries.Add(ixvefenTrapTable);
                        MibBlock._entries.Add(ixvefenTrapEntry);
                        MibBlock._entries.Add(ixvefenTrapIndex);
                        MibBlock._entries.Add(ixvefenTrapEnable);
                        MibBlock._entries.Add(ixvefenTrapCommunity);
                        MibBlock._entries.Add(ixvefenTrapDestination);
                        MibBlock._entries.Add(ixvefenTrapIntervalFailed);
                        MibBlock._entries.Add(ixvefenTrapIntervalHeartbeat);
                        MibBlock._entries.Add(ixvefenHeartbeatEnable);
                        MibBlock._entries.Add(ixvefenTrapInfoTable);
                        MibBlock._entries.Add(ixvefenTrapInfoEntry);
                        MibBlock._entries.Add(ixvefenTrapInfoIndex);
                        MibBlock._entries.Add(ixvefenTrapInfoStr);
                        MibBlock._entries.Add(ixvefenTrapInfoValue);
                        MibBlock._entries.Add(ixvefenTrapsRequireAcknowledgement);
                        MibBlock._entries.Add(ixvefenTrapsNumberOfRetries);
                        MibBlock._entries.Add(ixvefenTrapsRetryPeriod);
                        MibBlock._entries.Add(ixvefenTrapsAcknowledge);
                        MibBlock._entries.Add(ixvefenMinSnmpVersion);
                        MibBlock._entries.Add(ixvefenTrapSnmpVersion);
                        MibBlock._entries.Add(ixvefenSnmpUsersTable);
                        MibBlock._entries.Add(ixvefenSnmpUsersEntry);
                        MibBlock._entries.Add(ixvefenSnmpUsersIndex);
                        MibBlock._entries.Add(ixvefenUsername);
                        MibBlock._entries.Add(ixvefenUserPrivilege);
                        MibBlock._entries.Add(ixvefenFirstTimeSetupDone);
                        MibBlock._entries.Add(ixvefenCurrentUserPrivilege);
                        MibBlock._entries.Add(ixvefenMaxSnmpVersion);
                        Mib.AddEntries(MibBlock._entries);
                    }
                }
            }

            /// <summary>
            /// Groups two sets of blocks. Pam has OIDs sharing the .5.1.30.20.10.20 prefix. The
            /// switch's own blocks are mostly under .5.1.50.20, while the Alarms and
            /// MonitoredParameters of CenterProperties sit under .5.1.30.20.10.15.
            /// </summary>
            internal class SwitchMatrix : MibBlock
            {
                /// <summary>
                /// Empty, because SwitchMatrix declares no entry fields of its own. Its
                /// registration work happens in Initialize and the nested blocks.
                /// </summary>
                static SwitchMatrix()
                {

                }

                /// <summary>
                /// Runs Pam first, then GeneralProperties, CenterProperties and Commands. Those
                /// three names resolve to SwitchMatrix's own nested classes and not to the
                /// same-named classes inside Pam, because name lookup searches the innermost
                /// enclosing type first.
                /// </summary>
                internal static void Initialize()
                {
                    // Pam runs first, so all 94 list entries and 8 direct keys of the Pam blocks
                    // are in the catalogue before any switch entry. On a name clash, the Pam entry
                    // would keep the key.
                    Pam.Initialize();
                    GeneralProperties.Initialize();
                    CenterProperties.Initialize();
                    Commands.Initialize();
                    // A final sweep over the whole 166-entry list. Each block reached above has
                    // already called AddEntries, so every entry is found and skipped. The sweep
                    // would still register any entry that a block appended without calling
                    // AddEntries.
                    Mib.AddEntries(_entries);
                    // Sets the one shared flag, which earlier blocks have already set to true.
                    MibBlock._initDone = true;
                }
                /// <summary>
                /// Four command entries under .50.20.1, built from the nested Names and Oids
                /// fields.
                /// </summary>
                internal class Commands : MibBlock
                {
                    
                    /// <summary>
                    /// Names and Oids here are plain static fields, neither const nor readonly.
                    /// These entries read them once, during this class's type initialization.
                    /// </summary>
                    public static readonly MibEntry ixvefenBUSW18SaveIni = new MibEntry(Names.ixvefenBUSW18SaveIni, Oids.ixvefenBUSW18SaveIni, 4);
                    public static readonly MibEntry ixvefenBUSW18RecallIni = new MibEntry(Names.ixvefenBUSW18RecallIni, Oids.ixvefenBUSW18RecallIni, 4);
                    public static readonly MibEntry ixvefenBUSW18RecallFactory = new MibEntry(Names.ixvefenBUSW18RecallFactory, Oids.ixvefenBUSW18RecallFactory, 4);
                    public static readonly MibEntry ixvefenBUSW18SaveFactory = new MibEntry(Names.ixvefenBUSW18SaveFactory, Oids.ixvefenBUSW18SaveFactory, 4);

                    /// <summary>
                    /// Reached last from SwitchMatrix.Initialize. Calling it starts the static
                    /// constructor below.
                    /// </summary>
                    internal static void Initialize()
                    {
                        MibBlock._initDone = true;
                    }

                    /// <summary>
                    /// Takes the shared list from 162 to 166 entries and registers the four new
                    /// names. After this, every list entry in the catalogue is present, and the
                    /// later sweep inserts nothing.
                    /// </summary>
                    static Commands()
                    {
                        MibBlock._entries.Add(ixvefenBUSW18SaveIni);
                        MibBlock._entries.Add(ixvefenBUSW18RecallIni);
                        MibBlock._entries.Add(ixvefenBUSW18RecallFactory);
                        MibBlock._entries.Add(ixvefenBUSW18SaveFactory);
                        Mib.AddEntries(MibBlock._entries);
                    }

                    /// <summary>
                    /// These are mutable static strings. Assigning one after initialization does
                    /// not change the entry already built or its key in the dictionary, because
                    /// both hold the string the field held at that moment.
                    /// </summary>
                    internal class Names
                    {
                        public static string ixvefenBUSW18SaveIni = "ixvefenBUSW18SaveIni";
                        public static string ixvefenBUSW18RecallIni = "ixvefenBUSW18RecallIni";
                        public static string ixvefenBUSW18RecallFactory = "ixvefenBUSW18RecallFactory";
                        public static string ixvefenBUSW18SaveFactory = "ixvefenBUSW18SaveFactory";
                    }
                    internal class Oids
                    {
                        public static string ixvefenBUSW18SaveIni = ".1.3.6.1.4.1.38142.5.1.50.20.1.2.0";
                        public static string ixvefenBUSW18RecallIni = ".1.3.6.1.4.1.38142.5.1.50.20.1.3.0";
                        public static string ixvefenBUSW18RecallFactory = ".1.3.6.1.4.1.38142.5.1.50.20.1.4.0";
                        public static string ixvefenBUSW18SaveFactory = ".1.3.6.1.4.1.38142.5.1.50.20.1.5.0";


                    }
                }

                /// <summary>
                /// Nine identification entries of the switch under .50.20.2, built from literals
                /// that repeat the values in Names and Oid.
                /// </summary>
                internal class GeneralProperties : MibBlock
                {
                    internal static void Initialize()
                    {
                        MibBlock._initDone = true;
                    }
                    /// <summary>
                    /// The last sub-identifiers run 2 to 6, then 9, 25, 30 and 35. Each OID is
                    /// written out in full, and no code derives one from another.
                    /// </summary>
                    public static readonly MibEntry ixvefenBUSW18Type = new MibEntry("ixvefenBUSW18Type", ".1.3.6.1.4.1.38142.5.1.50.20.2.2", 4);
                    public static readonly MibEntry ixvefenBUSW18SerialNumber = new MibEntry("ixvefenBUSW18SerialNumber", ".1.3.6.1.4.1.38142.5.1.50.20.2.3", 4);
                    public static readonly MibEntry ixvefenBUSW18FirmwareVersion = new MibEntry("ixvefenBUSW18FirmwareVersion", ".1.3.6.1.4.1.38142.5.1.50.20.2.4", 4);
                    public static readonly MibEntry ixvefenBUSW18ManufacturingDate = new MibEntry("ixvefenBUSW18ManufacturingDate", ".1.3.6.1.4.1.38142.5.1.50.20.2.5", 4);
                    public static readonly MibEntry ixvefenBUSW18FrequencyCode = new MibEntry("ixvefenBUSW18FrequencyCode", ".1.3.6.1.4.1.38142.5.1.50.20.2.6", 4);
                    public static readonly MibEntry ixvefenBUSW18Iden = new MibEntry("ixvefenBUSW18Iden", ".1.3.6.1.4.1.38142.5.1.50.20.2.9", 4);
                    public static readonly MibEntry ixvefenBUSW18HardwareVersion = new MibEntry("ixvefenBUSW18HardwareVersion", ".1.3.6.1.4.1.38142.5.1.50.20.2.25", 4);
                    public static readonly MibEntry ixvefenBUSW18Comment = new MibEntry("ixvefenBUSW18Comment", ".1.3.6.1.4.1.38142.5.1.50.20.2.30", 4);
                    public static readonly MibEntry ixvefenBUSW18NumericId = new MibEntry("ixvefenBUSW18NumericId", ".1.3.6.1.4.1.38142.5.1.50.20.2.35", 4);
                    /// <summary>
                    /// Constants intended as GetEntry keys for this block. An edit here must be
                    /// matched in the literal above, since nothing ties them together.
                    /// </summary>
                    internal class Names
                    {
                        public const string ixvefenBUSW18Type = "ixvefenBUSW18Type";
                        public const string ixvefenBUSW18SerialNumber = "ixvefenBUSW18SerialNumber";
                        public const string ixvefenBUSW18FirmwareVersion = "ixvefenBUSW18FirmwareVersion";
                        public const string ixvefenBUSW18ManufacturingDate = "ixvefenBUSW18ManufacturingDate";
                        public const string ixvefenBUSW18FrequencyCode = "ixvefenBUSW18FrequencyCode";
                        public const string ixvefenBUSW18Iden = "ixvefenBUSW18Iden";
                        public const string ixvefenBUSW18HardwareVersion = "ixvefenBUSW18HardwareVersion";
                        public const string ixvefenBUSW18Comment = "ixvefenBUSW18Comment";
                        public const string ixvefenBUSW18NumericId = "ixvefenBUSW18NumericId";
                    }
                    /// <summary>
                    /// OIDs duplicating the literals in the entry fields. A changed OID must be
                    /// edited in both places.
                    /// </summary>
                    internal class Oid
                    {
                        public const string ixvefenBUSW18Type = ".1.3.6.1.4.1.38142.5.1.50.20.2.2";
                        public const string ixvefenBUSW18SerialNumber = ".1.3.6.1.4.1.38142.5.1.50.20.2.3";
                        public const string ixvefenBUSW18FirmwareVersion = ".1.3.6.1.4.1.38142.5.1.50.20.2.4";
                        public const string ixvefenBUSW18ManufacturingDate = ".1.3.6.1.4.1.38142.5.1.50.20.2.5";
                        public const string ixvefenBUSW18FrequencyCode = ".1.3.6.1.4.1.38142.5.1.50.20.2.6";
                        public const string ixvefenBUSW18Iden = ".1.3.6.1.4.1.38142.5.1.50.20.2.9";
                        public const string ixvefenBUSW18HardwareVersion = ".1.3.6.1.4.1.38142.5.1.50.20.2.25";
                        public const string ixvefenBUSW18Comment = ".1.3.6.1.4.1.38142.5.1.50.20.2.30";
                        public const string ixvefenBUSW18NumericId = ".1.3.6.1.4.1.38142.5.1.50.20.2.35";
                    }
                    /// <summary>
                    /// Takes the shared list from 141 to 150, and all nine names are new keys.
                    /// </summary>
                    static GeneralProperties()
                    {
                        MibBlock._entries.Add(ixvefenBUSW18Type);
                        MibBlock._entries.Add(ixvefenBUSW18SerialNumber);
                        MibBlock._entries.Add(ixvefenBUSW18FirmwareVersion);
                        MibBlock._entries.Add(ixvefenBUSW18ManufacturingDate);
                        MibBlock._entries.Add(ixvefenBUSW18FrequencyCode);
                        MibBlock._entries.Add(ixvefenBUSW18Iden);
                        MibBlock._entries.Add(ixvefenBUSW18HardwareVersion);
                        MibBlock._entries.Add(ixvefenBUSW18Comment);
                        MibBlock._entries.Add(ixvefenBUSW18NumericId);
                        Mib.AddEntries(MibBlock._entries);
                    }
                }
                /// <summary>
                /// Inside this class, Alarms and MonitoredParameters resolve to
                /// SwitchMatrix.CenterProperties' own nested classes, not the same-named ones under
                /// Pam.
                /// </summary>
                internal class CenterProperties : MibBlock
                {
                    /// <summary>
                    /// Runs MonitoredValues, Alarms, MonitoredParameters and Settings in that
                    /// order. Only the first three append and register entries, taking the shared
                    /// list from 150 to 162.
                    /// </summary>
                    internal static void Initialize()
                    {
                        MonitoredValues.Initialize();
                        Alarms.Initialize();
                        MonitoredParameters.Initialize();
                        Settings.Initialize();
                        MibBlock._initDone = true;
                    }

                    /// <summary>
                    /// Three monitored readings under .50.20.3.1, built from the nested Names and
                    /// Oids constants.
                    /// </summary>
                    internal class MonitoredValues : MibBlock
                    {
                        internal static void Initialize()
                        {
                            MibBlock._initDone = true;
                        }

                        /// <summary>
                        /// Declared above the fields, but the runtime still runs the field
                        /// initializers first, so the three entries exist when they are appended.
                        /// Takes the shared list from 150 to 153.
                        /// </summary>
                        static MonitoredValues()
                        {
                            MibBlock._entries.Add(ixvefenBUSW18CenterVoltage);
                            MibBlock._entries.Add(ixvefenBUSW18Temperature);
                            MibBlock._entries.Add(ixvefenBUSW18Tamper);
                            Mib.AddEntries(MibBlock._entries);
                        }

                        public static readonly MibEntry ixvefenBUSW18CenterVoltage = new MibEntry(Names.ixvefenBUSW18CenterVoltage, Oids.ixvefenBUSW18CenterVoltage, 4);
                        public static readonly MibEntry ixvefenBUSW18Temperature = new MibEntry(Names.ixvefenBUSW18Temperature, Oids.ixvefenBUSW18Temperature, 4);
                        public static readonly MibEntry ixvefenBUSW18Tamper = new MibEntry(Names.ixvefenBUSW18Tamper, Oids.ixvefenBUSW18Tamper, 4);

                        internal class Names
                        {
                            public const string ixvefenBUSW18CenterVoltage = "ixvefenBUSW18CenterVoltage";
                            public const string ixvefenBUSW18Temperature = "ixvefenBUSW18Temperature";
                            public const string ixvefenBUSW18Tamper = "ixvefenBUSW18Tamper";
                        }
                        internal class Oids
                        {
                            public const string ixvefenBUSW18CenterVoltage = ".1.3.6.1.4.1.38142.5.1.50.20.3.1.1.0";
                            public const string ixvefenBUSW18Temperature = ".1.3.6.1.4.1.38142.5.1.50.20.3.1.2.0";
                            public const string ixvefenBUSW18Tamper = ".1.3.6.1.4.1.38142.5.1.50.20.3.1.5.0";
                        }
                    }

                    /// <summary>
                    /// Declares no entries, and its two nested classes declare nothing either.
                    /// Neither it nor its nested classes add anything to the list or the catalogue.
                    /// </summary>
                    internal class Settings : MibBlock
                    {
                        internal class SwitchSettings1 : MibBlock
                        {

                        }
                        internal class SwitchSettings2 : MibBlock
                        {

                        }

                        /// <summary>
                        /// Empty body. The Settings type has no static constructor or static
                        /// fields, so this call from CenterProperties.Initialize registers nothing.
                        /// </summary>
                        internal static void Initialize()
                        {

                        }
                    }

                    /// <summary>
                    /// Four alarm entries built from literals. Their OIDs share the .5.1.30.20.10
                    /// prefix with the Pam blocks rather than the .50.20 prefix of the other switch
                    /// blocks.
                    /// </summary>
                    internal class Alarms : MibBlock
                    {
                        internal static void Initialize()
                        {
                            MibBlock._initDone = true;
                        }
                        /// <summary>
                        /// These four pass 66 as the third argument, as do the two trap-mask
                        /// entries and GeneralStatus in the Pam blocks.
                        /// </summary>
                        public static readonly MibEntry ixvefenBPBS84CenterAlarmMom = new MibEntry("ixvefenBPBS84CenterAlarmMom", ".1.3.6.1.4.1.38142.5.1.30.20.10.15.9.1.0", 66);
                        public static readonly MibEntry ixvefenBPBS84CenterAlarmLatch = new MibEntry("ixvefenBPBS84CenterAlarmLatch", ".1.3.6.1.4.1.38142.5.1.30.20.10.15.9.5.0", 66);
                        public static readonly MibEntry ixvefenBPBS84CenterWarningMom = new MibEntry("ixvefenBPBS84CenterWarningMom", ".1.3.6.1.4.1.38142.5.1.30.20.10.15.9.10.0", 66);
                        public static readonly MibEntry ixvefenBPBS84CenterAlarmTrapMask = new MibEntry("ixvefenBPBS84CenterAlarmTrapMask", ".1.3.6.1.4.1.38142.5.1.30.20.10.15.9.15.0", 66);

                        /// <summary>
                        /// Constants duplicating the literal names above. Keep them identical so
                        /// that GetEntry(Names.x) finds the entry.
                        /// </summary>
                        internal class Names
                        {
                            public const string ixvefenBPBS84CenterAlarmMom = "ixvefenBPBS84CenterAlarmMom";
                            public const string ixvefenBPBS84CenterAlarmLatch = "ixvefenBPBS84CenterAlarmLatch";
                            public const string ixvefenBPBS84CenterWarningMom = "ixvefenBPBS84CenterWarningMom";
                            public const string ixvefenBPBS84CenterAlarmTrapMask = "ixvefenBPBS84CenterAlarmTrapMask";
                        }
                        internal class Oid
                        {
                            public const string ixvefenBPBS84CenterAlarmMom = ".1.3.6.1.4.1.38142.5.1.30.20.10.15.9.1.0";
                            public const string ixvefenBPBS84CenterAlarmLatch = ".1.3.6.1.4.1.38142.5.1.30.20.10.15.9.5.0";
                            public const string ixvefenBPBS84CenterWarningMom = ".1.3.6.1.4.1.38142.5.1.30.20.10.15.9.10.0";
                            public const string ixvefenBPBS84CenterAlarmTrapMask = ".1.3.6.1.4.1.38142.5.1.30.20.10.15.9.15.0";
                        }

                        /// <summary>
                        /// Takes the shared list from 153 to 157 and registers the four names.
                        /// </summary>
                        static Alarms()
                        {
                            MibBlock._entries.Add(ixvefenBPBS84CenterAlarmMom);
                            MibBlock._entries.Add(ixvefenBPBS84CenterAlarmLatch);
                            MibBlock._entries.Add(ixvefenBPBS84CenterWarningMom);
                            MibBlock._entries.Add(ixvefenBPBS84CenterAlarmTrapMask);
                            Mib.AddEntries(MibBlock._entries);
                        }
                    }


                    /// <summary>
                    /// Five monitored readings under .5.1.30.20.10.15.10, built from literals.
                    /// </summary>
                    internal class MonitoredParameters : MibBlock
                    {
                        public static readonly MibEntry ixvefenBPBS84MainSupplyVoltage = new MibEntry("ixvefenBPBS84MainSupplyVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.15.10.1.0", 4);
                        public static readonly MibEntry ixvefenBPBS84MainSupplyCurrent = new MibEntry("ixvefenBPBS84MainSupplyCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.15.10.5.0", 4);
                        public static readonly MibEntry ixvefenBPBS845VSupplyVoltage = new MibEntry("ixvefenBPBS845VSupplyVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.15.10.10.0", 4);
                        public static readonly MibEntry ixvefenBPBS84Temperature = new MibEntry("ixvefenBPBS84Temperature", ".1.3.6.1.4.1.38142.5.1.30.20.10.15.10.15.0", 4);
                        /// <summary>
                        /// The name literal starts with a space, and Names repeats that space, so
                        /// the catalogue key is " ixvefenBPBS84RFSwitchstateMonitor". GetEntry
                        /// without the space returns null, while
                        /// GetEntry(Names.ixvefenBPBS84RFSwitchstateMonitor) finds the entry.
                        /// </summary>
                        public static readonly MibEntry ixvefenBPBS84RFSwitchstateMonitor = new MibEntry(" ixvefenBPBS84RFSwitchstateMonitor", ".1.3.6.1.4.1.38142.5.1.30.20.10.15.10.20.0", 2);

                        internal static void Initialize()
                        {
                            MibBlock._initDone = true;
                        }

                        internal class Names
                        {
                            public const string ixvefenBPBS84MainSupplyVoltage = "ixvefenBPBS84MainSupplyVoltage";
                            public const string ixvefenBPBS84MainSupplyCurrent = "ixvefenBPBS84MainSupplyCurrent";
                            public const string ixvefenBPBS845VSupplyVoltage = "ixvefenBPBS845VSupplyVoltage";
                            public const string ixvefenBPBS84Temperature = "ixvefenBPBS84Temperature";
                            /// <summary>
                            /// Must stay identical to the field's name literal, leading space
                            /// included, or lookups through this constant return null.
                            /// </summary>
                            public const string ixvefenBPBS84RFSwitchstateMonitor = " ixvefenBPBS84RFSwitchstateMonitor";
                        }
                        internal class Oid
                        {
                            public const string ixvefenBPBS84MainSupplyVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.15.10.1.0";
                            public const string ixvefenBPBS84MainSupplyCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.15.10.5.0";
                            public const string ixvefenBPBS845VSupplyVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.15.10.10.0";
                            public const string ixvefenBPBS84Temperature = ".1.3.6.1.4.1.38142.5.1.30.20.10.15.10.15.0";
                            /// <summary>
                            /// The OID string has no leading space; only the name carries one.
                            /// </summary>
                            public const string ixvefenBPBS84RFSwitchstateMonitor = ".1.3.6.1.4.1.38142.5.1.30.20.10.15.10.20.0";
                        }

                        /// <summary>
                        /// Takes the shared list from 157 to 162 and registers the five names.
                        /// </summary>
                        static MonitoredParameters()
                        {
                            MibBlock._entries.Add(ixvefenBPBS84MainSupplyVoltage);
                            MibBlock._entries.Add(ixvefenBPBS84MainSupplyCurrent);
                            MibBlock._entries.Add(ixvefenBPBS845VSupplyVoltage);
                            MibBlock._entries.Add(ixvefenBPBS84Temperature);
                            MibBlock._entries.Add(ixvefenBPBS84RFSwitchstateMonitor);
                            Mib.AddEntries(MibBlock._entries);
                        }
                    }
                }
                /// <summary>
                /// A plain container for the Pam blocks, not itself a MibBlock. Its Initialize can
                /// still use _entries unqualified because names from the enclosing SwitchMatrix are
                /// in scope in nested classes, and that includes members SwitchMatrix inherits from
                /// MibBlock.
                /// </summary>
                internal class Pam
                {
                    /// <summary>
                    /// Seven command entries under .20.1.1, built from literals that repeat the
                    /// values in Names and Oid.
                    /// </summary>
                    internal class Commands : MibBlock
                    {
                        public static readonly MibEntry ixvefenBPBS84PAM1SaveIni = new MibEntry("ixvefenBPBS84PAM1SaveIni", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.2.0", 2);
                        public static readonly MibEntry ixvefenBPBS84PAM1RecallIni = new MibEntry("ixvefenBPBS84PAM1RecallIni", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.3.0", 2);
                        public static readonly MibEntry ixvefenBPBS84PAM1RecallFactory = new MibEntry("ixvefenBPBS84PAM1RecallFactory", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.4.0", 2);
                        public static readonly MibEntry ixvefenBPBS84PAM1SaveFactory = new MibEntry("ixvefenBPBS84PAM1SaveFactory", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.5.0", 2);
                        public static readonly MibEntry ixvefenBPBS84PAM1RestartDevice = new MibEntry("ixvefenBPBS84PAM1RestartDevice", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.10.0", 2);
                        public static readonly MibEntry ixvefenBPBS84PAM1RebootWithFirmwareSelection = new MibEntry("ixvefenBPBS84PAM1RebootWithFirmwareSelection", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.15.0", 2);
                        public static readonly MibEntry ixvefenBPBS84PAM1ClearLatchedAlarms = new MibEntry("ixvefenBPBS84PAM1ClearLatchedAlarms", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.20.0", 2);

                        /// <summary>
                        /// Reached last among the Pam blocks, from Pam.Initialize. Calling it
                        /// starts the static constructor below.
                        /// </summary>
                        internal static void Initialize()
                        {
                            MibBlock._initDone = true;
                        }
                        internal class Names
                        {
                            public const string ixvefenBPBS84PAM1SaveIni = "ixvefenBPBS84PAM1SaveIni";
                            public const string ixvefenBPBS84PAM1RecallIni = "ixvefenBPBS84PAM1RecallIni";
                            public const string ixvefenBPBS84PAM1RecallFactory = "ixvefenBPBS84PAM1RecallFactory";
                            public const string ixvefenBPBS84PAM1SaveFactory = "ixvefenBPBS84PAM1SaveFactory";
                            public const string ixvefenBPBS84PAM1RestartDevice = "ixvefenBPBS84PAM1RestartDevice";
                            public const string ixvefenBPBS84PAM1RebootWithFirmwareSelection = "ixvefenBPBS84PAM1RebootWithFirmwareSelection";
                            public const string ixvefenBPBS84PAM1ClearLatchedAlarms = "ixvefenBPBS84PAM1ClearLatchedAlarms";
                        }
                        internal class Oid
                        {
                            public const string ixvefenBPBS84PAM1SaveIni = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.2.0";
                            public const string ixvefenBPBS84PAM1RecallIni = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.3.0";
                            public const string ixvefenBPBS84PAM1RecallFactory = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.4.0";
                            public const string ixvefenBPBS84PAM1SaveFactory = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.5.0";
                            public const string ixvefenBPBS84PAM1RestartDevice = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.10.0";
                            public const string ixvefenBPBS84PAM1RebootWithFirmwareSelection = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.15.0";
                            public const string ixvefenBPBS84PAM1ClearLatchedAlarms = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.1.20.0";
                        }
                        /// <summary>
                        /// Takes the shared list from 134 to 141 and registers the seven names. Its
                        /// AddEntries call is also the first one after Pam.CenterProperties, so it
                        /// finds every earlier list entry already present.
                        /// </summary>
                        static Commands()
                        {
                            MibBlock._entries.Add(ixvefenBPBS84PAM1SaveIni);
                            MibBlock._entries.Add(ixvefenBPBS84PAM1RecallIni);
                            MibBlock._entries.Add(ixvefenBPBS84PAM1RecallFactory);
                            MibBlock._entries.Add(ixvefenBPBS84PAM1SaveFactory);
                            MibBlock._entries.Add(ixvefenBPBS84PAM1RestartDevice);
                            MibBlock._entries.Add(ixvefenBPBS84PAM1RebootWithFirmwareSelection);
                            MibBlock._entries.Add(ixvefenBPBS84PAM1ClearLatchedAlarms);
                            Mib.AddEntries(MibBlock._entries);
                        }
                    }
                    /// <summary>
                    /// Six identification entries registered under display names such as "Pam Type"
                    /// and "Serial Number" instead of ixvefen names, so GetEntry needs those exact
                    /// spaced strings. They are the only entries here that pass a ParameterType.
                    /// </summary>
                    internal class GeneralProperties : MibBlock
                    {
                        /// <summary>
                        /// These fields are internal, where the other blocks use public. Each entry
                        /// takes its name from Names and its OID from Oids and passes
                        /// ParameterType.Mom.
                        /// </summary>
                        internal static readonly MibEntry ixvefenBPBS84PAM1Options = new MibEntry(Names.Options, Oids.ixvefenBPBS84PAM1Options, 4, Mib.ParameterType.Mom);
                        internal static readonly MibEntry ixvefenBPBS84PAM1DateOfManufacture = new MibEntry(Names.DateOfManufacture, Oids.ixvefenBPBS84PAM1DateOfManufacture, 4, Mib.ParameterType.Mom);
                        internal static readonly MibEntry ixvefenBPBS84PAM1HardwareVersion = new MibEntry(Names.HardwareVersion, Oids.ixvefenBPBS84PAM1HardwareVersion, 4, Mib.ParameterType.Mom);
                        /// <summary>
                        /// The type entry's field is named PamType, unlike its ixvefen-prefixed
                        /// siblings, while its OID constant is Oids.ixvefenBPBS84PAM1Type.
                        /// </summary>
                        internal static readonly MibEntry PamType = new MibEntry(Names.PamType, Oids.ixvefenBPBS84PAM1Type, 4, Mib.ParameterType.Mom);
                        internal static readonly MibEntry ixvefenBPBS84PAM1SerialNumber = new MibEntry(Names.SerialNumber, Oids.ixvefenBPBS84PAM1SerialNumber, 4, Mib.ParameterType.Mom);
                        internal static readonly MibEntry ixvefenBPBS84PAM1FirmwareVersion = new MibEntry(Names.FirmwareVersion, Oids.ixvefenBPBS84PAM1FirmwareVersion, 4, Mib.ParameterType.Mom);
                        internal static void Initialize()
                        {
                            MibBlock._initDone = true;
                        }
                        /// <summary>
                        /// These strings are this block's catalogue keys. Keys are compared
                        /// ordinally, so "Serial Number" and "SerialNumber" are different, as are
                        /// "Manufacture Date" and "Date Of Manufacture".
                        /// </summary>
                        internal class Names
                        {
                            internal const string PamType = "Pam Type";
                            internal const string SerialNumber = "Serial Number";
                            internal const string FirmwareVersion = "Firmware Version";
                            internal const string HardwareVersion = "Hardware Version";
                            internal const string DateOfManufacture = "Manufacture Date";
                            internal const string Options = "Options";
                        }
                        /// <summary>
                        /// OID constants, named with ixvefen prefixes even though the registered
                        /// names are the display strings in Names.
                        /// </summary>
                        internal class Oids
                        {
                            public const string ixvefenBPBS84PAM1Type = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.5.5.0";
                            public const string ixvefenBPBS84PAM1SerialNumber = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.5.10.0";
                            public const string ixvefenBPBS84PAM1FirmwareVersion = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.5.15.0";
                            public const string ixvefenBPBS84PAM1HardwareVersion = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.5.20.0";
                            public const string ixvefenBPBS84PAM1DateOfManufacture = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.5.25.0";
                            public const string ixvefenBPBS84PAM1Options = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.5.100.0";
                        }
                        /// <summary>
                        /// Appends in a different order from the field declarations, with the type
                        /// first and the options last. All field initializers have run by then, so
                        /// the order affects only list position. Runs first among the Pam blocks
                        /// and takes the list from 47 to 53.
                        /// </summary>
                        static GeneralProperties()
                        {
                            MibBlock._entries.Add(PamType);
                            MibBlock._entries.Add(ixvefenBPBS84PAM1SerialNumber);
                            MibBlock._entries.Add(ixvefenBPBS84PAM1FirmwareVersion);
                            MibBlock._entries.Add(ixvefenBPBS84PAM1HardwareVersion);
                            MibBlock._entries.Add(ixvefenBPBS84PAM1DateOfManufacture);
                            MibBlock._entries.Add(ixvefenBPBS84PAM1Options);
                            Mib.AddEntries(MibBlock._entries);
                        }
                    }
                    /// <summary>
                    /// Inside this class, Alarms, MonitoredParameters and Settings resolve to its
                    /// own nested classes, not to the same-named ones under
                    /// SwitchMatrix.CenterProperties. Its Initialize is defined after the nested
                    /// blocks.
                    /// </summary>
                    internal class CenterProperties : MibBlock
                    {
                        /// <summary>
                        /// Not a MibBlock, and it does not use the shared list. Its static
                        /// constructor writes straight into Mib._mibEntries, so these eight entries
                        /// never pass through AddEntries and are not in the list that the sweeps
                        /// walk.
                        /// </summary>
                        internal class Alarms
                        {
                            public static readonly MibEntry ixvefenBPBS84PAM1Alarm1Mom = new MibEntry("ixvefenBPBS84PAM1Alarm1Mom", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.5.0", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1Alarm2Mom = new MibEntry("ixvefenBPBS84PAM1Alarm2Mom", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.10.0", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1Alarm1Latch = new MibEntry("ixvefenBPBS84PAM1Alarm1Latch", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.15.0", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1Alarm2Latch = new MibEntry("ixvefenBPBS84PAM1Alarm2Latch", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.20.0", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1Warning1Mom = new MibEntry("ixvefenBPBS84PAM1Warning1Mom", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.25.0", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1Warning2Mom = new MibEntry("ixvefenBPBS84PAM1Warning2Mom", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.30.0", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1Alarm1TrapMask = new MibEntry("ixvefenBPBS84PAM1Alarm1TrapMask", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.35.0", 66);
                            /// <summary>
                            /// The name literal begins with a space, and the dictionary key written
                            /// below repeats it. GetEntry must therefore receive "
                            /// ixvefenBPBS84PAM1Alarm2TrapMask" with the space.
                            /// </summary>
                            public static readonly MibEntry ixvefenBPBS84PAM1Alarm2TrapMask = new MibEntry(" ixvefenBPBS84PAM1Alarm2TrapMask", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.40.0", 66);

                            /// <summary>
                            /// Calling this is what starts the static constructor that writes the
                            /// eight keys. The body only sets the shared flag.
                            /// </summary>
                            internal static void Initialize()
                            {
                                MibBlock._initDone = true;
                            }

                            internal class Names
                            {
                                public const string ixvefenBPBS84PAM1Alarm1Mom = "ixvefenBPBS84PAM1Alarm1Mom";
                                public const string ixvefenBPBS84PAM1Alarm2Mom = "ixvefenBPBS84PAM1Alarm2Mom";

                                public const string ixvefenBPBS84PAM1Alarm1Latch = "ixvefenBPBS84PAM1Alarm1Latch";

                                public const string ixvefenBPBS84PAM1Alarm2Latch = "ixvefenBPBS84PAM1Alarm2Latch";
                                public const string ixvefenBPBS84PAM1Warning1Mom = "ixvefenBPBS84PAM1Warning1Mom";
                                public const string ixvefenBPBS84PAM1Warning2Mom = "ixvefenBPBS84PAM1Warning2Mom";
                                public const string ixvefenBPBS84PAM1Alarm1TrapMask = "ixvefenBPBS84PAM1Alarm1TrapMask";
                                /// <summary>
                                /// Matches the space-prefixed name of the field and the key written
                                /// in the static constructor.
                                /// </summary>
                                public const string ixvefenBPBS84PAM1Alarm2TrapMask = " ixvefenBPBS84PAM1Alarm2TrapMask";
                            }
                            internal class Oids
                            {
                                public const string ixvefenBPBS84PAM1Alarm1Mom = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.5.0";
                                public const string ixvefenBPBS84PAM1Alarm2Mom = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.10.0";
                                public const string ixvefenBPBS84PAM1Alarm1Latch = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.15.0";
                                public const string ixvefenBPBS84PAM1Alarm2Latch = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.20.0";
                                public const string ixvefenBPBS84PAM1Warning1Mom = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.25.0";
                                public const string ixvefenBPBS84PAM1Warning2Mom = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.30.0";
                                public const string ixvefenBPBS84PAM1Alarm1TrapMask = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.35.0";
                                public const string ixvefenBPBS84PAM1Alarm2TrapMask = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.5.40.0";

                            }
                            /// <summary>
                            /// Uses Dictionary.Add, which throws ArgumentException on an existing
                            /// key instead of skipping it as AddEntries does. Such a throw would
                            /// fail this type's initialization and, through the chain, Mib's. The
                            /// keys are literals repeated from the fields and not read from each
                            /// entry's Name, so a renamed field literal must be renamed here too.
                            /// </summary>
                            static Alarms()
                            {
                                Mib._mibEntries.Add("ixvefenBPBS84PAM1Alarm1Mom", ixvefenBPBS84PAM1Alarm1Mom);
                                Mib._mibEntries.Add("ixvefenBPBS84PAM1Alarm2Mom", ixvefenBPBS84PAM1Alarm2Mom);
                                Mib._mibEntries.Add("ixvefenBPBS84PAM1Alarm1Latch", ixvefenBPBS84PAM1Alarm1Latch);
                                Mib._mibEntries.Add("ixvefenBPBS84PAM1Alarm2Latch", ixvefenBPBS84PAM1Alarm2Latch);
                                Mib._mibEntries.Add("ixvefenBPBS84PAM1Warning1Mom", ixvefenBPBS84PAM1Warning1Mom);
                                Mib._mibEntries.Add("ixvefenBPBS84PAM1Warning2Mom", ixvefenBPBS84PAM1Warning2Mom);
                                Mib._mibEntries.Add("ixvefenBPBS84PAM1Alarm1TrapMask", ixvefenBPBS84PAM1Alarm1TrapMask);
                                // The key keeps the leading space, so it matches
                                // Names.ixvefenBPBS84PAM1Alarm2TrapMask but not the unspaced
                                // string.
                                Mib._mibEntries.Add(" ixvefenBPBS84PAM1Alarm2TrapMask", ixvefenBPBS84PAM1Alarm2TrapMask);
                            }
                        }
                        /// <summary>
                        /// 51 monitored readings: scalars, three indexed tables and four detector
                        /// voltages, all built from literals. Its static constructor only appends
                        /// to the shared list and does not call AddEntries.
                        /// </summary>
                        internal class MonitoredParameters : MibBlock
                        {
                            /// <summary>
                            /// This OID is the EndFETCurrent column OID below plus .1, which is row
                            /// 1 of that column. It is still a separate entry with its own key,
                            /// which differs from "ixvefenBPBS84PAM1EndFETCurrent" in both spelling
                            /// and case.
                            /// </summary>
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFetsCurrent = new MibEntry("ixvefenBPBS84PAM1EndFetsCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.200.1.2.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1GeneralStatus = new MibEntry("ixvefenBPBS84PAM1GeneralStatus", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.5.0", 66);
                            public static readonly MibEntry ixvefenBPBS84PAM1OperatingMode = new MibEntry("ixvefenBPBS84PAM1OperatingMode", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.10.0", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFOutputStatus = new MibEntry("ixvefenBPBS84PAM1RFOutputStatus", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.15.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1NumberOfConnectedClients = new MibEntry("ixvefenBPBS84PAM1NumberOfConnectedClients", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.20.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1MainSupplyVoltage = new MibEntry("ixvefenBPBS84PAM1MainSupplyVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.25.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1SecondarySupplyVoltage = new MibEntry("ixvefenBPBS84PAM1SecondarySupplyVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.30.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1MainSupplyCurrent = new MibEntry("ixvefenBPBS84PAM1MainSupplyCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.35.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM19VSupplyVoltage = new MibEntry("ixvefenBPBS84PAM19VSupplyVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.40.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM19VSupplyCurrent = new MibEntry("ixvefenBPBS84PAM19VSupplyCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.45.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1DriverFETCurrent = new MibEntry("ixvefenBPBS84PAM1DriverFETCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.50.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1Temperature = new MibEntry("ixvefenBPBS84PAM1Temperature", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.55.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1SystemAverageTemperature = new MibEntry("ixvefenBPBS84PAM1SystemAverageTemperature", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.60.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1FanStatus = new MibEntry("ixvefenBPBS84PAM1FanStatus", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.65.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1FanCurrent = new MibEntry("ixvefenBPBS84PAM1FanCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.70.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1SelfTestMode = new MibEntry("ixvefenBPBS84PAM1SelfTestMode", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.75.0", 4);
                            /// <summary>
                            /// InputPower uses sub-identifier 76, between SelfTestMode at 75 and
                            /// ForwardPower at 80. Each OID is spelled out, so inserting an entry
                            /// needs no renumbering elsewhere.
                            /// </summary>
                            public static readonly MibEntry ixvefenBPBS84PAM1InputPower = new MibEntry("ixvefenBPBS84PAM1InputPower", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.76.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1ForwardPower = new MibEntry("ixvefenBPBS84PAM1ForwardPower", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.80.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1ReflectedPower = new MibEntry("ixvefenBPBS84PAM1ReflectedPower", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.85.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1OutputReturnLoss = new MibEntry("ixvefenBPBS84PAM1OutputReturnLoss", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.90.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETEnablers = new MibEntry("ixvefenBPBS84PAM1EndFETEnablers", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.95.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1PreampTemperature = new MibEntry("ixvefenBPBS84PAM1PreampTemperature", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.100.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1PreampOutputPower = new MibEntry("ixvefenBPBS84PAM1PreampOutputPower", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.105.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1Preamp24VSupplyVoltage = new MibEntry("ixvefenBPBS84PAM1Preamp24VSupplyVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.110.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1Preamp24VSupplyCurrent = new MibEntry("ixvefenBPBS84PAM1Preamp24VSupplyCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.115.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1Preamp7VSupplyVoltage = new MibEntry("ixvefenBPBS84PAM1Preamp7VSupplyVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.120.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1Preamp7VSupplyCurrent = new MibEntry("ixvefenBPBS84PAM1Preamp7VSupplyCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.125.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1Preamp5VSupplyVoltage = new MibEntry("ixvefenBPBS84PAM1Preamp5VSupplyVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.130.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1Preamp5VSupplyCurrent = new MibEntry("ixvefenBPBS84PAM1Preamp5VSupplyCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.135.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1Preamp5V2SupplyVoltage = new MibEntry("ixvefenBPBS84PAM1Preamp5V2SupplyVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.140.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1Preamp5V2SupplyCurrent = new MibEntry("ixvefenBPBS84PAM1Preamp5V2SupplyCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.145.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1PreampFETVoltage = new MibEntry("ixvefenBPBS84PAM1PreampFETVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.150.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1PreampFETCurrent = new MibEntry("ixvefenBPBS84PAM1PreampFETCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.155.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1DriverSupplyVoltage = new MibEntry("ixvefenBPBS84PAM1DriverSupplyVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.160.0", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1DriverTemperature = new MibEntry("ixvefenBPBS84PAM1DriverTemperature", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.165.0", 4);

                            /// <summary>
                            /// Each table group follows the SMI layout: Table, Entry at Table.1,
                            /// Index at Entry.1 and the value column at Entry.2. The current,
                            /// voltage and temperature groups sit at .200, .205 and .210.
                            /// </summary>
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETCurrentTable = new MibEntry("ixvefenBPBS84PAM1EndFETCurrentTable", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.200", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETCurrentEntry = new MibEntry("ixvefenBPBS84PAM1EndFETCurrentEntry", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.200.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETCurrentIndex = new MibEntry("ixvefenBPBS84PAM1EndFETCurrentIndex", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.200.1.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETCurrent = new MibEntry("ixvefenBPBS84PAM1EndFETCurrent", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.200.1.2", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETVoltageTable = new MibEntry("ixvefenBPBS84PAM1EndFETVoltageTable", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.205", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETVoltageEntry = new MibEntry("ixvefenBPBS84PAM1EndFETVoltageEntry", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.205.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETVoltageIndex = new MibEntry("ixvefenBPBS84PAM1EndFETVoltageIndex", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.205.1.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETVoltage = new MibEntry("ixvefenBPBS84PAM1EndFETVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.205.1.2", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETTemperatureTable = new MibEntry("ixvefenBPBS84PAM1EndFETTemperatureTable", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.210", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETTemperatureEntry = new MibEntry("ixvefenBPBS84PAM1EndFETTemperatureEntry", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.210.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETTemperatureIndex = new MibEntry("ixvefenBPBS84PAM1EndFETTemperatureIndex", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.210.1.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1EndFETTemperature = new MibEntry("ixvefenBPBS84PAM1EndFETTemperature", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.210.1.2", 4);


                            /// <summary>
                            /// These four OIDs have no trailing .0, unlike the scalars above. They
                            /// are registered as written.
                            /// </summary>
                            public static readonly MibEntry ixvefenBPBS84PAM1ForwardPowerDetectorVoltage = new MibEntry("ixvefenBPBS84PAM1ForwardPowerDetectorVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.300", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1ReflectedPowerDetectorVoltage = new MibEntry("ixvefenBPBS84PAM1ReflectedPowerDetectorVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.305", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1InputPowerDetectorVoltage = new MibEntry("ixvefenBPBS84PAM1InputPowerDetectorVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.310", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1PreampOutputPowerDetectorVoltage = new MibEntry("ixvefenBPBS84PAM1PreampOutputPowerDetectorVoltage", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.315", 4);

                            /// <summary>
                            /// Called first by Pam.CenterProperties.Initialize, which starts the
                            /// static constructor below.
                            /// </summary>
                            internal static void Initialize()
                            {
                                MibBlock._initDone = true;
                            }
                            /// <summary>
                            /// Constants duplicating the 51 literal names above. A rename must
                            /// touch both places.
                            /// </summary>
                            internal class Names
                            {
                                public const string ixvefenBPBS84PAM1EndFetsCurrent = "ixvefenBPBS84PAM1EndFetsCurrent";
                                public const string ixvefenBPBS84PAM1GeneralStatus = "ixvefenBPBS84PAM1GeneralStatus";
                                public const string ixvefenBPBS84PAM1OperatingMode = "ixvefenBPBS84PAM1OperatingMode";
                                public const string ixvefenBPBS84PAM1RFOutputStatus = "ixvefenBPBS84PAM1RFOutputStatus";
                                public const string ixvefenBPBS84PAM1NumberOfConnectedClients = "ixvefenBPBS84PAM1NumberOfConnectedClients";
                                public const string ixvefenBPBS84PAM1MainSupplyVoltage = "ixvefenBPBS84PAM1MainSupplyVoltage";
                                public const string ixvefenBPBS84PAM1SecondarySupplyVoltage = "ixvefenBPBS84PAM1SecondarySupplyVoltage";
                                public const string ixvefenBPBS84PAM1MainSupplyCurrent = "ixvefenBPBS84PAM1MainSupplyCurrent";
                                public const string ixvefenBPBS84PAM19VSupplyVoltage = "ixvefenBPBS84PAM19VSupplyVoltage";
                                public const string ixvefenBPBS84PAM19VSupplyCurrent = "ixvefenBPBS84PAM19VSupplyCurrent";
                                public const string ixvefenBPBS84PAM1DriverFETCurrent = "ixvefenBPBS84PAM1DriverFETCurrent";
                                public const string ixvefenBPBS84PAM1Temperature = "ixvefenBPBS84PAM1Temperature";
                                public const string ixvefenBPBS84PAM1SystemAverageTemperature = "ixvefenBPBS84PAM1SystemAverageTemperature";
                                public const string ixvefenBPBS84PAM1FanStatus = "ixvefenBPBS84PAM1FanStatus";
                                public const string ixvefenBPBS84PAM1FanCurrent = "ixvefenBPBS84PAM1FanCurrent";
                                public const string ixvefenBPBS84PAM1SelfTestMode = "ixvefenBPBS84PAM1SelfTestMode";
                                public const string ixvefenBPBS84PAM1InputPower = "ixvefenBPBS84PAM1InputPower";
                                public const string ixvefenBPBS84PAM1ForwardPower = "ixvefenBPBS84PAM1ForwardPower";
                                public const string ixvefenBPBS84PAM1ReflectedPower = "ixvefenBPBS84PAM1ReflectedPower";
                                public const string ixvefenBPBS84PAM1OutputReturnLoss = "ixvefenBPBS84PAM1OutputReturnLoss";
                                public const string ixvefenBPBS84PAM1EndFETEnablers = "ixvefenBPBS84PAM1EndFETEnablers";
                                public const string ixvefenBPBS84PAM1PreampTemperature = "ixvefenBPBS84PAM1PreampTemperature";
                                public const string ixvefenBPBS84PAM1PreampOutputPower = "ixvefenBPBS84PAM1PreampOutputPower";
                                public const string ixvefenBPBS84PAM1Preamp24VSupplyVoltage = "ixvefenBPBS84PAM1Preamp24VSupplyVoltage";
                                public const string ixvefenBPBS84PAM1Preamp24VSupplyCurrent = "ixvefenBPBS84PAM1Preamp24VSupplyCurrent";
                                public const string ixvefenBPBS84PAM1Preamp7VSupplyVoltage = "ixvefenBPBS84PAM1Preamp7VSupplyVoltage";
                                public const string ixvefenBPBS84PAM1Preamp7VSupplyCurrent = "ixvefenBPBS84PAM1Preamp7VSupplyCurrent";
                                public const string ixvefenBPBS84PAM1Preamp5VSupplyVoltage = "ixvefenBPBS84PAM1Preamp5VSupplyVoltage";
                                public const string ixvefenBPBS84PAM1Preamp5VSupplyCurrent = "ixvefenBPBS84PAM1Preamp5VSupplyCurrent";
                                public const string ixvefenBPBS84PAM1Preamp5V2SupplyVoltage = "ixvefenBPBS84PAM1Preamp5V2SupplyVoltage";
                                public const string ixvefenBPBS84PAM1Preamp5V2SupplyCurrent = "ixvefenBPBS84PAM1Preamp5V2SupplyCurrent";
                                public const string ixvefenBPBS84PAM1PreampFETVoltage = "ixvefenBPBS84PAM1PreampFETVoltage";
                                public const string ixvefenBPBS84PAM1PreampFETCurrent = "ixvefenBPBS84PAM1PreampFETCurrent";
                                public const string ixvefenBPBS84PAM1DriverSupplyVoltage = "ixvefenBPBS84PAM1DriverSupplyVoltage";
                                public const string ixvefenBPBS84PAM1DriverTemperature = "ixvefenBPBS84PAM1DriverTemperature";
                                public const string ixvefenBPBS84PAM1EndFETCurrentTable = "ixvefenBPBS84PAM1EndFETCurrentTable";
                                public const string ixvefenBPBS84PAM1EndFETCurrentEntry = "ixvefenBPBS84PAM1EndFETCurrentEntry";
                                public const string ixvefenBPBS84PAM1EndFETCurrentIndex = "ixvefenBPBS84PAM1EndFETCurrentIndex";
                                public const string ixvefenBPBS84PAM1EndFETCurrent = "ixvefenBPBS84PAM1EndFETCurrent";
                                public const string ixvefenBPBS84PAM1EndFETVoltageTable = "ixvefenBPBS84PAM1EndFETVoltageTable";
                                public const string ixvefenBPBS84PAM1EndFETVoltageEntry = "ixvefenBPBS84PAM1EndFETVoltageEntry";
                                public const string ixvefenBPBS84PAM1EndFETVoltageIndex = "ixvefenBPBS84PAM1EndFETVoltageIndex";
                                public const string ixvefenBPBS84PAM1EndFETVoltage = "ixvefenBPBS84PAM1EndFETVoltage";
                                public const string ixvefenBPBS84PAM1EndFETTemperatureTable = "ixvefenBPBS84PAM1EndFETTemperatureTable";
                                public const string ixvefenBPBS84PAM1EndFETTemperatureEntry = "ixvefenBPBS84PAM1EndFETTemperatureEntry";
                                public const string ixvefenBPBS84PAM1EndFETTemperatureIndex = "ixvefenBPBS84PAM1EndFETTemperatureIndex";
                                public const string ixvefenBPBS84PAM1EndFETTemperature = "ixvefenBPBS84PAM1EndFETTemperature";
                                public const string ixvefenBPBS84PAM1ForwardPowerDetectorVoltage = "ixvefenBPBS84PAM1ForwardPowerDetectorVoltage";
                                public const string ixvefenBPBS84PAM1ReflectedPowerDetectorVoltage = "ixvefenBPBS84PAM1ReflectedPowerDetectorVoltage";
                                public const string ixvefenBPBS84PAM1InputPowerDetectorVoltage = "ixvefenBPBS84PAM1InputPowerDetectorVoltage";
                                public const string ixvefenBPBS84PAM1PreampOutputPowerDetectorVoltage = "ixvefenBPBS84PAM1PreampOutputPowerDetectorVoltage";
                            }
                            /// <summary>
                            /// OID constants duplicating the literals in the fields. EndFetsCurrent
                            /// here again equals the EndFETCurrent column plus .1.
                            /// </summary>
                            internal class Oids
                            {
                                public const string ixvefenBPBS84PAM1EndFetsCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.200.1.2.1";
                                public const string ixvefenBPBS84PAM1GeneralStatus = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.5.0";
                                public const string ixvefenBPBS84PAM1OperatingMode = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.10.0";
                                public const string ixvefenBPBS84PAM1RFOutputStatus = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.15.0";
                                public const string ixvefenBPBS84PAM1NumberOfConnectedClients = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.20.0";
                                public const string ixvefenBPBS84PAM1MainSupplyVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.25.0";
                                public const string ixvefenBPBS84PAM1SecondarySupplyVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.30.0";
                                public const string ixvefenBPBS84PAM1MainSupplyCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.35.0";
                                public const string ixvefenBPBS84PAM19VSupplyVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.40.0";
                                public const string ixvefenBPBS84PAM19VSupplyCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.45.0";
                                public const string ixvefenBPBS84PAM1DriverFETCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.50.0";
                                public const string ixvefenBPBS84PAM1Temperature = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.55.0";
                                public const string ixvefenBPBS84PAM1SystemAverageTemperature = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.60.0";
                                public const string ixvefenBPBS84PAM1FanStatus = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.65.0";
                                public const string ixvefenBPBS84PAM1FanCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.70.0";
                                public const string ixvefenBPBS84PAM1SelfTestMode = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.75.0";
                                public const string ixvefenBPBS84PAM1InputPower = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.76.0";
                                public const string ixvefenBPBS84PAM1ForwardPower = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.80.0";
                                public const string ixvefenBPBS84PAM1ReflectedPower = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.85.0";
                                public const string ixvefenBPBS84PAM1OutputReturnLoss = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.90.0";
                                public const string ixvefenBPBS84PAM1EndFETEnablers = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.95.0";
                                public const string ixvefenBPBS84PAM1PreampTemperature = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.100.0";
                                public const string ixvefenBPBS84PAM1PreampOutputPower = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.105.0";
                                public const string ixvefenBPBS84PAM1Preamp24VSupplyVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.110.0";
                                public const string ixvefenBPBS84PAM1Preamp24VSupplyCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.115.0";
                                public const string ixvefenBPBS84PAM1Preamp7VSupplyVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.120.0";
                                public const string ixvefenBPBS84PAM1Preamp7VSupplyCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.125.0";
                                public const string ixvefenBPBS84PAM1Preamp5VSupplyVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.130.0";
                                public const string ixvefenBPBS84PAM1Preamp5VSupplyCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.135.0";
                                public const string ixvefenBPBS84PAM1Preamp5V2SupplyVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.140.0";
                                public const string ixvefenBPBS84PAM1Preamp5V2SupplyCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.145.0";
                                public const string ixvefenBPBS84PAM1PreampFETVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.150.0";
                                public const string ixvefenBPBS84PAM1PreampFETCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.155.0";
                                public const string ixvefenBPBS84PAM1DriverSupplyVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.160.0";
                                public const string ixvefenBPBS84PAM1DriverTemperature = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.165.0";
                                public const string ixvefenBPBS84PAM1EndFETCurrentTable = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.200";
                                public const string ixvefenBPBS84PAM1EndFETCurrentEntry = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.200.1";
                                public const string ixvefenBPBS84PAM1EndFETCurrentIndex = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.200.1.1";
                                public const string ixvefenBPBS84PAM1EndFETCurrent = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.200.1.2";
                                public const string ixvefenBPBS84PAM1EndFETVoltageTable = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.205";
                                public const string ixvefenBPBS84PAM1EndFETVoltageEntry = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.205.1";
                                public const string ixvefenBPBS84PAM1EndFETVoltageIndex = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.205.1.1";
                                public const string ixvefenBPBS84PAM1EndFETVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.205.1.2";
                                public const string ixvefenBPBS84PAM1EndFETTemperatureTable = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.210";
                                public const string ixvefenBPBS84PAM1EndFETTemperatureEntry = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.210.1";
                                public const string ixvefenBPBS84PAM1EndFETTemperatureIndex = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.210.1.1";
                                public const string ixvefenBPBS84PAM1EndFETTemperature = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.210.1.2";
                                public const string ixvefenBPBS84PAM1ForwardPowerDetectorVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.300";
                                public const string ixvefenBPBS84PAM1ReflectedPowerDetectorVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.305";
                                public const string ixvefenBPBS84PAM1InputPowerDetectorVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.310";
                                public const string ixvefenBPBS84PAM1PreampOutputPowerDetectorVoltage = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.10.315";
                            }

                            /// <summary>
                            /// Appends 51 entries, taking the shared list from 53 to 104, but never
                            /// calls AddEntries. The entries reach the catalogue at the next
                            /// AddEntries call, which is currently the one at the end of Settings'
                            /// constructor. When reordering blocks, keep some AddEntries call after
                            /// this one.
                            /// </summary>
                            static MonitoredParameters()
                            {
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFetsCurrent);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1GeneralStatus);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1OperatingMode);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFOutputStatus);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1NumberOfConnectedClients);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1MainSupplyVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1SecondarySupplyVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1MainSupplyCurrent);
                                MibBlock._entries.Add(ixvefenBPBS84PAM19VSupplyVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM19VSupplyCurrent);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1DriverFETCurrent);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1Temperature);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1SystemAverageTemperature);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1FanStatus);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1FanCurrent);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1SelfTestMode);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1InputPower);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ForwardPower);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ReflectedPower);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1OutputReturnLoss);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETEnablers);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1PreampTemperature);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1PreampOutputPower);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1Preamp24VSupplyVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1Preamp24VSupplyCurrent);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1Preamp7VSupplyVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1Preamp7VSupplyCurrent);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1Preamp5VSupplyVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1Preamp5VSupplyCurrent);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1Preamp5V2SupplyVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1Preamp5V2SupplyCurrent);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1PreampFETVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1PreampFETCurrent);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1DriverSupplyVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1DriverTemperature);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETCurrentTable);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETCurrentEntry);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETCurrentIndex);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETCurrent);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETVoltageTable);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETVoltageEntry);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETVoltageIndex);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETTemperatureTable);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETTemperatureEntry);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETTemperatureIndex);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1EndFETTemperature);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ForwardPowerDetectorVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ReflectedPowerDetectorVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1InputPowerDetectorVoltage);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1PreampOutputPowerDetectorVoltage);
                            }
                        }
                        /// <summary>
                        /// Five settings tables, ALC on/off, ALC level, attenuation, RF input
                        /// switch-off level and RF power on/off. Each has a Table, an Entry, an
                        /// Index and Mom, Ini and Fac value columns at Entry.2 to Entry.4.
                        /// </summary>
                        internal class Settings : MibBlock
                        {
                            /// <summary>
                            /// Table, Entry and Index pass 4, and the Mom, Ini and Fac columns pass
                            /// 2 or 4 depending on the table. MibEntry receives these values
                            /// unchanged.
                            /// </summary>
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCOnOffTable = new MibEntry("ixvefenBPBS84PAM1ALCOnOffTable", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCOnOffEntry = new MibEntry("ixvefenBPBS84PAM1ALCOnOffEntry", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCOnOffIndex = new MibEntry("ixvefenBPBS84PAM1ALCOnOffIndex", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15.1.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCOnOffMom = new MibEntry("ixvefenBPBS84PAM1ALCOnOffMom", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15.1.2", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCOnOffIni = new MibEntry("ixvefenBPBS84PAM1ALCOnOffIni", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15.1.3", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCOnOffFac = new MibEntry("ixvefenBPBS84PAM1ALCOnOffFac", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15.1.4", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCLevelTable = new MibEntry("ixvefenBPBS84PAM1ALCLevelTable", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCLevelEntry = new MibEntry("ixvefenBPBS84PAM1ALCLevelEntry", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCLevelIndex = new MibEntry("ixvefenBPBS84PAM1ALCLevelIndex", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20.1.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCLevelMom = new MibEntry("ixvefenBPBS84PAM1ALCLevelMom", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20.1.2", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCLevelIni = new MibEntry("ixvefenBPBS84PAM1ALCLevelIni", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20.1.3", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1ALCLevelFac = new MibEntry("ixvefenBPBS84PAM1ALCLevelFac", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20.1.4", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1AttenuationTable = new MibEntry("ixvefenBPBS84PAM1AttenuationTable", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1AttenuationEntry = new MibEntry("ixvefenBPBS84PAM1AttenuationEntry", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1AttenuationIndex = new MibEntry("ixvefenBPBS84PAM1AttenuationIndex", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25.1.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1AttenuationMom = new MibEntry("ixvefenBPBS84PAM1AttenuationMom", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25.1.2", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1AttenuationIni = new MibEntry("ixvefenBPBS84PAM1AttenuationIni", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25.1.3", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1AttenuationFac = new MibEntry("ixvefenBPBS84PAM1AttenuationFac", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25.1.4", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFInputSwitchOffLevelTable = new MibEntry("ixvefenBPBS84PAM1RFInputSwitchOffLevelTable", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFInputSwitchOffLevelEntry = new MibEntry("ixvefenBPBS84PAM1RFInputSwitchOffLevelEntry", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFInputSwitchOffLevelIndex = new MibEntry("ixvefenBPBS84PAM1RFInputSwitchOffLevelIndex", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30.1.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFInputSwitchOffLevelMom = new MibEntry("ixvefenBPBS84PAM1RFInputSwitchOffLevelMom", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30.1.2", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFInputSwitchOffLevelIni = new MibEntry("ixvefenBPBS84PAM1RFInputSwitchOffLevelIni", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30.1.3", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFInputSwitchOffLevelFac = new MibEntry("ixvefenBPBS84PAM1RFInputSwitchOffLevelFac", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30.1.4", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFPowerOnOffTable = new MibEntry("ixvefenBPBS84PAM1RFPowerOnOffTable", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFPowerOnOffEntry = new MibEntry("ixvefenBPBS84PAM1RFPowerOnOffEntry", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFPowerOnOffIndex = new MibEntry("ixvefenBPBS84PAM1RFPowerOnOffIndex", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35.1.1", 4);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFPowerOnOffMom = new MibEntry("ixvefenBPBS84PAM1RFPowerOnOffMom", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35.1.2", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFPowerOnOffIni = new MibEntry("ixvefenBPBS84PAM1RFPowerOnOffIni", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35.1.3", 2);
                            public static readonly MibEntry ixvefenBPBS84PAM1RFPowerOnOffFac = new MibEntry("ixvefenBPBS84PAM1RFPowerOnOffFac", ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35.1.4", 2);

                            /// <summary>
                            /// Called last by Pam.CenterProperties.Initialize. Calling it starts
                            /// the static constructor, whose AddEntries call also registers the
                            /// MonitoredParameters entries.
                            /// </summary>
                            internal static void Initialize()
                            {
                                MibBlock._initDone = true;
                            }
                            /// <summary>
                            /// Constants duplicating the 30 literal names above. The Mom, Ini and
                            /// Fac suffixes distinguish the three value columns of each table.
                            /// </summary>
                            internal class Names
                            {
                                public const string ixvefenBPBS84PAM1ALCOnOffTable = "ixvefenBPBS84PAM1ALCOnOffTable";
                                public const string ixvefenBPBS84PAM1ALCOnOffEntry = "ixvefenBPBS84PAM1ALCOnOffEntry";
                                public const string ixvefenBPBS84PAM1ALCOnOffIndex = "ixvefenBPBS84PAM1ALCOnOffIndex";
                                public const string ixvefenBPBS84PAM1ALCOnOffMom = "ixvefenBPBS84PAM1ALCOnOffMom";
                                public const string ixvefenBPBS84PAM1ALCOnOffIni = "ixvefenBPBS84PAM1ALCOnOffIni";
                                public const string ixvefenBPBS84PAM1ALCOnOffFac = "ixvefenBPBS84PAM1ALCOnOffFac";
                                public const string ixvefenBPBS84PAM1ALCLevelTable = "ixvefenBPBS84PAM1ALCLevelTable";
                                public const string ixvefenBPBS84PAM1ALCLevelEntry = "ixvefenBPBS84PAM1ALCLevelEntry";
                                public const string ixvefenBPBS84PAM1ALCLevelIndex = "ixvefenBPBS84PAM1ALCLevelIndex";
                                public const string ixvefenBPBS84PAM1ALCLevelMom = "ixvefenBPBS84PAM1ALCLevelMom";
                                public const string ixvefenBPBS84PAM1ALCLevelIni = "ixvefenBPBS84PAM1ALCLevelIni";
                                public const string ixvefenBPBS84PAM1ALCLevelFac = "ixvefenBPBS84PAM1ALCLevelFac";
                                public const string ixvefenBPBS84PAM1AttenuationTable = "ixvefenBPBS84PAM1AttenuationTable";
                                public const string ixvefenBPBS84PAM1AttenuationEntry = "ixvefenBPBS84PAM1AttenuationEntry";
                                public const string ixvefenBPBS84PAM1AttenuationIndex = "ixvefenBPBS84PAM1AttenuationIndex";
                                public const string ixvefenBPBS84PAM1AttenuationMom = "ixvefenBPBS84PAM1AttenuationMom";
                                public const string ixvefenBPBS84PAM1AttenuationIni = "ixvefenBPBS84PAM1AttenuationIni";
                                public const string ixvefenBPBS84PAM1AttenuationFac = "ixvefenBPBS84PAM1AttenuationFac";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelTable = "ixvefenBPBS84PAM1RFInputSwitchOffLevelTable";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelEntry = "ixvefenBPBS84PAM1RFInputSwitchOffLevelEntry";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelIndex = "ixvefenBPBS84PAM1RFInputSwitchOffLevelIndex";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelMom = "ixvefenBPBS84PAM1RFInputSwitchOffLevelMom";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelIni = "ixvefenBPBS84PAM1RFInputSwitchOffLevelIni";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelFac = "ixvefenBPBS84PAM1RFInputSwitchOffLevelFac";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffTable = "ixvefenBPBS84PAM1RFPowerOnOffTable";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffEntry = "ixvefenBPBS84PAM1RFPowerOnOffEntry";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffIndex = "ixvefenBPBS84PAM1RFPowerOnOffIndex";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffMom = "ixvefenBPBS84PAM1RFPowerOnOffMom";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffIni = "ixvefenBPBS84PAM1RFPowerOnOffIni";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffFac = "ixvefenBPBS84PAM1RFPowerOnOffFac";
                            }
                            /// <summary>
                            /// OIDs duplicating the field literals. Each table's columns are at
                            /// Table.1.1 through Table.1.4.
                            /// </summary>
                            internal class Oids
                            {
                                public const string ixvefenBPBS84PAM1ALCOnOffTable = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15";
                                public const string ixvefenBPBS84PAM1ALCOnOffEntry = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15.1";
                                public const string ixvefenBPBS84PAM1ALCOnOffIndex = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15.1.1";
                                public const string ixvefenBPBS84PAM1ALCOnOffMom = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15.1.2";
                                public const string ixvefenBPBS84PAM1ALCOnOffIni = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15.1.3";
                                public const string ixvefenBPBS84PAM1ALCOnOffFac = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.15.1.4";
                                public const string ixvefenBPBS84PAM1ALCLevelTable = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20";
                                public const string ixvefenBPBS84PAM1ALCLevelEntry = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20.1";
                                public const string ixvefenBPBS84PAM1ALCLevelIndex = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20.1.1";
                                public const string ixvefenBPBS84PAM1ALCLevelMom = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20.1.2";
                                public const string ixvefenBPBS84PAM1ALCLevelIni = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20.1.3";
                                public const string ixvefenBPBS84PAM1ALCLevelFac = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.20.1.4";
                                public const string ixvefenBPBS84PAM1AttenuationTable = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25";
                                public const string ixvefenBPBS84PAM1AttenuationEntry = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25.1";
                                public const string ixvefenBPBS84PAM1AttenuationIndex = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25.1.1";
                                public const string ixvefenBPBS84PAM1AttenuationMom = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25.1.2";
                                public const string ixvefenBPBS84PAM1AttenuationIni = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25.1.3";
                                public const string ixvefenBPBS84PAM1AttenuationFac = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.25.1.4";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelTable = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelEntry = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30.1";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelIndex = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30.1.1";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelMom = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30.1.2";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelIni = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30.1.3";
                                public const string ixvefenBPBS84PAM1RFInputSwitchOffLevelFac = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.30.1.4";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffTable = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffEntry = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35.1";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffIndex = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35.1.1";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffMom = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35.1.2";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffIni = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35.1.3";
                                public const string ixvefenBPBS84PAM1RFPowerOnOffFac = ".1.3.6.1.4.1.38142.5.1.30.20.10.20.1.10.15.35.1.4";
                            }

                            /// <summary>
                            /// Takes the shared list from 104 to 134. Its AddEntries call then
                            /// registers these 30 entries and the 51 MonitoredParameters entries
                            /// that were appended earlier without registration, 81 new keys in all.
                            /// </summary>
                            static Settings()
                            {
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCOnOffTable);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCOnOffEntry);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCOnOffIndex);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCOnOffMom);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCOnOffIni);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCOnOffFac);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCLevelTable);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCLevelEntry);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCLevelIndex);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCLevelMom);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCLevelIni);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1ALCLevelFac);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1AttenuationTable);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1AttenuationEntry);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1AttenuationIndex);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1AttenuationMom);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1AttenuationIni);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1AttenuationFac);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFInputSwitchOffLevelTable);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFInputSwitchOffLevelEntry);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFInputSwitchOffLevelIndex);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFInputSwitchOffLevelMom);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFInputSwitchOffLevelIni);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFInputSwitchOffLevelFac);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFPowerOnOffTable);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFPowerOnOffEntry);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFPowerOnOffIndex);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFPowerOnOffMom);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFPowerOnOffIni);
                                MibBlock._entries.Add(ixvefenBPBS84PAM1RFPowerOnOffFac);
                                Mib.AddEntries(MibBlock._entries);
                            }
                        }
                        /// <summary>
                        /// Order matters here. MonitoredParameters appends without registering,
                        /// Alarms writes keys directly, and Settings' AddEntries then registers
                        /// what MonitoredParameters left in the list. If Settings ran first, those
                        /// 51 entries would wait for the AddEntries call in Pam.Commands.
                        /// </summary>
                        internal static void Initialize()
                        {
                            MonitoredParameters.Initialize();
                            Alarms.Initialize();
                            Settings.Initialize();
                            MibBlock._initDone = true;
                        }
                    }
                    /// <summary>
                    /// GeneralProperties, CenterProperties and Commands here are Pam's own nested
                    /// classes. The shared list grows from 47 to 141 during this method, and Alarms
                    /// adds 8 dictionary keys outside the list.
                    /// </summary>
                    internal static void Initialize()
                    {
                        GeneralProperties.Initialize();
                        CenterProperties.Initialize();
                        Commands.Initialize();
                        // A sweep over all 141 list entries. After the three calls above, each
                        // name is already present and nothing is inserted. The sweep would
                        // register any entry appended without its own AddEntries call.
                        Mib.AddEntries(_entries);
                        // Sets the shared flag, which is already true from the first block's
                        // Initialize.
                        MibBlock._initDone = true;
                    }
                }
            }
        }
    }
}
