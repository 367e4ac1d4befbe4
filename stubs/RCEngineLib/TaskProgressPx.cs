// Stand-in for the burning engine: simulates drives and discs from an XML file.

namespace RCEngineLib
{
    public class TaskProgressPx
    {
        internal TaskProgressPx(int percent, int timeLeft)
        {
            Percent = percent;
            TimeLeft = timeLeft;
        }

        public int Percent { get; }
        /// <summary>Seconds left.</summary>
        public int TimeLeft { get; }
    }
}
