/*
 * Defines two window codes and a boolean delegate that takes any number of arguments.
 */
using System.Windows;
using DEVICE_BRVF12.InputDialog;

namespace DEVICE_BRVF12
{
    public enum WindowCodes
    {
        NETWORKSETTINGS = 1,
        SNMPSETTINGS = 2
    }

    public delegate bool ActionDelegate(params object[] parameters);
}
