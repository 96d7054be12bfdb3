/*
 * Sends an internal message by loading the Nachrichten table through DANachrichten, appending one
 * row built from the given message, and writing the DataSet back with an Update call.
 */
using System;
using System.Data;
using Shared.DA.Common;
using Shared.DA.Evviren.DARacsys;

namespace Shared.BL.SOLLETOR
{
    public class BLSystemMessage
    {
        public struct SOLLETORMessage
        {
            public string Sender;
            public string Reciever;
            public string Message;
            public int InfoArt;
        }

        /// <summary>
        /// Initialised by the constructor but not read by SendInternalMessage, which uses its
        /// parameter instead.
        /// </summary>
        public SOLLETORMessage Msg;

        public BLSystemMessage()
        {
            Msg.Sender = string.Empty;
            Msg.Reciever = string.Empty;
            Msg.Message = string.Empty;
            Msg.InfoArt = 0;
        }

        public void SendInternalMessage(SOLLETORMessage IntMessage)
        {
            // Datensatz holen
            try
            {
                // Loading the existing set gives a table with the right schema for NewRow.
                DataSet dsNachrichten = DANachrichten.SelectNachrichten(SqlEnum.Select, null, null);

                // Neuen Eintrag erzeugen und hinzufügen
                DataRow dr = dsNachrichten.Tables[TableNames.Nachrichten.ToString()].NewRow();
                dr.BeginEdit();
                dr["Absender"] = IntMessage.Sender;
                // The receiver goes into the Benutzer column and the sender into Absender.
                dr["Benutzer"] = IntMessage.Reciever;
                dr["Nachricht"] = IntMessage.Message;
                dr["AutoRel"] = Guid.NewGuid();
                dr["Datum"] = DateTime.Now;
                dr["CurrentUser"] = "";
                dr["InfoArt"] = IntMessage.InfoArt;
                dr.EndEdit();
                dsNachrichten.Tables[TableNames.Nachrichten.ToString()].Rows.Add(dr);

                // Update
                DANachrichten.SelectNachrichten(SqlEnum.Update, dsNachrichten, null);
            }
            catch (Exception ex)
            {
                // Errors are only written to the console; the caller gets no signal of failure.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
