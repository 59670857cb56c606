namespace SmartSchoolBus.Contract.Enums
{
     /// <summary>
     /// Frequency of using route
     /// </summary>
    public enum EFrequency
    {
      /// <summary>
      /// None means one time.
      /// </summary>
      NONE = 1,

      /// <summary>
      /// It means daily
      /// </summary>
      DAY = 2,
      
      /// <summary>
      /// It means weekly
      /// </summary>
      WEEK = 3,

      /// <summary>
      /// It means Monthly
      /// </summary>
      MONTH = 4
    }
}
