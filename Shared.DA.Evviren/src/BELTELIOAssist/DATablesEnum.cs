/*
 * Gives each BELTELIOAssist table an enum member, so code can name a table through a member rather
 * than a string. Edit tables, the Historie table and template tables are all in this one enum.
 */
namespace Shared.DA.Evviren.BELTELIOAssist
{
    /// <summary>
    /// Member names keep the beltelioAssist_ prefix and lower-case casing of the table names; Historie
    /// has no prefix. Values are implicit, so reordering renumbers the members.
    /// </summary>
    public enum DATablesEnum
    {
        /// <summary>
        /// Edit tables come first and template tables next, but settings, files, client-folder,
        /// user and mapping tables follow ungrouped, so a member's position does not tell its
        /// category.
        /// </summary>
        beltelioAssist_editProcedures,
        beltelioAssist_editFolders,
        beltelioAssist_editFormsInFolder,
        beltelioAssist_editFormsInProcedure,
        beltelioAssist_editAttachment,
        beltelioAssist_editValuesInt,
        beltelioAssist_editValuesDgvMitarbeiterSchulung,
        beltelioAssist_editValuesBoolean,
        beltelioAssist_editValuesString,
        Historie,
        beltelioAssist_templateControls,
        beltelioAssist_templateForms,
        beltelioAssist_template,
        beltelioAssist_templateFormsInFolder,
        beltelioAssist_templateFormsInTemplate,
        beltelioAssist_templateClientFolder,
        beltelioAssist_templateFolders,
        beltelioAssist_templateValuesInt,
        beltelioAssist_templateValuesBoolean,
        beltelioAssist_templateValuesString,
        beltelioAssist_settings,
        beltelioAssist_files,
        beltelioAssist_editFormsInClientFolder,
        beltelioAssist_infrastructureInEditFormsInClientFolder,
        beltelioAssist_templateFormsInClientFolder,
        beltelioAssist_editClientFolder,
        beltelioAssist_editSecurityLevel,
        beltelioAssist_editValuesInfrastructure,
        beltelioAssist_Users,
        beltelioAssist_convertMapping
    }
}
