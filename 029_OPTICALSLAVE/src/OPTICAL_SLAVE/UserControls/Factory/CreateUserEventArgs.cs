/*
 * Event data holding a user name and two key strings, all set by the constructor; the protected
 * setters allow changes only from this class or a subclass.
 */
using System;

namespace OPTICAL_SLAVE.UserControls.Factory
{
    public class CreateUserEventArgs : EventArgs
    {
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
