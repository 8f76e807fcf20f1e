/*
 * Event data carrying UserName, PrivKey and AuthKey strings; the constructor sets all three, and
 * afterwards only this class or a subclass can reassign them.
 */
using System;

namespace RF_SWITCH.UserControls.Factory
{
    public class CreateUserEventArgs: EventArgs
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
