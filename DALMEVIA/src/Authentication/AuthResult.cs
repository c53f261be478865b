/*
 * Holds an authentication outcome: a success flag, a message and a float that starts at zero.
 */
using System;
using CoreUtils.Network;
using CoreUtils.Common;
using System.Web.Script.Serialization;
namespace Authentication
{
    internal class AuthResult
    {
        public Boolean isAuthenticated;
        public string message;
        public float precent = 0;
    }
}
