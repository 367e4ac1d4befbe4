// Stands in for the host application's framework, which is not available.

namespace ValletraCentralFx.Framework
{
    /// <summary>
    /// What the host's done screen shows.
    /// </summary>
    public class CompleteData
    {
        public bool ShowDone { get; set; }
        public bool ShowDiscLabeler { get; set; }
        public bool ShowMakeAnother { get; set; }
        public bool ShowSave { get; set; }
        public string Text { get; set; }
    }
}
