/*
 * Builds a SELECT for one or two columns of a table, filtered by a Guid in a key column, and
 * returns the matching rows as a DataTable. DADataFactory supplies the connection, command,
 * parameter and adapter, so the database provider is chosen there.
 */
using System;
using System.Data;

namespace Shared.DA.DataFactory
{
    public static class DAProofToDeleteFactory
    {
        public static DataTable ProofToDeleteFactory(string tableName, string foreignKeyColumnName, Guid valueToProof, string columnName1ToReturn, string columnName2ToReturn)
        {
            string sql;
            // Only an exact empty string leads to the one-column form.
            if(columnName2ToReturn == string.Empty)
            {
                sql = "Select " + columnName1ToReturn + " from " + tableName + " WHERE " + foreignKeyColumnName + " = @Value ";
            }
            else
            {
                sql = "Select " + columnName1ToReturn + " , " + columnName2ToReturn + " from " + tableName + " WHERE " + foreignKeyColumnName + " = @Value ";
            }
            using(IDbConnection conn = DADataFactory.CreateConnection())
            {
                if(conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                IDbCommand selCmd = DADataFactory.CreateCommand(sql, conn);
                IDbDataParameter fremdSchlüPrm = DADataFactory.CreateParameter();
                // The compared value is bound as a typed Guid parameter, while the table and
                // column names are joined straight into the SQL text.
                fremdSchlüPrm.ParameterName = "@Value";
                fremdSchlüPrm.DbType = DbType.Guid;
                fremdSchlüPrm.Value = valueToProof;
                selCmd.Parameters.Add(fremdSchlüPrm);
                IDbDataAdapter daFirstToDelete = DADataFactory.CreateAdapter(selCmd);
                DataSet dsFirstToDelete = new DataSet();
                daFirstToDelete.Fill(dsFirstToDelete);
                DADataFactory.Fill(daFirstToDelete, dsFirstToDelete, "FirstToDelete");
                conn.Close();
                // The result is the first table the adapter filled into the new DataSet.
                return dsFirstToDelete.Tables[0];
            }
        }
    }
}
