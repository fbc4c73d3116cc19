/*
 * Holds four mutable option values with defaults: two size thresholds of 40 and two switches.
 */
namespace ZenneLin.NewBanditSystem.NewBanditGlobals
{
    internal class Settings
    {
        public int MinPartySize { get; set; } = 40;
        public bool CanTrain { get; set; } = true;
        public bool Trackers { get; set; } = false;
        public int TrackedSizeMinimum { get; set; } = 40;
    }
}
