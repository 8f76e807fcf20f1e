/*
 * Holds one MIB table row: a name, an OID, a field-type byte and a parameter type, which can be
 * set only through the constructors.
 */
using static RF_SWITCH.Mib.Mib;
namespace RF_SWITCH.Mib {
    //Structure for a MIB entry in the MIB table
    public struct MibEntry {
        internal string Name { get; private set; }
        internal string Oid { get; private set; }
        internal byte FieldType { get; private set; }
        internal ParameterType ParameterType { get; private set; }

        public MibEntry(string name, string oid, byte fieldType, ParameterType parameterType) {
            this.Name = name;
            this.Oid = oid;
            this.FieldType = fieldType;
            this.ParameterType = parameterType;
        }

        /// <summary>
        /// The three-argument form chains to the full constructor and passes ParameterType.Mom as
        /// the default.
        /// </summary>
        public MibEntry(string name, string oid, byte fieldType)
        : this(name, oid, fieldType, ParameterType.Mom) {

        }
    }
}
