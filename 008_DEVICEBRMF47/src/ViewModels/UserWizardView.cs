/*
 * View model for creating a user from a template: it holds the privilege level names, the
 * available templates and text fields for the keys, and turns a validated wizard result into a
 * NewUserConfig handed to a callback. The control starts collapsed and is collapsed again once a
 * new user has been passed on. The level index chosen in the wizard maps to the numeric levels 1,
 * 3 and 4.
 */
namespace DEVICE_BRMF47.ViewModels {
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Runtime.CompilerServices;
  using System.Windows;
  using CommonHelpers;

  public class UserWizardView : NormalNotify {
    private UserWizardView.OnNewUser _onNewUser;
    private UserDisplay _selectedTemplate;
    private Visibility _controlVisible;
    private string _newUserName;
    private string _templateAuthKey;
    private string _templatePrivKey;
    private string _newPrivKey;
    private string _confirmPrivKey;
    private string _newAuthKey;
    private string _confirmAuthKey;
    /// <summary>
    /// Numeric levels sent for level indexes 0, 1 and 2; GetPrivLevel falls back to the read-only
    /// value for any other index.
    /// </summary>
    protected readonly int ReadOnlyPriv = 1;
    protected readonly int ReadWritePriv = 3;
    protected readonly int AdminPriv = 4;

    internal UserWizardView(List<string> userPrivLevels,
                            ObservableCollection<UserDisplay> users,
                            OnNewUser onNewUser) {
      this._controlVisible = Visibility.Collapsed;
      this._onNewUser = onNewUser;
      // A null list falls back to three default names; the names are copied into a new collection,
      // while the templates collection is kept by reference.
      userPrivLevels = userPrivLevels ?? new List<string> { "readonly", "readwrite", "admin" };
      this.UserPrivLevels = new ObservableCollection<string>();
      userPrivLevels.ForEach(x => { this.UserPrivLevels.Add(x); });
      this.UserTemplates = users;
    }

    /// <summary>
    /// Receives the built config plus the extra parameters of ApplyNewUser unchanged; its return
    /// value becomes the result of ApplyNewUser.
    /// </summary>
    internal delegate bool OnNewUser(NewUserConfig userconfig, params object[] parameters);

    public ObservableCollection<string> UserPrivLevels { get; protected set; }
    public ObservableCollection<UserDisplay> UserTemplates { get; protected set; }

    public UserDisplay SelectedTemplate {
      get { return this._selectedTemplate; }
      set {
        this._selectedTemplate = value;
        this.OnPropertyChanged("SelectedTemplate");
      }
    }

    public Visibility ControlVisible {
      get { return this._controlVisible; }
      set {
        this._controlVisible = value;
        this.OnPropertyChanged("ControlVisible");
      }
    }

    public string NewUserName {
      get { return this._newUserName; }
      set {
        this._newUserName = value;
        this.OnPropertyChanged("NewUserName");
      }
    }

    #region template override Auth Privacey models

    public string TemplateAuthKey {
      get { return this._templateAuthKey; }
      set {
        this._templateAuthKey = value;
        this.OnPropertyChanged("TemplateAuthKey");
      }
    }

    public string TemplatePrivKey {
      get { return this._templatePrivKey; }
      set {
        this._templatePrivKey = value;
        this.OnPropertyChanged("TemplatePrivKey");
      }
    }

    public string NewPrivKey {
      get { return this._newPrivKey; }
      set {
        this._newPrivKey = value;
        this.OnPropertyChanged("NewPrivKey");
      }
    }

    public string ConfirmPrivKey {
      get { return this._confirmPrivKey; }
      set {
        this._confirmPrivKey = value;
        this.OnPropertyChanged("ConfirmPrivKey");
      }
    }

    public string NewAuthKey {
      get { return this._newAuthKey; }
      set {
        this._newAuthKey = value;
        this.OnPropertyChanged("NewAuthKey");
      }
    }

    public string ConfirmAuthKey {
      get { return this._confirmAuthKey; }
      set {
        this._confirmAuthKey = value;
        this.OnPropertyChanged("ConfirmAuthKey");
      }
    }

    #endregion

    public bool ApplyNewUser(WindowUCLibrary.SetupWizzardArgs args, params object[] parameters) {
      // Invalid settings show a warning box with the helper's message and return false without
      // changing the control's visibility.
      if (!WindowUCLibrary.SNMPWizzard.SetupWizzardHelper.IsSetupValid(args, out string errstr)) {
        System.Windows.MessageBox.Show(errstr, "Invalid Settings", System.Windows.MessageBoxButton.OK,
                                       System.Windows.MessageBoxImage.Warning);
        return false;
      }

      NewUserConfig value = new NewUserConfig();
      // Only a selected template of type UserDisplay leads to a new user; a null or other
      // selection returns false and leaves the control as it is.
      if (args.SelectedTemplate is UserDisplay userDisplay) {
        value.TemplateAuthKey = args.OldAuthKey;
        value.TemplatePrivkey = args.OldPrivKey;
        value.TemplateUser = userDisplay;
        value.NewUserName = args.UserName;
        value.UserAuthKey = args.AuthKey;
        value.UserPrivKey = args.PrivKey;
        // The level is stored as the text of its number, e.g. index 1 gives "3".
        value.NewUserPrivLevel = this.GetPrivLevel(args.SelectedPrivLevelIndex).ToString();

        // A null callback counts as failure; the control is collapsed whatever the callback
        // returned.
        bool retval = this._onNewUser?.Invoke(value, parameters) ?? false;
        this.ControlVisible = Visibility.Collapsed;
        return retval;
      }

      return false;
    }

    /// <summary>
    /// Maps 0 to 1, 1 to 3 and 2 to 4; any other index, negative ones included, gives the read-only
    /// level 1.
    /// </summary>
    private int GetPrivLevel(int index) {
      switch (index) {
      case 0:
        return this.ReadOnlyPriv;
      case 1:
        return this.ReadWritePriv;
      case 2:
        return this.AdminPriv;
      default:
        return this.ReadOnlyPriv;
      }
    }
  }
}
