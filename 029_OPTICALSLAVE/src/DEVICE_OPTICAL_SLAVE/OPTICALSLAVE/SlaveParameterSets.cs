using OPTICAL_SLAVE;

namespace DEVICE_OPTICAL_SLAVE.OPTICALSLAVE
{
    // The model parameter sets DetectMessage.GetDeviceParameters hands out. BRTF42 and BRTF52
    // (own files) build on BRTF26; the others keep the base set as it is.
    class BRTF26Parameters : SlaveBaseParameters { }
    class BRTF28Parameters : SlaveBaseParameters { }
    class BRTF32Parameters : SlaveBaseParameters { }
    class BRTF34Parameters : SlaveBaseParameters { }
    class BRTF35Parameters : SlaveBaseParameters { }
    class BRTF36Parameters : SlaveBaseParameters { }
    class BRTF43Parameters : SlaveBaseParameters { }
    class BRTF44Parameters : SlaveBaseParameters { }
    class BRTF45Parameters : SlaveBaseParameters { }
    class BRTF46Parameters : SlaveBaseParameters { }
    class BRTF47Parameters : SlaveBaseParameters { }
    class BRTF48Parameters : SlaveBaseParameters { }
    class BRTF49Parameters : SlaveBaseParameters { }
    class BRTF51Parameters : SlaveBaseParameters { }
    class BRTF54Parameters : SlaveBaseParameters { }
}
