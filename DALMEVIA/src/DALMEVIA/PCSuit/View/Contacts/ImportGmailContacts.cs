/*
 * Two plain data holders: a username and password for importing Gmail contacts, and a progress
 * record with a percentage, an authentication flag and a message.
 */
using DALMEVIA.PCSuit.Model;
using System.Net.Sockets;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Properties;

namespace DALMEVIA.PCSuit.View.Contacts
{
  class ImportGmailContacts
  {
    public string username;
    public string password;
  }
  class ReadGmailOutlookProgress
  {
    public float precent = 0f;
    public bool isAuthenticated = false;
    public string message;
  }
}
