/*
 * Holds a username and password as two plain string fields.
 */
using CoreUtils.Network;
using CoreUtils.Common;
using System.Web.Script.Serialization;
namespace GmailImportModels
{
    internal class Credentials
    {
        public string username;
        public string password;
    }
}
