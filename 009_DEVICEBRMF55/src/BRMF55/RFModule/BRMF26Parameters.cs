namespace DEVICE_BRMF55.BRMF55.RFModule
{
    /// <summary>
    /// RF module parameter sets that CoreBRMF55.GetRFModuleParameter picks by master and RF type:
    /// the BRMF58 on a version 2 BRMF63 master, and the BRMF26 on BRMF50 and on BRMF56/57 masters.
    /// They share the tables of the set they derive from.
    /// </summary>
    public class BRMF58HW2Parameters : BRMF58Parameters
    {
    }

    public class BRMF26Parameters : RFParameters
    {
    }

    public class BRMF26HW2Parameters : RFParameters
    {
    }
}
