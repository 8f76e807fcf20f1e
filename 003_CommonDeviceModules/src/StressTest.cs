using CommonDeviceModules.ParameterBlock;

namespace CommonDeviceModules
{
	/// <summary>
	/// Keeps the device commands and factory data passed to the constructor.
	/// </summary>
	public class StressTest
	{
		DevParamBlock _devcommands;
		DevParamBlock _factory;

		public StressTest (DevParamBlock devicecommands, DevParamBlock factorydata)
		{
			_devcommands = devicecommands;
			_factory = factorydata;
		}

		public void SetAll()
		{
		}

	}
}
