using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;

using Shared.Bl.Common;

using Shared.DA.Common;
using Shared.DA.DataFactory;

namespace Shared.DA.Evviren.BELTELIOAssist
{
    /// <summary>
    /// Datenzugriff für Templates, Formulare, Controls und Formularwerte.
    /// </summary>
    public class DATemplate
    {
      #region  Selects and Updates for TemplateClientFolder

      /// <summary>
      /// Reads or writes the template client folders. On Select it also merges in all templates and
      /// the forms in client folders, so the caller gets one DataSet with the related tables. On
      /// Update it writes only this table's changes from ds and returns an empty DataSet.
      /// </summary>
      public static DataSet SelectTemplateClientFolder(SqlEnum statement, DataSet ds)
      {
        // Deklaration der Tabelle
        DATablesEnum tablename = DATablesEnum.beltelioAssist_templateClientFolder;

        // Erstellung des Kommandos
        string commandText = "Select * from " + tablename.ToString();

        // Deklaration am Verbindungs- und Transaktionsobjekt
        DataSet returnSet = null;
        // Each call opens its own SolletorTransaction, including the nested Select calls below. Whether
        // it commits on its own depends on InstantCommit; when that is false, the enclosing
        // transaction owns commit and rollback.
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          // Any failure inside, including one from a nested Select, is wrapped in a SolletorException
          // after a rollback, when this level owns the transaction.
          try
          {
            // Erstellung und Konfiguration des Command-Objekts
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
            // Erstellung des DataAdapter-Objekt
            IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );
            // Erstellung des Command-Generator-Objekts
            DADataFactory.CreateCommandBuilder( adapter );
            // Konfiguration des DataAdapter-Objekts
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            // A statement other than Select or Update matches no case, so the method returns null
            // after committing nothing.
            switch (statement)
            {
              case SqlEnum.Select:
                {
                  // Erstellung des DataSet-Objektes
                  returnSet = new DataSet();
                  // BefÃ¼llen der DataSet-Objektes
                  DADataFactory.Fill( adapter, returnSet, tablename.ToString() );
                  // The templates table has to be merged in before the relation below is built,
                  // because the relation looks up both tables by name. A missing table makes the
                  // Columns lookup throw.
                  returnSet.Merge( SelectTemplate( SqlEnum.Select, null ) );


                  // Zuweisung der Relationen
                  //  1. Templates
                  DataRelation Template = new DataRelation( DARelationEnum.TemplateClientFolderTemplate.ToString(),
                                                         returnSet.Tables[ DATablesEnum.beltelioAssist_templateClientFolder.ToString() ].Columns[ "TemplateClientFolderId" ],
                                                         returnSet.Tables[ DATablesEnum.beltelioAssist_template.ToString() ].Columns[ "FK_TemplateClientFolderId" ],
                                                         true );
                  // createConstraints is true, so adding the relation puts a unique constraint on
                  // TemplateClientFolderId and a foreign key on FK_TemplateClientFolderId. A
                  // template whose folder id has no matching folder row makes this Add throw, and
                  // the whole read is rolled back.
                  returnSet.Relations.Add( Template );


                  // FormsInClient, Dok. "Matching: Typen->Tabelle (ClientFolder)"
                  returnSet.Merge( SelectTemplateFormsInClientFolder( SqlEnum.Select, null ) );
                }
                break;

              case SqlEnum.Update:
                {
                  // Erstellung des DataSet-Objektes
                  returnSet = new DataSet();
                  // Update des DataSet-Objektes
                  DADataFactory.Update( adapter, ds, tablename.ToString() );
                }
                break;
            }

            // Commit happens only after every merge and relation has succeeded, so a partly built
            // DataSet is never returned.
            if( ts.InstantCommit )
              ts.Commit();
          }
          catch( Exception ex )
          {
            // Rollback is left to the outer transaction when InstantCommit is false. The exception
            // is still wrapped and rethrown either way.
            if( ts.InstantCommit )
              ts.Rollback();
            throw new SolletorException( "Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

       // Rückgabewert
       return returnSet;
      }




      /// <summary>
      /// Liest Templates aus.
      /// </summary>
      public static DataSet SelectTemplate(SqlEnum statement, DataSet ds)
      {
        // Deklaration der Tabelle
        DATablesEnum tablename = DATablesEnum.beltelioAssist_template;

        // Erstellung des Kommandos
        string commandText = "Select * from " + tablename.ToString();

        // Deklaration am Verbindungs- und Transaktionsobjekt
        DataSet returnSet = null;
        // Reads or writes the templates. On Select the forms-in-template and template folder
        // tables are merged in and linked to the templates by TemplateId.
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Erstellung und Konfiguration des Command-Objekts
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
			// Erstellung des DataAdapter-Objekt
			IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );
            // Erstellung des Command-Generator-Objekts
            if( statement == SqlEnum.Update )
              DADataFactory.CreateCommandBuilder( adapter );
            // Konfiguration des DataAdapter-Objekts
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            switch (statement )
            {
              case SqlEnum.Select:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // BefÃ¼llen der DataSet-Objektes
                DADataFactory.Fill( adapter, returnSet, tablename.ToString() );

                // FormsInTemplate (0..1)
                returnSet.Merge( SelectTemplateFormsInTemplate( SqlEnum.Select, null ) );
                  // createConstraints is false, so forms-in-template rows whose FK_TemplateId has
                  // no template are kept and the relation only serves navigation.
                  DataRelation formsInTemplate = new DataRelation( DARelationEnum.TemplateTemplateFormsInTemplate.ToString(),
                                                                returnSet.Tables[ DATablesEnum.beltelioAssist_template.ToString() ].Columns[ "TemplateId" ],
                                                                returnSet.Tables[ DATablesEnum.beltelioAssist_templateFormsInTemplate.ToString() ].Columns[ "FK_TemplateId" ],
                                                                false );
                  // The relation name comes from DARelationEnum. Callers that navigate by that
                  // name depend on it staying the same.
                  returnSet.Relations.Add( formsInTemplate );


                // FormsInFolders (0..n)
                returnSet.Merge( SelectTemplateFolders( SqlEnum.Select, null ) );
                  // createConstraints is true. Every template folder row must point at an existing
                  // TemplateId, or Relations.Add throws and the read fails.
                  DataRelation folders = new DataRelation( DARelationEnum.TemplateTemplateFolders.ToString(),
                                                        returnSet.Tables[ DATablesEnum.beltelioAssist_template.ToString() ].Columns[ "TemplateId" ],
                                                        returnSet.Tables[ DATablesEnum.beltelioAssist_templateFolders.ToString() ].Columns[ "FK_TemplateId" ],
                                                        true );
                  returnSet.Relations.Add( folders );
                break;
              }

              // The command builder is created only for Update, because only Update needs
              // generated insert, update and delete commands. Select works with the plain select
              // command.
              case SqlEnum.Update:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // Update des DataSet-Objektes
                DADataFactory.Update( adapter, ds, tablename.ToString() );
                break;
              }
            }

            if( ts.InstantCommit )
              ts.Commit();
          }
          catch( Exception ex )
          {
            if( ts.InstantCommit )
              ts.Rollback();
            throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // Rückgabewert
        return returnSet;
      }


      /// <summary>
      /// Reads or writes the template folders. On Select it adds a relation from the folder table
      /// to itself and merges in the forms in each folder.
      /// </summary>
      public static DataSet SelectTemplateFolders(SqlEnum statement, DataSet ds)
      {
        // Deklaration der Tabelle
        DATablesEnum tablename = DATablesEnum.beltelioAssist_templateFolders;

        // Erstellung des Kommandos
        string commandText = "Select * from " + tablename.ToString();

        // Deklaration am Verbindungs- und Transaktionsobjekt
        DataSet returnSet = null;
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Erstellung und Konfiguration des Command-Objekts
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
			// Erstellung des DataAdapter-Objekt
			IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );
            // Erstellung des Command-Generator-Objekts
            if( statement == SqlEnum.Update )
              DADataFactory.CreateCommandBuilder( adapter );
            // Konfiguration des DataAdapter-Objekts
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            switch( statement )
            {
              // The returned DataSet holds the folder table plus the forms-in-folder tables that
              // SelectTemplateFormsInFolder brings with it.
              case SqlEnum.Select:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // BefÃ¼llen der DataSet-Objektes
                DADataFactory.Fill( adapter, returnSet, tablename.ToString() );

                // Referenz auf TemplateFolders
                DataRelation folders = new DataRelation( DARelationEnum.TemplateFoldersTemplateFolders.ToString(),
                                                      returnSet.Tables[ DATablesEnum.beltelioAssist_templateFolders.ToString() ].Columns[ "TemplateFolderId" ],
                                                      returnSet.Tables[ DATablesEnum.beltelioAssist_templateFolders.ToString() ].Columns[ "MappingId" ],
                                                      false );
                // This relation links the folder table to itself. A row's MappingId points at
                // another row's TemplateFolderId. It has no constraints, so MappingId may be null
                // or point at a missing row.
                returnSet.Relations.Add( folders );


                // FormsInFolder (0..n)
                returnSet.Merge( SelectTemplateFormsInFolder( SqlEnum.Select, null ) );
                  // Added after the merge, because the forms-in-folder table only exists in
                  // returnSet once it has been merged.
                  DataRelation formsInFolder = new DataRelation( DARelationEnum.TemplateFoldersTemplateFormsInFolder.ToString(),
                                                              returnSet.Tables[ DATablesEnum.beltelioAssist_templateFolders.ToString() ].Columns[ "TemplateFolderId" ],
                                                              returnSet.Tables[ DATablesEnum.beltelioAssist_templateFormsInFolder.ToString() ].Columns[ "FK_TemplateFolderId" ],
                                                              false );
                  returnSet.Relations.Add( formsInFolder );
                break;
              }

              case SqlEnum.Update:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // Update des DataSet-Objektes
                DADataFactory.Update( adapter, ds, tablename.ToString() );
                break;
              }
            }

            if( ts.InstantCommit )
              ts.Commit();
          }
          catch( Exception ex )
          {
            if( ts.InstantCommit )
              ts.Rollback();
            throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // Rückgabewert
        return returnSet;
      }


      /// <summary>
      /// Reads or writes the forms-in-template links. On Select it merges in the template forms and
      /// their controls, and links each link row to its form.
      /// </summary>
      public static DataSet SelectTemplateFormsInTemplate(SqlEnum statement, DataSet ds)
      {
        // Deklaration der Tabelle
        DATablesEnum tablename = DATablesEnum.beltelioAssist_templateFormsInTemplate;

        // Erstellung des Kommandos
        string commandText = "Select * from " + tablename.ToString();

        // Deklaration am Verbindungs- und Transaktionsobjekt
        DataSet returnSet = null;
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Erstellung und Konfiguration des Command-Objekts
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
			// Erstellung des DataAdapter-Objekt
			IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );
            // Erstellung des Command-Generator-Objekts
            if( statement == SqlEnum.Update )
              DADataFactory.CreateCommandBuilder( adapter );
            // Konfiguration des DataAdapter-Objekts
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            switch (statement )
            {
              case SqlEnum.Select:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // BefÃ¼llen der DataSet-Objektes
                DADataFactory.Fill( adapter, returnSet, tablename.ToString() );

                // FormsInTemplate (0..1), Templateform
                returnSet.Merge( SelectTemplateForms ( SqlEnum.Select, null ) );
                // The parent here is the link table's FK_TemplateFormId and the child is the
                // form's TemplateFormId. That lets one navigate from a link row to its form. With
                // constraints this direction would demand unique FK values, so it is built with
                // false.
                DataRelation TemplateForm = new DataRelation( DARelationEnum.TemplateFormsInTemplateTemplateForms.ToString(),
                                                              returnSet.Tables[ DATablesEnum.beltelioAssist_templateFormsInTemplate.ToString() ].Columns[ "FK_TemplateFormId" ],
                                                              returnSet.Tables[ DATablesEnum.beltelioAssist_templateForms.ToString() ].Columns[ "TemplateFormId" ],
                                                              false );
                returnSet.Relations.Add( TemplateForm );


              break;
              }

              case SqlEnum.Update:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // Update des DataSet-Objektes
                DADataFactory.Update( adapter, ds, tablename.ToString() );
                break;
              }
            }

            if( ts.InstantCommit )
              ts.Commit();
          }
          catch(Exception ex)
          {
            if( ts.InstantCommit )
              ts.Rollback();
            throw new SolletorException( "Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

       // Rückgabewert
       return returnSet;
      }

      /// <summary>
      /// Reads or writes the forms-in-folder links. On Select it merges in the template forms and
      /// relates forms and links in both directions.
      /// </summary>
      public static DataSet SelectTemplateFormsInFolder(SqlEnum statement, DataSet ds)
      {
        // Deklaration der Tabelle
        DATablesEnum tablename = DATablesEnum.beltelioAssist_templateFormsInFolder;

        // Erstellung des Kommandos
        string commandText = "Select * from " + tablename.ToString();

        // Deklaration am Verbindungs- und Transaktionsobjekt
        DataSet returnSet = null;
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Erstellung und Konfiguration des Command-Objekts
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
			// Erstellung des DataAdapter-Objekt
			IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );
            // Erstellung des Command-Generator-Objekts
            if( statement == SqlEnum.Update )
              DADataFactory.CreateCommandBuilder( adapter );
            // Konfiguration des DataAdapter-Objekts
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            switch( statement )
            {
              case SqlEnum.Select:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // BefÃ¼llen der DataSet-Objektes
                DADataFactory.Fill( adapter, returnSet, tablename.ToString() );

                // FormsInFolder (0..n), Templateform
                returnSet.Merge( SelectTemplateForms( SqlEnum.Select, null ) );
                // FormsInFolder: Straight Forward
                DataRelation templateFormsInFolder  = new DataRelation( DARelationEnum.TemplateFormsTemplateFormsInFolder.ToString(),
                                                                        returnSet.Tables[ DATablesEnum.beltelioAssist_templateForms.ToString() ].Columns[ "TemplateFormId" ],
                                                                        returnSet.Tables[ DATablesEnum.beltelioAssist_templateFormsInFolder.ToString() ].Columns[ "FK_TemplateFormId" ],
                                                                        false );
                returnSet.Relations.Add( templateFormsInFolder );

                // FormsInFolder: Reverse
                DataRelation templateForms          = new DataRelation( DARelationEnum.TemplateFormsInFolderTemplateForms.ToString(),
                                                                        returnSet.Tables[ DATablesEnum.beltelioAssist_templateFormsInFolder.ToString() ].Columns[ "FK_TemplateFormId" ],
                                                                        returnSet.Tables[ DATablesEnum.beltelioAssist_templateForms.ToString() ].Columns[ "TemplateFormId" ],
                                                                        false );
                returnSet.Relations.Add( templateForms );

                break;
              }

              case SqlEnum.Update:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // Update des DataSet-Objektes
                DADataFactory.Update( adapter, ds, tablename.ToString() );
                break;
              }
            }

            if( ts.InstantCommit )
              ts.Commit();
          }
          catch( Exception ex )
          {
            if( ts.InstantCommit )
              ts.Rollback();
            throw new SolletorException( "Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

       // Rückgabewert
       return returnSet;
      }

      /// <summary>
      /// Reads or writes the template controls. On Select it returns only the controls table, with
      /// no relations.
      /// </summary>
      public static DataSet SelectTemplateControls(SqlEnum statement, DataSet ds)
      {
        // Deklaration der Tabelle
        DATablesEnum tablename = DATablesEnum.beltelioAssist_templateControls;

        // Erstellung des Kommandos
        string commandText = "Select * from " + tablename.ToString();

        // Deklaration am Verbindungs- und Transaktionsobjekt
        DataSet returnSet = null;
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Erstellung und Konfiguration des Command-Objekts
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
			// Erstellung des DataAdapter-Objekt
			IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );
            // Erstellung des Command-Generator-Objekts
            if( statement == SqlEnum.Update )
              DADataFactory.CreateCommandBuilder( adapter );
            // Konfiguration des DataAdapter-Objekts
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            switch (statement )
            {
              case SqlEnum.Select:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // BefÃ¼llen der DataSet-Objektes
                DADataFactory.Fill( adapter, returnSet, tablename.ToString() );

                break;
              }

              case SqlEnum.Update:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // Update des DataSet-Objektes
                DADataFactory.Update( adapter, ds, tablename.ToString() );
                break;
              }
            }

            if( ts.InstantCommit )
              ts.Commit();
          }
          catch( Exception ex )
          {
            if( ts.InstantCommit )
              ts.Rollback();
            throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // Rückgabewert
        return returnSet;
      }


      /// <summary>
      /// Reads or writes the template forms. On Select it merges in the controls and relates them
      /// by TemplateFormId. Several of the other Selects call this one, so each of those calls runs
      /// a separate query for forms and controls.
      /// </summary>
      public static DataSet SelectTemplateForms(SqlEnum statement, DataSet ds)
      {
        // Deklaration der Tabelle
        DATablesEnum tablename = DATablesEnum.beltelioAssist_templateForms;

        // Erstellung des Kommandos
        string commandText = "Select * from " + tablename.ToString();

        // Deklaration am Verbindungs- und Transaktionsobjekt
        DataSet returnSet = null;
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Erstellung und Konfiguration des Command-Objekts
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
			// Erstellung des DataAdapter-Objekt
			IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );
            // Erstellung des Command-Generator-Objekts
            if( statement == SqlEnum.Update )
              DADataFactory.CreateCommandBuilder( adapter );
            // Konfiguration des DataAdapter-Objekts
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            switch (statement )
            {
              case SqlEnum.Select:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // BefÃ¼llen der DataSet-Objektes
                DADataFactory.Fill( adapter, returnSet, tablename.ToString() );

                // Controls in Form
                returnSet.Merge( SelectTemplateControls( SqlEnum.Select, null ) );
                  // createConstraints is false, so controls whose form is missing are still
                  // loaded.
                  DataRelation controls = new DataRelation( DARelationEnum.TemplateFormsTemplateControls.ToString(),
                                                           returnSet.Tables[ DATablesEnum.beltelioAssist_templateForms.ToString() ].Columns[ "TemplateFormId" ],
                                                           returnSet.Tables[ DATablesEnum.beltelioAssist_templateControls.ToString() ].Columns[ "FK_TemplateFormId" ],
                                                           false );
                  returnSet.Relations.Add( controls );

                break;
              }

              case SqlEnum.Update:
              {
                // Erstellung des DataSet-Objektes
                returnSet = new DataSet();
                // Update des DataSet-Objektes
                DADataFactory.Update( adapter, ds, tablename.ToString() );
                break;
              }
            }

            if( ts.InstantCommit )
              ts.Commit();
          }
          catch( Exception ex )
          {
            if( ts.InstantCommit )
              ts.Rollback();
            throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // Rückgabewert
        return returnSet;
      }


      /// <summary>
      /// Liest die Formulare der Mandantenordner aus.
      /// </summary>
      public static DataSet SelectTemplateFormsInClientFolder(SqlEnum statement, DataSet ds)
      {
        // Deklaration der Tabelle
        DATablesEnum tablename = DATablesEnum.beltelioAssist_templateFormsInClientFolder;

        // Erstellung des Kommandos
        string commandText = "Select * from " + tablename.ToString();

        // Deklaration am Verbindungs- und Transaktionsobjekt
        DataSet returnSet = null;
        // It is called from SelectTemplateClientFolder, but there it is not tied to the folders by
        // any relation. It is only merged in.
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Erstellung und Konfiguration des Command-Objekts
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
			// Erstellung des DataAdapter-Objekt
			IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );
            // Erstellung des Command-Generator-Objekts
              DADataFactory.CreateCommandBuilder( adapter );
            // Konfiguration des DataAdapter-Objekts
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            switch (statement )
            {
              case SqlEnum.Select:
                {
                  // Erstellung des DataSet-Objektes
                  returnSet = new DataSet();
                  // BefÃ¼llen der DataSet-Objektes
                  DADataFactory.Fill( adapter, returnSet, tablename.ToString() );

                  // FormsInClient (0..1), Templateform
                  returnSet.Merge( SelectTemplateForms ( SqlEnum.Select, null ) );
                  // The parent is the link table's FK_TemplateFormId, so each link row can
                  // navigate to its form. It is built without constraints for the same reason as
                  // in the forms-in-template case.
                  DataRelation TemplateForm = new DataRelation( DARelationEnum.TemplateFormsInClientFolderTemplateForms.ToString(),
                    returnSet.Tables[ DATablesEnum.beltelioAssist_templateFormsInClientFolder.ToString() ].Columns[ "FK_TemplateFormId" ],
                    returnSet.Tables[ DATablesEnum.beltelioAssist_templateForms.ToString() ].Columns[ "TemplateFormId" ],
                    false );
                  returnSet.Relations.Add( TemplateForm );


                }
                break;

              case SqlEnum.Update:
                {
                  // Erstellung des DataSet-Objektes
                  returnSet = new DataSet();
                  // Update des DataSet-Objektes
                  DADataFactory.Update( adapter, ds, tablename.ToString() );
                }
                break;

            }

            if( ts.InstantCommit )
              ts.Commit();
          }
          catch( Exception ex )
          {
            if( ts.InstantCommit )
              ts.Rollback();
            
            throw new SolletorException("Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // Rückgabewert
        return returnSet;
      }

      #endregion

      #region  Selects and Updates for Clients

      /// <summary>
      /// Reads or writes the entered form values. These are spread over three tables: boolean,
      /// string and int values. The combobox values live in the int table.
      /// </summary>
      public static DataSet SelectFormValues(SqlEnum statement, DataSet ds, Guid templateFormsInFolderId )
      {
        // ----------------------
        // -- Return Value     --
        // ----------------------
        DataSet returnSet = new DataSet();

        // The three calls run one after another, each in its own SolletorTransaction. When each commits
        // on its own, an Update that fails on the string or combobox table leaves the boolean
        // changes already written.
        try
        {
          // ----------------------
          // -- Switch Satement  --
          // ----------------------
          switch( statement )
          {
            case SqlEnum.Select:
              // A Guid.Empty id passes through to each helper, which then drops the filter and
              // reads every row of its table.
              returnSet.Merge( SelectFormValuesBoolean( SqlEnum.Select, null, templateFormsInFolderId ) );
              returnSet.Merge( SelectFormValuesString( SqlEnum.Select, null, templateFormsInFolderId ) );
              returnSet.Merge( SelectFormValuesCombobox( SqlEnum.Select, null, templateFormsInFolderId ) );
              break;
            case SqlEnum.Update:
              // On Update, each helper writes only its own table from ds and returns an empty
              // DataSet, so the merged result has no rows.
              returnSet.Merge( SelectFormValuesBoolean( SqlEnum.Update, ds, templateFormsInFolderId ) );
              returnSet.Merge( SelectFormValuesString( SqlEnum.Update, ds, templateFormsInFolderId ) );
              returnSet.Merge( SelectFormValuesCombobox( SqlEnum.Update, ds, templateFormsInFolderId ) );
              break;
          }
        }
        catch( Exception ex )
        {
          // The original exception, SolletorException included, is turned into text and thrown again as
          // a plain Exception.
          throw new Exception( ex.ToString() );
        }

        // ----------------------
        // -- Return Value     --
        // ----------------------
        return returnSet;
      }

      /// <summary>
      /// Reads or writes the string form values, filtered by FK_ID when an id is given.
      /// </summary>
      private static DataSet SelectFormValuesString( SqlEnum statement, DataSet ds, Guid templateFormsInFolderId )
      {
        // ----------------------
        // -- Deklaration      --
        // ----------------------
          //Create the CommandText String
          string tablename = DATablesEnum.beltelioAssist_templateValuesString.ToString();
          // Guid.Empty means no filter: the where clause and the parameter are both left out, and
          // the whole table is read.
          string commandText = "Select * from " + tablename;
        // The clause and the parameter below are added under the same condition, so the command
        // never has a placeholder without a value.
        if( templateFormsInFolderId != Guid.Empty )
          commandText += " where FK_ID IN ( @p )";
        
        // ----------------------
        // -- Return Value     --
        // ----------------------
        DataSet returnSet = null;

        // ----------------------
        // -- Command Query    --
        // ----------------------
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Create the command object and set its properties

            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
            if( templateFormsInFolderId != Guid.Empty )
            {
              // The placeholder in the text is @p and the parameter is named p. How the two are
              // matched is up to the provider that DADataFactory creates.
              IDbDataParameter prameter = DADataFactory.CreateParameter();
              prameter.ParameterName = "p" ;
              prameter.Value = templateFormsInFolderId;
              // DbType.Guid is set explicitly, so that FK_ID is compared as a GUID and not as
              // text.
              prameter.DbType = DbType.Guid;
              comm.Parameters.Add( prameter );
            }

			// Create the data adapter object
			IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );

            // Create a command builder that generates the adapter's commands 
            // based on the SelectCommand
            if( statement == SqlEnum.Update )
              DADataFactory.CreateCommandBuilder( adapter );
            // Sets the transaction object to be associated with 
            // the transaction-based commands in the data adapter.
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            // -----------------------------------------------------------------
            // -----              Switch statement                         -----
            // -----------------------------------------------------------------
            switch( statement )
            {
              case SqlEnum.Select:

                // Create the DataSet object and fill it with data from the 
                // "Tables" table 
                returnSet = new DataSet();
                // Fills the table under its own name. SelectFormValues relies on that when it
                // merges the three results.
                DADataFactory.Fill( adapter, returnSet, tablename.ToString() );

                break;

              case SqlEnum.Update:

                //Create the DataSet object and update it with data from the 
                //"Tables" table
                returnSet = new DataSet();
                // On Update, the select command with its filter is the template for the generated
                // commands. ds must therefore contain a table under this name.
                DADataFactory.Update( adapter, ds, tablename.ToString() );

                break;
            }


            // -----------------------------------------------------------------
            // -----              Commit Transaction if needed             -----
            // -----------------------------------------------------------------
            if( ts.InstantCommit )
              ts.Commit(); 

          }
          catch( Exception ex )
          {
            // Rollback
            if( ts.InstantCommit )
              ts.Rollback();

            
            throw new SolletorException( "Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // ----------------------
        // -- Return Value     --
        // ----------------------
        return returnSet;
      }

      /// <summary>
      /// Reads or writes the combobox form values. They are stored in the int values table, under
      /// the same filter rules as the string values.
      /// </summary>
      private static DataSet SelectFormValuesCombobox( SqlEnum statement, DataSet ds, Guid templateFormsInFolderId )
      {
        // ----------------------
        // -- Deklaration      --
        // ----------------------
        //Create the CommandText String
        string tablename = DATablesEnum.beltelioAssist_templateValuesInt.ToString();
        // Guid.Empty means no filter, so all rows of the int values table are read.
        string commandText = "Select * from " + tablename;
        if( templateFormsInFolderId != Guid.Empty )
          commandText += " where FK_ID IN ( @p )";

        // ----------------------
        // -- Return Value     --
        // ----------------------
        DataSet returnSet = null;

        // ----------------------
        // -- Command Query    --
        // ----------------------
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Create the command object and set its properties
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
            if( templateFormsInFolderId != Guid.Empty )
            {
              // The same parameter setup as for the string values: named p, GUID typed, and added
              // only when the where clause was added.
              IDbDataParameter prameter = DADataFactory.CreateParameter();
              prameter.ParameterName = "p" ;
              prameter.Value = templateFormsInFolderId;
              prameter.DbType = DbType.Guid;
              comm.Parameters.Add( prameter );
            }
            
            // Create the data adapter object
            IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );
            // Create a command builder that generates the adapter's commands 
            // based on the SelectCommand
            if( statement == SqlEnum.Update )
              DADataFactory.CreateCommandBuilder( adapter );
            // Sets the transaction object to be associated with 
            // the transaction-based commands in the data adapter.
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            // -----------------------------------------------------------------
            // -----              Switch statement                         -----
            // -----------------------------------------------------------------
            switch( statement )
            {
              case SqlEnum.Select:

                // Create the DataSet object and fill it with data from the 
                // "Tables" table 
                returnSet = new DataSet();
                DADataFactory.Fill( adapter, returnSet, tablename.ToString() );

                break;

              case SqlEnum.Update:

                //Create the DataSet object and update it with data from the 
                //"Tables" table
                returnSet = new DataSet();
                DADataFactory.Update( adapter, ds, tablename.ToString() );

                break;
            }


            // -----------------------------------------------------------------
            // -----              Commit Transaction if needed             -----
            // -----------------------------------------------------------------
            if( ts.InstantCommit )
              ts.Commit(); 

          }
          catch( Exception ex )
          {
            // Rollback
            if( ts.InstantCommit )
              ts.Rollback();

            
            throw new SolletorException( "Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // ----------------------
        // -- Return Value     --
        // ----------------------
        return returnSet;
      }

      /// <summary>
      /// Reads or writes the boolean form values, with the same filter and Update rules as the
      /// other two value tables.
      /// </summary>
      private static DataSet SelectFormValuesBoolean( SqlEnum statement, DataSet ds, Guid templateFormsInFolderId )
      {
        // ----------------------
        // -- Deklaration      --
        // ----------------------
        // Create the CommandText String
        string tablename = DATablesEnum.beltelioAssist_templateValuesBoolean.ToString();
        // Guid.Empty means no filter, so all rows of the boolean values table are read.
        string commandText = "Select * from " + tablename;
        if( templateFormsInFolderId != Guid.Empty )
          commandText += " where FK_ID IN ( @p )";

        // ----------------------
        // -- Return Value     --
        // ----------------------
        DataSet returnSet = null;

        // ----------------------
        // -- Command Query    --
        // ----------------------
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Create the command object and set its properties
            
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
            if( templateFormsInFolderId != Guid.Empty )
            {
              IDbDataParameter prameter = DADataFactory.CreateParameter();
              prameter.ParameterName = "p" ;
              prameter.Value = templateFormsInFolderId;
              prameter.DbType = DbType.Guid;
              comm.Parameters.Add( prameter );
            }

            // Create the data adapter object
            IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );
            // Create a command builder that generates the adapter's commands 
            // based on the SelectCommand
            if( statement == SqlEnum.Update )
              DADataFactory.CreateCommandBuilder( adapter );
            // Sets the transaction object to be associated with 
            // the transaction-based commands in the data adapter.
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            // -----------------------------------------------------------------
            // -----              Switch statement                         -----
            // -----------------------------------------------------------------
            switch( statement )
            {
              case SqlEnum.Select:

                // Create the DataSet object and fill it with data from the 
                // "Tables" table 
                returnSet = new DataSet();
                DADataFactory.Fill( adapter, returnSet, tablename.ToString() );

                break;

              case SqlEnum.Update:

                //Create the DataSet object and update it with data from the 
                //"Tables" table
                returnSet = new DataSet();
                DADataFactory.Update( adapter, ds, tablename.ToString() );

                break;
            }


            // -----------------------------------------------------------------
            // -----              Commit Transaction if needed             -----
            // -----------------------------------------------------------------
            if( ts.InstantCommit )
              ts.Commit(); 

          }
          catch( Exception ex )
          {
            // Rollback
            if( ts.InstantCommit )
              ts.Rollback();
            
            throw new SolletorException( "Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // ----------------------
        // -- Return Value     --
        // ----------------------
        return returnSet;
      }

      #endregion

      #region  Selects and Updates for Client Comboboxes


      /// <summary>
      /// Returns only the structure of the three value tables, with no rows. Callers can use it to
      /// build new value rows before an Update.
      /// </summary>
      public static DataSet SelectFormValuesSchema()
      {
        // ----------------------
        // -- Return Value     --
        // ----------------------
        DataSet returnSet = new DataSet();

        try
        {
          // The order is the same as in SelectFormValues. Each schema read runs in its own
          // transaction.
          returnSet.Merge( SelectFormValuesBooleanSchema() );
          returnSet.Merge( SelectFormValuesStringSchema() );
          returnSet.Merge( SelectFormValuesComboboxSchema() );
        }
        catch( Exception ex )
        {
          throw new Exception( ex.ToString() );
        }

        // ----------------------
        // -- Return Value     --
        // ----------------------
        return returnSet;
      }

      /// <summary>
      /// Schema of the string values table only: columns, types and keys, but no data.
      /// </summary>
      private static DataSet SelectFormValuesStringSchema()
      {
        // ----------------------
        // -- Deklaration      --
        // ----------------------
        //Create the CommandText String
        DATablesEnum tablename = DATablesEnum.beltelioAssist_templateValuesString;
        string commandText = "Select * from " + tablename.ToString();

        // ----------------------
        // -- Return Value     --
        // ----------------------
        DataSet returnSet = null;

        // ----------------------
        // -- Command Query    --
        // ----------------------
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Create the command object and set its properties
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
            // Create the data adapter object
            IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );

            // Sets the transaction object to be associated with 
            // the transaction-based commands in the data adapter.
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            // Create the DataSet object and fill it with the schema of the 
            // table 
            returnSet = new DataSet();
            // FillSchema reads only the column metadata, so the table in returnSet stays empty.
            DADataFactory.FillSchema( adapter, returnSet, tablename.ToString() );


            // -----------------------------------------------------------------
            // -----              Commit Transaction if needed             -----
            // -----------------------------------------------------------------
            if( ts.InstantCommit )
              ts.Commit(); 

          }
          catch( Exception ex )
          {
            // Rollback
            if( ts.InstantCommit )
              ts.Rollback();
            
            throw new SolletorException( "Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // ----------------------
        // -- Return Value     --
        // ----------------------
        return returnSet;
      }

      /// <summary>
      /// Schema of the int values table, which also holds the combobox values.
      /// </summary>
      private static DataSet SelectFormValuesComboboxSchema()
      {
        // ----------------------
        // -- Deklaration      --
        // ----------------------
        // Create the CommandText String
        DATablesEnum tablename = DATablesEnum.beltelioAssist_templateValuesInt;
        string commandText = "Select * from " + tablename.ToString();

        // ----------------------
        // -- Return Value     --
        // ----------------------
        DataSet returnSet = null;

        // ----------------------
        // -- Command Query    --
        // ----------------------
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Create the command object and set its properties
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );

            // Create the data adapter object
            IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );

            // Sets the transaction object to be associated with 
            // the transaction-based commands in the data adapter.
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            // Create the DataSet object and fill it with the schema of the 
            // table 
            returnSet = new DataSet();
            DADataFactory.FillSchema( adapter, returnSet, tablename.ToString() );

            // -----------------------------------------------------------------
            // -----              Commit Transaction if needed             -----
            // -----------------------------------------------------------------
            if( ts.InstantCommit )
              ts.Commit(); 

          }
          catch( Exception ex )
          {
            // Rollback
            if( ts.InstantCommit )
              ts.Rollback();

            throw new SolletorException( "Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // ----------------------
        // -- Return Value     --
        // ----------------------
        return returnSet;
      }

      /// <summary>
      /// Schema of the boolean values table.
      /// </summary>
      private static DataSet SelectFormValuesBooleanSchema()
      {
        // ----------------------
        // -- Deklaration      --
        // ----------------------
        // Create the CommandText String
        DATablesEnum tablename = DATablesEnum.beltelioAssist_templateValuesBoolean;
        string commandText = "Select * from " + tablename.ToString();

        // ----------------------
        // -- Return Value     --
        // ----------------------
        DataSet returnSet = null;

        // ----------------------
        // -- Command Query    --
        // ----------------------
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Create the command object and set its properties
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );

            // Create the data adapter object
            IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );

            // Sets the transaction object to be associated with 
            // the transaction-based commands in the data adapter.
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            // Create the DataSet object and fill it with the schema of the 
            // table 
            returnSet = new DataSet();
            DADataFactory.FillSchema( adapter, returnSet, tablename.ToString() );


            // -----------------------------------------------------------------
            // -----              Commit Transaction if needed             -----
            // -----------------------------------------------------------------
            if( ts.InstantCommit )
              ts.Commit(); 

          }
          catch( Exception ex )
          {
            // Rollback
            if( ts.InstantCommit )
              ts.Rollback();
            
            throw new SolletorException( "Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // ----------------------
        // -- Return Value     --
        // ----------------------
        return returnSet;
      }

      /// <summary>
      /// Creates the controls table through a direct ODBC connection to the default server, outside
      /// SolletorTransaction, so the default ServerInfo must be an ODBC one.
      /// ControlId is the primary key. The three GUID columns and ControlType are required. The
      /// texts are limited to 40 characters.
      /// </summary>
      public static void CreateControlsTable()
      {
        OdbcConnection          conn    = (OdbcConnection)DADataFactory.CreateConnection();
                                conn.Open();

        // The table name must match the one SelectControlSchema reads.
        OdbcCommand             comm    = new OdbcCommand("CREATE TABLE beltelioAssist_controls(ControlId GUID NOT NULL,MappingId GUID NOT NULL,FK_FormId GUID NOT NULL,ControlText NVARCHAR(40),ControlType NVARCHAR(40) NOT NULL,FK_HelpId SMALLINT,Pos SMALLINT,ControlTextSecond NVARCHAR(40),CONSTRAINT \"$SQL$PRIMARYKEY$INDEX#\" PRIMARY KEY(ControlId));", conn );

        // An OdbcException, for example when the table already exists, is written to the console
        // and not thrown, so the caller gets no sign that it failed.
        try
        {
            comm.ExecuteNonQuery();
        }
        catch (OdbcException ex)
        {
            Console.WriteLine( ex );
        }

        //Close and discard the connection
        conn.Close();
    }

      #endregion

      #region  Selects and Updates for Controls

      /// <summary>
      /// Reads the structure of the controls table with no rows. The name is a literal here, not
      /// taken from DATablesEnum.
      /// </summary>
      public static DataSet SelectControlSchema()
      {
        // ----------------------
        // -- Deklaration      --
        // ----------------------
        // Create the CommandText String
        string tablename = "beltelioAssist_controls";
        string commandText = "Select * from " + tablename;

        // ----------------------
        // -- Return Value     --
        // ----------------------
        DataSet returnSet = null;

        // ----------------------
        // -- Command Query    --
        // ----------------------
        using( SolletorTransaction ts = new SolletorTransaction( true ) )
        {
          try
          {
            // Create the command object and set its properties
            IDbCommand comm = DADataFactory.CreateCommand( commandText, ts.Connection, ts.Transaction );
            // Create the data adapter object
            IDbDataAdapter adapter = DADataFactory.CreateAdapter( comm );

            // Create a command builder that generates the adapter's commands 
            // based on the SelectCommand
              DADataFactory.CreateCommandBuilder( adapter );
            // Sets the transaction object to be associated with 
            // the transaction-based commands in the data adapter.
            DADataFactory.SetTransactionCommands( adapter, ts.Transaction );

            returnSet = new DataSet();
            // If the table does not exist yet, this throws and is wrapped in a SolletorException.
            // CreateControlsTable creates it.
            DADataFactory.FillSchema( adapter, returnSet, tablename.ToString() );

            // -----------------------------------------------------------------
            // -----              Commit Transaction if needed             -----
            // -----------------------------------------------------------------
            if( ts.InstantCommit )
              ts.Commit(); 

          }
          catch( Exception ex )
          {
            // Rollback
            if( ts.InstantCommit )
              ts.Rollback();
            
            throw new SolletorException( "Fehler beim Datenbankzugriff, Rollback durchgeführt", ex );
          }
        }

        // ----------------------
        // -- Return Value     --
        // ----------------------
        return returnSet;
      }
      #endregion

    }
}
