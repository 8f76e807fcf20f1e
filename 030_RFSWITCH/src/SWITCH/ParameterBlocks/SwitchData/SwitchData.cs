
/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace RF_SWITCH.SWITCH.ParameterBlocks.SwitchData
{
    public class SwitchData
    {
        public SwitchData()
        {

        }
    }
}
