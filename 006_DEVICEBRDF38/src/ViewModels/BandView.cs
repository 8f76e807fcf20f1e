using CommonHelpers;

namespace DEVICE_BRDF38.ViewModels
{
    /// <summary>
    /// Groups the blocks of one band (its L and H SAW modules) with the display value index, for
    /// the band's screen.
    /// </summary>
    public class BandView : NormalNotify
    {
        private CommandField _displayValueIndex;
        private LSawModuleData _lSaw;
        private HSawModuleData _hSaw;

        public BandView(CommandField displayValueIndex, LSawModuleData lSaw, HSawModuleData hSaw)
        {
            _displayValueIndex = displayValueIndex;
            _lSaw = lSaw;
            _hSaw = hSaw;
        }

        public CommandField DisplayValueIndex
        {
            get { return _displayValueIndex; }
        }

        public LSawModuleData LSaw
        {
            get { return _lSaw; }
        }

        public HSawModuleData HSaw
        {
            get { return _hSaw; }
        }
    }
}
