namespace SmartSchoolBus.Contract.Enums
{
    /// <summary>
    /// Defines bus travel direction
    /// </summary>
    public enum EDirection
    {
        /// <summary>
        /// From home School to destination
        /// </summary>
        GET_ON =1,

        /// <summary>
        /// From destination to home
        /// </summary>
        GET_OFF =2,

        /// <summary>
        /// Both get on and get off
        /// </summary>
        BOTH =3,

        /// <summary>
        /// The app's name for GET_ON; it is sent by name, so it has a value of its own.
        /// </summary>
        Forward = 4,

        /// <summary>
        /// The app's name for GET_OFF; it is sent by name, so it has a value of its own.
        /// </summary>
        Reverse = 5
    }
}
