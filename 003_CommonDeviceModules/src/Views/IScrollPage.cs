/*
 * Paging contract: set the page size, read the current and total page counts, and advance or reset
 * the page.
 */
namespace CommonDeviceModules.Views
{
    public interface IScrollPage
    {
        void SetMaxItemsOnOnePage(int maxItemsOnOnePage);
        int GetCurrentPage();
        int GetTotalPages();
        bool NextPage();
        bool ResetPage();
    }
}
