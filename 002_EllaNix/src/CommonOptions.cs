/*
 * Holds integer option ids, the type IOption.IsOptionSupported takes.
 */
namespace EllaNix
{
    public class CommonOptions
    {
        public const int IsRestartSupported = 100;
    }
}
