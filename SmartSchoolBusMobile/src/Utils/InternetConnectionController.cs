/*
 * Reports whether the Connectivity plugin currently sees a network connection, passing its
 * IsConnected value straight through.
 */
using Plugin.Connectivity;

namespace SmartSchoolBusMobile.Utils
{
   public class InternetConnectionController
    {
        public static bool IsConnectionEstablished()
        {
            if (CrossConnectivity.Current.IsConnected )
            {
                return true;
            }
            return false;
        }

    }
}
