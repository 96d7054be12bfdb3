using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.Evviren.DARacsys;

namespace Shared.BL.SOLLETOR
{
    /// <summary>
    /// Optionen des Produkts GlobalVar.AppInfo.ProduktName aus der RacSys-Tabelle Optionen
    /// (eine Zeile je Ident; die Zahl beim Schreiben ist die Kategorie).
    /// </summary>
    public class TSolletorAppOptions
    {
        private string Produkt
        {
            get { return GlobalVar.AppInfo.ProduktName; }
        }

        /// <summary>
        /// Liefert den Wert der Option, oder DefaultValue, wenn sie fehlt oder die Datenbank nicht erreichbar ist.
        /// </summary>
        public string GetOption(string Ident, string DefaultValue = null)
        {
            try
            {
                DataRow dr = FindOption(DAOptionen.SelectOptionsByIdent(SqlEnum.Get, null, Produkt, Ident), Ident);
                if (dr != null && dr[DAOptionen.TableHeaders.Value] != DBNull.Value)
                    return dr[DAOptionen.TableHeaders.Value].ToString();
            }
            catch { }
            return DefaultValue;
        }

        /// <summary>
        /// Schreibt die Option (legt sie bei Bedarf an); true bei Erfolg.
        /// </summary>
        public bool SetOption(int Kategorie, string Value, string Ident)
        {
            try
            {
                DataSet ds = DAOptionen.SelectOptionsByIdent(SqlEnum.Get, null, Produkt, Ident);
                DataRow dr = FindOption(ds, Ident);
                if (dr == null)
                {
                    dr = ds.Tables[0].NewRow();
                    dr[DAOptionen.TableHeaders.AutoRel] = Guid.NewGuid();
                    dr[DAOptionen.TableHeaders.ProductName] = Produkt;
                    dr[DAOptionen.TableHeaders.Ident] = Ident;
                    ds.Tables[0].Rows.Add(dr);
                }
                dr[DAOptionen.TableHeaders.Kategorie] = Kategorie;
                dr[DAOptionen.TableHeaders.Value] = Value == null ? (object)DBNull.Value : Value;
                DAOptionen.SelectOptionsByIdent(SqlEnum.Update, ds, Produkt, Ident);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Löscht die Option; true, wenn sie danach nicht mehr besteht.
        /// </summary>
        public bool DeleteOption(string Ident)
        {
            try
            {
                DataSet ds = DAOptionen.SelectOptionsByIdent(SqlEnum.Get, null, Produkt, Ident);
                DataRow dr = FindOption(ds, Ident);
                if (dr != null)
                {
                    dr.Delete();
                    DAOptionen.SelectOptionsByIdent(SqlEnum.Update, ds, Produkt, Ident);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Zeile mit dem Ident (ohne Beachtung der Groß-/Kleinschreibung, wie die Abfrage).
        /// </summary>
        private static DataRow FindOption(DataSet ds, string Ident)
        {
            foreach (DataRow dr in ds.Tables[0].Rows)
                if (string.Equals(dr[DAOptionen.TableHeaders.Ident].ToString(), Ident, StringComparison.OrdinalIgnoreCase))
                    return dr;
            return null;
        }
    }
}
