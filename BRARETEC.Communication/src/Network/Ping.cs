/*
 * Sends one ICMP echo request and returns the reply. When creating the pinger or sending fails,
 * the error goes to ExceptionHandler and null is returned instead of an exception. The pinger is
 * disposed either way.
 */
using System.Net.NetworkInformation;

using BRARETEC.Exceptions;


namespace BRARETEC.Communication.Network {
    public static class Ping
    {
        public static PingReply Send(string hostnameOrAddress)
        {
            System.Net.NetworkInformation.Ping p = null;
            PingReply pr = null;
            try
            {
                p = new System.Net.NetworkInformation.Ping();
                pr = p.Send(hostnameOrAddress);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.HandleException(ex, "Ping Error", null);
            }
            finally
            {
                if (p != null)
                    p.Dispose();
                p = null;
            }
            return pr;
        }
    }
}
