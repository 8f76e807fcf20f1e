using CommonHelpers;

namespace DEVICE_BRDF38.ViewModels
{
    /// <summary>
    /// Groups the blocks of one band (its L and H SAW modules) with the shared general and center
    /// properties and the display value index, for the band's screen.
    /// </summary>
    public class BandView : NormalNotify
    {
        private CommandField _displayValueIndex;
        private LSawModuleData _lSaw;
        private HSawModuleData _hSaw;
        private GeneralProperties _genProps;
        private CenterProperties _centerProp;

        public BandView(CommandField displayValueIndex, LSawModuleData lSaw, HSawModuleData hSaw, GeneralProperties genProps, CenterProperties centerProp)
        {
            _displayValueIndex = displayValueIndex;
            _lSaw = lSaw;
            _hSaw = hSaw;
            _genProps = genProps;
            _centerProp = centerProp;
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

        public GeneralProperties GenProps
        {
            get { return _genProps; }
        }

        public CenterProperties CenterProp
        {
            get { return _centerProp; }
        }
    }
}
