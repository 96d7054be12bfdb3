/*
 * Holds one user's display name, abbreviation, id and super-admin flag.
 */
using System;

namespace Shared.BL.SOLLETOR
{
    public struct LoggedUser
    {
        public string AnzeigeName;
        public string Kuerzel;
        public Guid OID;
        public bool IsSuperAdmin;
    }
}
