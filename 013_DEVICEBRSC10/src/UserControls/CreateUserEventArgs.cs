using System;
using CommonDeviceModules;

namespace DEVICE_BRSC10.UserControls
{
    /// <summary>
    /// Setters are protected, so only this class or a subclass can change the values after
    /// construction.
    /// </summary>
    public class CreateUserEventArgs : EventArgs
    {
        // constructor
        public CreateUserEventArgs(string userName, string privKey, string authKey)
        {
            UserName = userName;
            PrivKey = privKey;
            AuthKey = authKey;
        }

        public string UserName { get; protected set; }

        public string PrivKey { get; protected set; }

        public string AuthKey { get; protected set; }
    }
}
