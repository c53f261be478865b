using DALMEVIA.Modal.Common.Base.Fusion;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.Model.POCO;
using System.Net.Sockets;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Model.IO;
using DALMEVIA.PCSuit.Properties;
using DALMEVIA.Modal.Common.Base;
using DALMEVIA.PCSuit.ExternalHelper;

namespace DALMEVIA.PCSuit.View.Contacts
{
  class ImportGmailContacts
  {
    public string username;
    public string password;
  }
  /// <summary>
  /// Progress reported while reading contacts. precent holds the fraction done.
  /// </summary>
  class ReadGmailOutlookProgress
  {
    public float precent = 0f;
    public bool isAuthenticated = false;
    public string message;
  }
}
