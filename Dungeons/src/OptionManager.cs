/*
 * Holds three boolean game settings that all start false.
 */
namespace Dungeons
{
    public class OptionManager
    {
        public bool IsSolvaVia { get; set; }
        public bool IsMuteAll { get; set; }
        public bool IsHardcore { get; set; }

        // Sets the settings to its default values.
        public OptionManager()
        {
            // Setting each flag to false spells out the bool default, so every new instance starts
            // with all options off.
            this.IsSolvaVia = false;
            this.IsMuteAll = false;
            this.IsHardcore = false;
        }
    }
}
