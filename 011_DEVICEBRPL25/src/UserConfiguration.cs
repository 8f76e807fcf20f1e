namespace DEVICE_BRPL25
{
   /// <summary>
   /// User privilege levels read from GeneralProperties.ActUserPrivilege (0 = no user up to
   /// 4 = factory user, as the privilege levels PRIV_NA..PRIV_AD of BRPL25Parameters).
   /// </summary>
   public enum UserConfiguration
   {
      NoUser,
      GuestUser,
      NormalUser,
      PowerUser,
      FactoryUser
   }

   /// <summary>
   /// Alarm levels the Core hands to the cycle time field after a cycle: 0 for a good cycle, 2
   /// (the critical level of Alarmlevel) for a failed one.
   /// </summary>
   public enum WorstAlarmStates
   {
      AlarmNone = 0,
      AlarmFatal = 2
   }
}
