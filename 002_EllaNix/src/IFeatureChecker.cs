/*
 * Registers IsFeatureSupported callbacks and asks the implementer to evaluate features again.
 */
namespace EllaNix
{
    public interface IFeatureChecker
    {
        void AddFeatureChecker(IsFeatureSupported isMasterFuncSupported);

        void ReEvaluateFeatures();
    }
}
