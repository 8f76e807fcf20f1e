// Stand-in for SnmpSharpNet (not served here): own code written from the callers in this repository.
using System;

namespace SnmpSharpNet
{
    /// <summary>Thrown when a received SNMPv3 message fails authentication.</summary>
    public class SnmpAuthenticationException : Exception
    {
        public SnmpAuthenticationException(string msg) : base(msg) { }
    }
}
