/*
 * Delegate for an action that takes any number of arguments and reports success.
 */
namespace DEVICE_BRMF38
{
    public delegate bool ActionDelegate(params object[] parameters);
}
