/*
 * Carries the settings for one contact export: the selected contact ids or a group id, the scope,
 * the file format and an account name; NotSet and the cast -1 mark a scope or format that has not
 * been chosen.
 */
using System;
using DALMEVIA.PCSuit.Model;

namespace DALMEVIA.PCSuit.View.Contacts
{
  class ContactExportPara
  {
    public enum Type
    {
      Selected = 1,
      All = 2,
      FromGroup = 3,
      NotSet = -1,
    }
    public string[] contacts = null;
    public string groupID = null;
    public ContactExportPara.Type type = ContactExportPara.Type.NotSet;
    public ContactImportExportHelper.Type format = (ContactImportExportHelper.Type)(-1);
    public string account_name = null;
  }
}
