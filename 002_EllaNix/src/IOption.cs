/*
 * Lets a caller ask by integer id whether an option is supported.
 */
namespace EllaNix
{
    public interface IOption
    {
       bool IsOptionSupported(int optionId);
    }
}
