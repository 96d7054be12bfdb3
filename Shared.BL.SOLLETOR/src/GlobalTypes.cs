namespace Shared.BL.SOLLETOR.GlobalTypes
{
    /// <summary>
    /// Darstellungsstil der Eingabe-Controls.
    /// </summary>
    public enum ControlStyle
    {
        Smooth,
        Flat,
        NormalBorder,
        Ansi,
        Admin,
        Background2,
        Light,
        dataControlInput
    }

    /// <summary>
    /// Art des Aktionsbuttons eines Eingabefeldes; die Namen sind zugleich die Bildschlüssel.
    /// </summary>
    public enum ActionTypes
    {
        None,
        SearchDialog,
        KeyCache,
        Mail,
        Phone,
        WebPage
    }

    /// <summary>
    /// Rahmen des Labels eines Eingabefeldes, bei Pflichtfeldern mit Markierung.
    /// </summary>
    public enum LabelTypes
    {
        None,
        Solid,
        Dashed,
        Required,
        SolidRequired,
        DashedRequired
    }
}
