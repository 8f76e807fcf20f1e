/*
 * An empty public class with only a parameterless constructor and no state.
 */
using MelveTro.SNMPChannel;

namespace DEVICE_BRTL44
{
    public class Class1
    {
        public Class1()
        {
        }
    }
}
