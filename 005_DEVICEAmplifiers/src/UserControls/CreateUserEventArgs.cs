/*
 * Event payload holding a user name and two key strings, all filled in by the constructor; only
 * this class or its subclasses can change them afterwards.
 */
using System;

namespace DEVICE_Amplifiers.UserControls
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
