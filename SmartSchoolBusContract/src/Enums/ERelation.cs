namespace SmartSchoolBus.Contract.Enums
{
    /// <summary>
    /// Defines Relation between Student and Parent
    /// </summary>
    public enum ERelation
    {
        /// <summary>
        /// FATHER
        /// </summary>
        FATHER = 1,

        /// <summary>
        /// MOTHER
        /// </summary>
        MOTHER = 2,

        /// <summary>
        /// RELATIVES
        /// </summary>
        RELATIVES =3
    }
}
