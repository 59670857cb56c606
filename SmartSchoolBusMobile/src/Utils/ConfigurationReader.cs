/*
 * Holds one public, mutable, static flag that is false unless code sets it.
 */
namespace SmartSchoolBusMobile.Utils
{
   public static class ConfigurationReader
    {
       public static bool IS_DUMMY_MODE = false;
    }
}
