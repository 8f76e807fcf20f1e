/*
 * Exposes one read-write bool that callers can query and switch.
 */
namespace EllaNix
{
    public interface IRefreshOnRequest
    {
        bool RefreshOnReqest { get; set; }
    }
}
