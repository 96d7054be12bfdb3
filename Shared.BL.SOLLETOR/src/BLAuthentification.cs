/*
 * Static helpers that look up user records through DABenutzer and identify the local machine. The
 * lookups swallow exceptions and fall back to null, Guid.Empty or false. GetIPAdresse supplies the
 * IPv4 address that BLAktiveUsers stores and that CheckExplicitLoginServer compares, together with
 * the machine name, against ExplicitLoginServer.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.Evviren.DARacsys;
using System.Net;
using System.Net.Sockets;

namespace Shared.BL.SOLLETOR
{
    public static class BLAuthentification
    {
        /// <summary>
        /// Compared case-insensitively to either the machine name or the first IPv4 address.
        /// </summary>
        public static string ExplicitLoginServer;

        /// <summary>
        /// Retourniert die Benutzerdaten des angemeldeten Benutzers aus der DB
        /// </summary>
        public static DataSet CheckUser(DataSet dsSOLLETORUsers)
        {
            try
            {
                // The incoming argument is overwritten, so the result depends only on the
                // logged-in abbreviation.
                dsSOLLETORUsers = DABenutzer.SelectBenutzer(SqlEnum.Select, null, GlobalVar.LoggedUserInfo.Kuerzel);
                return dsSOLLETORUsers;
            }
            catch
            {
                return null;
            }
        }

        public static Guid GetUserGUID(string LoginSign)
        {
            Guid UserOID = Guid.Empty;
            try
            {
                DataSet dsSOLLETORUsers = DABenutzer.SelectBenutzer(SqlEnum.Select, null, LoginSign);
                if (dsSOLLETORUsers != null)
                {
                    try
                    {
                        // Takes the first row's AutoRel; with no rows or a non-Guid value, the
                        // result stays Guid.Empty.
                        UserOID = (Guid)dsSOLLETORUsers.Tables[0].Rows[0]["AutoRel"];
                    }
                    catch { }
                }
                return UserOID;
            }
            catch
            {
                return UserOID;
            }
        }

        public static bool IsSuperAdmin(Guid UserOID)
        {
            bool Result = false;
            try
            {
                DataSet dsSOLLETORUsers = DABenutzer.SelectBenutzer(SqlEnum.Select, null, UserOID);
                if (dsSOLLETORUsers != null)
                    Result = (bool)dsSOLLETORUsers.Tables[0].Rows[0]["SuperAdmin"];
                return Result;
            }
            catch
            {
                return Result;
            }
        }

        /// <summary>
        /// Retourniert die IP-Adresse des angemeldeten Benutzers
        /// </summary>
        public static string GetIPAdresse()
        {
            // Returns the first IPv4 address from a DNS lookup of the host's own name. IPv6
            // entries are skipped, and the result is an empty string when there is no IPv4
            // address.
            foreach (IPAddress ip in Dns.GetHostEntry(Environment.MachineName).AddressList)
            {
                if (ip.AddressFamily.Equals(AddressFamily.InterNetwork))
                {
                    return ip.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Methode gibt den fehlercode zurück, falss explizit am Server gemeldet 
        /// werden muss
        /// </summary>
        public static string CheckExplicitLoginServer(string CheckComputer)
        {
            string Result = string.Empty;
            // Example: with ExplicitLoginServer set to "SRV01" and machine "srv01", the result is
            // empty, which means login is allowed. A null setting matches nothing, so the error
            // text is returned.
            if (Environment.MachineName.ToString().Equals(ExplicitLoginServer, StringComparison.OrdinalIgnoreCase) ||
                GetIPAdresse().Equals(ExplicitLoginServer, StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }
            else
            {
                return string.Format(@"Eine Anmeldung ist nur am Server ""{0}"" möglich!", ExplicitLoginServer);
            }
        }
    }
}
