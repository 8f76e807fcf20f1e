namespace RF_SWITCH
{
    /// <summary>
    /// Alarm levels the core sets on its state fields: 0 = OK, 1 = grey (running), 2 = error.
    /// </summary>
    public enum COLOR : int { OK = 0, GREY = 1, ERROR = 2 }
}
