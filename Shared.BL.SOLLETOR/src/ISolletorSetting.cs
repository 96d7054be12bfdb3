namespace Shared.BL.SOLLETOR
{
    // Grundinterface für alle BL.Module
    public interface ISolletorSetting
    {
        void Reset();

        void Save();

        /// <summary>
        /// Must always be set by hand when the class changes, otherwise a save may see nothing
        /// modified.
        /// </summary>
        bool IsModified { get; set; } // Muss immer manuell auf true gesetzt werden wenn Klasse geändert wurde
    }
}
