/*
 * Names the environments a logger entry can come from, numbered from one.
 */
namespace SmartSchoolBus.Contract.DataTransferObjects.Logger
{
    public enum EEnvironment
    {
        PRODUCTION = 1,
        TEST =2,
        LOCAL =3
    }
}
