namespace Shared.DA.Evviren.DARAG32
{
    /// <summary>
    /// Tables of the SOLLETOR32 database; explicit values pin each table's number regardless of member
    /// order.
    /// </summary>
    public enum DASolletor32Tables
    {
        SOLLETORKunden = 0,
        Haendler = 1,
        Interessenten = 2,
        Adressen = 3,
        XKunden = 4,
        DEMALKunden = 5,
        // checked by the sync service at start (TSyncHelper)
        K = 6,
        Kx = 7,
        I = 8,
        Ix = 9,
        H = 10,
        Hx = 11
    }
}
