using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MelveTro.SNMPChannel
{
    /// <summary>
    /// One row of the usmUserTable, keyed by column number (1 = engine ID ... 13 = status).
    /// </summary>
    public class SNMPv3User
    {
        public enum UserSetting
        {
            SEARCHINGUSERNAME = 2,
            SEARCHINGUSERNAME1 = 3,
            AUTH = 5,
            PRIV = 8,
            STORAGE = 12,
            USERSTATUS = 13
        }

        /// <summary>
        /// Arcs of usmUserEntry plus the column: the instance index (engine ID length, engine ID
        /// bytes, name length, name bytes) follows them.
        /// </summary>
        private const int ColumnOidLength = 12;

        public SNMPv3User(Dictionary<int, UserParameterInfo> usersettings)
        {
            UserSettings = usersettings;
        }

        public Dictionary<int, UserParameterInfo> UserSettings { get; private set; }

        public SNMPv3AuthModes AuthMode
        {
            get
            {
                switch (GetSetting((int)UserSetting.AUTH))
                {
                    case "1.3.6.1.6.3.10.1.1.2":
                        return SNMPv3AuthModes.MD5;
                    case "1.3.6.1.6.3.10.1.1.3":
                        return SNMPv3AuthModes.SHA1;
                    default:
                        return SNMPv3AuthModes.None;
                }
            }
        }

        public SNMPv3PrivModes PrivMode
        {
            get
            {
                switch (GetSetting((int)UserSetting.PRIV))
                {
                    case "1.3.6.1.6.3.10.1.2.2":
                        return SNMPv3PrivModes.DES;
                    case "1.3.6.1.6.3.10.1.2.4":
                        return SNMPv3PrivModes.AES;
                    default:
                        return SNMPv3PrivModes.None;
                }
            }
        }

        /// <summary>
        /// From the engine ID column (hex text) if present, else from the index of an instance OID.
        /// </summary>
        public byte[] EngineID
        {
            get
            {
                string hex = GetSetting(1)?.Replace(" ", "").Replace(":", "").Replace("-", "");
                if (!string.IsNullOrEmpty(hex) && hex.Length % 2 == 0 && hex.All(Uri.IsHexDigit))
                {
                    return Enumerable.Range(0, hex.Length / 2).Select(i => byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber)).ToArray();
                }
                foreach (var setting in UserSettings.Values)
                {
                    string[] arcs = (setting.Oid ?? "").TrimStart('.').Split('.');
                    int length;
                    if (arcs.Length > ColumnOidLength && int.TryParse(arcs[ColumnOidLength], out length) && arcs.Length > ColumnOidLength + length)
                    {
                        return arcs.Skip(ColumnOidLength + 1).Take(length).Select(byte.Parse).ToArray();
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// A user has a name and an engine ID.
        /// </summary>
        public bool IsValid()
        {
            bool hasname = UserSettings.ContainsKey((int)UserSetting.SEARCHINGUSERNAME) || UserSettings.ContainsKey((int)UserSetting.SEARCHINGUSERNAME1);
            return hasname && EngineID?.Length > 0;
        }

        private string GetSetting(int key)
        {
            return UserSettings.ContainsKey(key) ? UserSettings[key].PValue : null;
        }
    }
}
