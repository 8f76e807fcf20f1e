/*
 * An SNMP field that also carries its row and column position in a table.
 */
namespace MelveTro
{
    public interface ISNMPTableMember:ISNMP
    {
        int ColumnIndex { get; set; }
        int RowIndex { get; set; }
    }
}
