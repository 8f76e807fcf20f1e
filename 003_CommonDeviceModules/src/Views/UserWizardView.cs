/*
 * View model for a wizard that creates a user from a chosen template user. It exposes privilege
 * level names, template users and bindable text fields, and each setter raises a property-change
 * notification. ApplyNewUser does the work: it checks the wizard arguments with SetupWizzardHelper
 * and shows a message box if they are invalid. Otherwise it builds a NewUserConfig from the
 * arguments, not from this class's properties, and passes it to the callback given at
 * construction.
 */
using EllaNix;
using CommonHelpers;
using CommonDeviceModules.UserManagement;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using WindowUCLibrary;
using WindowUCLibrary.SNMPWizzard;

namespace CommonDeviceModules.Views
{
    public  class UserWizardView: NormalNotify
    {

        /// <summary>
        /// Receives the finished config. Its bool result becomes the result of ApplyNewUser.
        /// </summary>
        OnNewUser _onNewUser;
        UserDisplay _selectedTemplate;
        string _newUserName;
        string _templateAuthKey;
        string _templatePrivKey;
        string _newPrivKey;
        string _confirmPrivKey;
        string _newAuthKey;
        string _confirmAuthKey;

        /// <summary>
        /// Codes sent for the three levels, in the order of the default level names. ApplyNewUser
        /// maps level index 0, 1, 2 to 1, 3, 4, and an index above 2 throws
        /// IndexOutOfRangeException.
        /// </summary>
        protected readonly int ReadOnlyPriv = 1;
        protected readonly int ReadWritePriv = 3;
        protected readonly int AdminPriv = 4;

        /// <summary>
        /// Should return true when the user was created. ApplyNewUser passes that value through
        /// unchanged.
        /// </summary>
        public delegate bool OnNewUser(NewUserConfig userconfig);

        /// <summary>
        /// The level names are copied into a new collection. The users collection is kept by
        /// reference, so the caller's later changes to it show up in UserTemplates.
        /// </summary>
        public UserWizardView(List<string> userPrivLevels, ObservableCollection<UserDisplay> users, OnNewUser onNewUser)
        {
            _onNewUser = onNewUser;
            // A null list falls back to the three default names, which match the three privilege
            // codes above.
            userPrivLevels = userPrivLevels ?? new List<string>() { "readonly", "readwrite", "admin" };
            UserPrivLevels = new ObservableCollection<string>();
            userPrivLevels.ForEach(x => UserPrivLevels.Add(x));
            UserTemplates = users;
            
        }

        public ObservableCollection<string> UserPrivLevels { get; protected set; }
        public ObservableCollection<UserDisplay> UserTemplates { get; protected set; }

        public UserDisplay SelectedTemplate
        {
            get
            {
                return _selectedTemplate;
            }
            set
            {
                _selectedTemplate = value;
                OnPropertyChanged(nameof(SelectedTemplate));
            }
        }

        public string NewUserName
        {
            get
            {
                return _newUserName;
            }
            set
            {
                _newUserName = value;
                OnPropertyChanged(nameof(NewUserName));
            }
        }

        public string TemplateAuthKey
        {
            get
            {
                return _templateAuthKey;
            }
            set
            {
                _templateAuthKey = value;
                OnPropertyChanged(nameof(TemplateAuthKey));
            }
        }
        public string TemplatePrivKey
        {
            get
            {
                return _templatePrivKey;
            }
            set
            {
                _templatePrivKey = value;
                OnPropertyChanged(nameof(TemplatePrivKey));
            }
        }

        public string NewPrivKey
        {
            get
            {
                return _newPrivKey;
            }
            set
            {
                _newPrivKey = value;
                OnPropertyChanged(nameof(NewPrivKey));
            }
        }

        public string ConfirmPrivKey
        {
            get
            {
                return _confirmPrivKey;
            }
            set
            {
                _confirmPrivKey = value;
                OnPropertyChanged(nameof(ConfirmPrivKey));
            }
        }
      
        public string NewAuthKey
        {
            get
            {
                return _newAuthKey;
            }
            set
            {
                _newAuthKey = value;
                OnPropertyChanged(nameof(NewAuthKey));
            }
        }

        public string ConfirmAuthKey
        {
            get
            {
                return _confirmAuthKey;
            }
            set
            {
                _confirmAuthKey = value;
                OnPropertyChanged(nameof(ConfirmAuthKey));
            }
        }

        /// <summary>
        /// Returns false in three cases: the setup is invalid, after the error is shown; the
        /// selected template is not a UserDisplay; or the callback is missing or returns false.
        /// </summary>
        public bool ApplyNewUser(SetupWizzardArgs args)
        {
            string error;
            if (!SetupWizzardHelper.IsSetupValid(args, out error))
            {
                MessageBox.Show(error, "Invalid Settings", MessageBoxButton.OK, 
                    MessageBoxImage.Exclamation);
                return false;
            }
            NewUserConfig userconfig = new NewUserConfig();
            
            // The `as` cast gives null for a null template or one of another type. The method then
            // returns false without showing any message.
            UserDisplay displaytemplate = args.SelectedTemplate as UserDisplay;
            if(displaytemplate != null)
            {
                userconfig.TemplateAuthKey = args.OldAuthKey;
                userconfig.TemplatePrivkey = args.OldPrivKey;
                userconfig.TemplateUser = displaytemplate;
                userconfig.NewUserName = args.UserName;
                userconfig.UserAuthKey = args.AuthKey;
                userconfig.UserPrivKey = args.PrivKey;
                // The level is passed on as the privilege code of the selected level (readonly,
                // readwrite, admin).
                userconfig.NewUserPrivLevel = new[] { ReadOnlyPriv, ReadWritePriv, AdminPriv }[args.SelectedPrivLevelIndex].ToString();
                
                // A null callback makes the whole expression false, so no user is reported as
                // created.
                if(_onNewUser?.Invoke(userconfig) ?? false)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
