/*
 * Lists the tables of the FixData database, numbered implicitly from zero in declaration order.
 */
namespace Shared.DA.Evviren.DAFixdata
{
    public enum DAFixdataTables
    {
        BasisZinssatz,
        BLZ,
        EdaErrorCodes,
        Finanzaemter,
        Gerichte,
        Geschaeftsstellen,
        Orte,
        SRFZinssaetze,
        Strassen
    }
}
