/*
 * Defines value access keyed by a field, link and range id triple, with extra options passed
 * through params. Format, limits, step and value lookups take string ids only, while validation
 * and setting also have int overloads.
 */
namespace EllaNix
{
    /// <summary>
    /// Its signature matches IParam.IsFeatureSupported, so that method group can be passed straight
    /// to IFeatureChecker.AddFeatureChecker.
    /// </summary>
    public delegate bool IsFeatureSupported(int featureId);
    public interface IParam
    {
        string GetFormat(string fieldID, string linkID, string rangeID, params object[] options);

        double GetMax(string fieldID, string linkID, string rangeID, params object[] options);

        double GetMin(string fieldID, string linkID, string rangeID, params object[] options);

        double GetStep(string fieldID, string linkID, string rangeID, params object[] options);

        double GetParam(string fieldID, string linkID, string rangeID, params object[] options);

        bool IsValidSpin(double newvalue, int fieldID, int linkID, int rangeID, params object[] options);
        bool IsValidSpin(double newvalue, string fieldID, string linkID, string rangeID, params object[] options);

        bool SetValue(int fieldID, int linkID, int rangeID, string paramvalue, params object[] options);

        bool SetValue(string fieldID, string linkID, string rangeID, string paramvalue, params object[] options);


        /// <summary>
        /// C# makes validvalue an out parameter that is assigned on every normal return, even when
        /// the result is false.
        /// </summary>
        bool ValidateValue(int fieldID, int linkID, int rangeID, string paramvalue, out string validvalue, params object[] options);

        bool ValidateValue(string fieldID, string linkID, string rangeID, string paramvalue, out string validvalue, params object[] options);

        bool IsFeatureSupported(int featureID);
    }
}
