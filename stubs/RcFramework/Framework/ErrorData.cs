// Stands in for the host application's framework, which is not available.

namespace ValletraCentralFx.Framework
{
    /// <summary>
    /// What the host's error screen shows.
    /// </summary>
    public class ErrorData
    {
        public string Text { get; set; }
        public ErrorButtons ErrorButtons { get; set; }
        public bool ShowAdvanced { get; set; }
        public string AdvancedText { get; set; }
        public bool ShowExplain { get; set; }

        /// <summary>
        /// Puts every value back to what a new ErrorData has.
        /// </summary>
        public void Reset()
        {
            Text = null;
            ErrorButtons = ErrorButtons.None;
            ShowAdvanced = false;
            AdvancedText = null;
            ShowExplain = false;
        }
    }
}
