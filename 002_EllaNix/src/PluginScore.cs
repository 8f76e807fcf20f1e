namespace EllaNix
{
    /// <summary>
    /// Scores a plug-in's GetCompatibility returns: no match, or a match on the parameters.
    /// </summary>
    public enum PluginScore
    {
        ScoreNoMatch = 0,
        ScorePara = 10
    }
}
