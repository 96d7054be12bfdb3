/*
 * Works out whether a user holds a named right, either directly or through a group, using
 * DARechte, DABenutzer_Rechte and DABenutzer_Gruppen. CheckUserRight and CheckUserHasRight first
 * store the user and right ids in static fields, and the private lookups then read them, so those
 * fields must be set before either lookup runs. Because the fields are static, every instance
 * shares them. In CheckUserRight each later check overwrites the earlier one, so a group right
 * outranks a user right and super-admin outranks both.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.Evviren.DARacsys;

namespace Shared.BL.SOLLETOR
{
    public class BLRights
    {
        public const int RIGHT_UNSET = 0;
        public const int RIGHT_USER = 1;
        public const int RIGHT_GROUP = 2;
        public const int RIGHT_COMBINED = RIGHT_USER + RIGHT_GROUP;

        public enum RightClass : int
        {
            none = 0,
            user = 1,
            group = 2,
            superadmin = 3
        }

        /// <summary>
        /// Set at the start of each check and read by GetUserRightByOID and GetGroupRightByOID.
        /// </summary>
        private static Guid FUserOID = Guid.Empty;
        private static Guid FRightOID = Guid.Empty;
        private static RightClass FRightClass = RightClass.none;

        public RightClass CheckUserRight(string description)
        {
            string Produkt = string.Empty;
            Guid UserOID = Guid.Empty;
            bool CheckSuperAdmin = true;
            // An empty product falls back to the application's product in GetRightOID, and
            // Guid.Empty falls back to the logged-in user.
            return CheckUserRight(description, Produkt, UserOID, CheckSuperAdmin);
        }

        public RightClass CheckUserRight(string Description, string Produkt, Guid UserOID = default(Guid), bool CheckSuperAdmin = true)
        {
            FUserOID = UserOID != Guid.Empty ? UserOID : GlobalVar.LoggedUserInfo.OID;
            FRightOID = GetRightOID(Description, Produkt);

            FRightClass = RightClass.none;
            // Example: a user with both a direct right and a group right ends up as group; with
            // the SuperAdmin flag set and CheckSuperAdmin true, the result is superadmin whatever
            // the other checks found.
            if (GetUserRightByOID()) FRightClass = RightClass.user;
            if (GetGroupRightByOID()) FRightClass = RightClass.group;
            if (BLAuthentification.IsSuperAdmin(FUserOID) & CheckSuperAdmin) FRightClass = RightClass.superadmin;
            return FRightClass;
        }

        public static string CheckUserHasRight(Guid RechtOID, Guid UserOID = default(Guid))
        {
            FUserOID = UserOID != Guid.Empty ? UserOID : GlobalVar.LoggedUserInfo.OID;
            FRightOID = RechtOID;
            // Returns an empty string when the right is held directly or through a group;
            // super-admin status is not considered here.
            return (!GetUserRightByOID() && !GetGroupRightByOID()) ?
                string.Format("Sie haben keine Berechtigung mit {0} zu arbeiten!", GlobalVar.AppInfo.Title) : string.Empty;
        }

        public static Guid GetRightOID(string Description, string Produkt = "")
        {
            Produkt = Produkt != string.Empty ? Produkt : GlobalVar.AppInfo.ProduktName;
            Guid RightOID = Guid.Empty;
            try
            {
                DataSet dsRights = DARechte.SelectRechte(SqlEnum.Select, null, Produkt, Description);
                // Only an exact single match yields an id; zero matches, duplicates or an
                // exception give Guid.Empty.
                if (dsRights.Tables[0].Rows.Count == 1)
                {
                    RightOID = (Guid)dsRights.Tables[0].Rows[0]["AutoRel"];
                }
            }
            catch { }
            return RightOID;
        }

        private static Boolean GetUserRightByOID()
        {
            bool Result = false;
            try
            {
                // The right counts only when exactly one link row exists.
                Result = DABenutzer_Rechte.SelectBenutzer_Rechte(SqlEnum.Select, null, FUserOID, FRightOID).Tables[0].Rows.Count == 1;
            }
            catch { }
            return Result;
        }

        private static Boolean GetGroupRightByOID()
        {
            try
            {
                // Each group id is passed in the user position of the same lookup, and the first
                // group with exactly one matching row returns true. A failure for one group skips
                // just that group.
                foreach (DataRow dr in DABenutzer_Gruppen.SelectBenutzer_Gruppen(SqlEnum.Select, null, FUserOID).Tables[DARacsysTables.Benutzer_Gruppen.ToString()].Rows)
                {
                    try
                    {
                        DataSet ds = DABenutzer_Rechte.SelectBenutzer_Rechte(SqlEnum.Select, null, (Guid)dr["GruppeLink"], FRightOID);
                        if (ds != null && ds.Tables[0].Rows.Count == 1)
                        {
                            return true;
                        }
                    }
                    catch { }
                }
            }
            catch { }
            return false;
        }

        public DataSet GetProductRights(string Product)
        {
            return DARechte.SelectRechte(SqlEnum.Select, null, Product, null);
        }
    }
}
