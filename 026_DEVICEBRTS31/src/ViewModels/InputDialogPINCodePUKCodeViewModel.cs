/*
 * Supplies the prompt texts, length limits and PUK-field visibility for a PIN/PUK input dialog;
 * the constructor picks one of two modes, showing the PUK field and asking for a new PIN when a
 * PUK is needed, or collapsing it and asking for the unlock PIN otherwise.
 */
using System.Windows;

namespace DEVICE_BRTS31.ViewModels
{
    public class InputDialogPINCodePUKCodeViewModel : CommonHelpers.NormalNotify
    {
        /// <summary>
        /// These prompts are public static and not readonly, so changing one affects only instances
        /// constructed afterwards.
        /// </summary>
        public static string PINCodeUnlockText = "Enter PIN code to unlock the SIM card:";
        public static string NewPINCodeText = "Enter new PIN code:";
        public static string PUKCodeSetNewPINText = "Enter PUK code to set a new PIN code:";
        public InputDialog.IconTypes IconType { get; protected set; } = InputDialog.IconTypes.Exclamation_Blue;
        public int PINMaxLength { get; protected set; } = 4;
        public int PUKMaxLength { get; protected set; } = 8;

        public InputDialogPINCodePUKCodeViewModel(bool isPUKCodeNeed)
        {
            InitPINCodePUKCode(isPUKCodeNeed);
        }
        public string PINDescription { get; protected set; }
        public string PINCode { get; set; }
        public string PUKCode { get; set; }
        public Visibility PUKCodeVisibility { get; protected set; }
        /// <summary>
        /// Stays null in unlock mode, where the PUK field is collapsed.
        /// </summary>
        public string PUKDescription { get; protected set; }
        private void InitPINCodePUKCode(bool isPUKCodeNeed)
        {
            if (isPUKCodeNeed)
            {
                PUKCodeVisibility = Visibility.Visible;
                PUKDescription = PUKCodeSetNewPINText;
                PINDescription = NewPINCodeText;
            }
            else
            {
                PUKCodeVisibility = Visibility.Collapsed;
                PINDescription = PINCodeUnlockText;
            }
        }
    }
}
