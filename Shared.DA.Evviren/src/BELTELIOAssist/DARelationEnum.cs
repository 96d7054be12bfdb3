namespace Shared.DA.Evviren.BELTELIOAssist
{
    /// <summary>
    /// Relations between BELTELIOAssist tables, each named as parent followed by child. Values are
    /// implicit and follow declaration order.
    /// </summary>
    public enum DARelationEnum
    {
        TemplateClientFolderTemplate,
        TemplateTemplateFolders,
        TemplateFoldersTemplateFormsInFolder,
        TemplateFormsTemplateFormsInFolder,
        TemplateFormsTemplateControls,
        /// <summary>
        /// Links the folder table to itself, so a folder can contain other folders.
        /// </summary>
        TemplateFoldersTemplateFolders,
        TemplateFormsInFolderTemplateForms,
        TemplateTemplateFormsInTemplate,
        TemplateFormsInTemplateTemplateForms,
        TemplateFormsInClientFolderTemplateForms,
        EditClientFolderEditProcedures,
        EditClientFolderEditFormsInClientFolder,
        EditFormsInClientFolderInfrastructure,
        /// <summary>
        /// Also a relation of a table to itself, within the edit folders.
        /// </summary>
        EditFoldersInternal,
        EditProceduresEditFolders,
        EditProceduresEditFormsInProcedure,
        EditFoldersEditFormsInFolder,
        EditProceduresEditSecurityLevel,
        UsersToPreferences
    }
}
