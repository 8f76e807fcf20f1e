/*
 * Stores the device commands and factory data given to its constructor in two private fields.
 */
namespace DEVICE_BRMF55
{
	public class StressTest
	{
		DeviceCommands _devcommands;
		FactoryData _factory;

		public StressTest (DeviceCommands devicecommands, FactoryData factorydata)
		{
			_devcommands = devicecommands;
			_factory = factorydata;
		}

		public void SetAll()
		{
		}

	}
}
