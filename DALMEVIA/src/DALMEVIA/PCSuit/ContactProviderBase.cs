/*
 * Callback delegates, status enums and interfaces shared by the contact, group and device-info
 * code. Interface operations report through callbacks; many delegates take an error message string
 * first, and only the query methods also return a bool.
 */
using System;
using System.Collections.Generic;

using CoreUtils.Network.TCP;
using DALMEVIA.PCSuit.Network;
using CoreUtils.Common;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.Model;
using System.Drawing.Imaging;

namespace DALMEVIA.PCSuit
{
	public delegate void SystemInfoCallback(DeviceSystemInfo info);
	public delegate void BasicCallback(String errorMessage);
	public delegate void ProgressCallBack(string message, int percentage);
	public delegate void ContactProgressCallback(DALMEVIA.PCSuit.View.TaskViewer.TasksData progress);
	public delegate void GetContactsCallback(String errorMessage, List<Contact> contacts, List<Group> groups, List<ContactAccount>accounts, CacheWatcher.CacheStatus queryStatus);
	public delegate void GetContactInfoCallback(String errorMessage, Contact contactInfo);
	public delegate void UpdateContactCallback(String errorMessage, Contact updatedContact);
	public delegate void GetGroupsCallback(String errorMessage, List<Group> groups);
	public delegate void ExportCallback(ExportStatus status, string errorString);
	public delegate void ImportCallback(ImportStatus status, string errorString);
	public delegate void GetTablesDelegate(List<DALMEVIA.PCSuit.Model.DataTableWithStatus> contacts);
	public delegate void InsertMultiContactCallback(String errorMessage, List<string> newPersonIDs);
	/// <summary>
	/// Also the callback for group inserts, so a new group's id arrives as newPersonID;
	/// ContactImportExport treats a null errorMessage as success.
	/// </summary>
	public delegate void InsertContactCallback(String errorMessage, String newPersonID);
	public delegate void EditGroupMemberCallback(ImportStatus status, string errorMessage, List<Contact.GroupMember> restList);

	/// <summary>
	/// Invalid is the not-set value.
	/// </summary>
	/// <summary>
	/// Outcome of a contact import or batch group-member change; the other spellings name the
	/// same outcomes. A capacity stop and a finish with contacts left over have values of their own.
	/// </summary>
	public enum ImportStatus
	{
		/// <summary>
		/// Numbered 0 to 5 in this order; the aliases below reuse these numbers, so
		/// ImportStatus.Cancel == ImportStatus.Canceled and a switch can hold only one name per
		/// value.
		/// </summary>
		Success, Error, Canceled, Invalid, IMPORT_ERROR_CAPACITY_EXCEPTION, IMPORT_FINISHED_RETAINED_LICENSE,
		Sucessful = Success, Done = Success, Normal = Success,
		Failed = Error, Abnormal = Error, IMPORT_ERROR_COMMON = Error,
		Cancelled = Canceled, Cancel = Canceled, WorkCancel = Canceled
	};
	public enum ExportStatus { Success, Error, Invalid }

	interface IContactsQuery
	{
		bool GetContacts(GetContactsCallback func, ProgressCallBack progressCallBack);
		bool GetContacts(Int32 contactsCount, GetContactsCallback func, ProgressCallBack progressCallBack);
		bool GetContactInfo(String personID, GetContactInfoCallback func);
		bool RefreshContacts(GetContactsCallback func, ProgressCallBack progressCallBack);
	}

	interface IContactsInsertUpdate
	{
		void UpdateContact(Contact contact, UpdateContactCallback func);
		void InsertContact(Contact contact, InsertContactCallback func);
	}

	interface IGroupInsertUpdateDelete
	{
		void InsertGroup(Group group, InsertContactCallback func);
		void UpdateGroup(Group group, BasicCallback func);
		/// <summary>
		/// Two overloads delete either a list of group ids or a single id.
		/// </summary>
		void DeleteGroup(List<string> groupID, BasicCallback func);

        void DeleteGroup(String groupID, BasicCallback func);

        void DeleteAllGroups(BasicCallback func);
	}

	interface IContactsDelete
	{
		void DeletePerson(List<string> personID, BasicCallback func, ContactProgressCallback progress);
        void DeletePerson(String personID, BasicCallback func);

        void DeleteContact(Contact contact, BasicCallback func);

        void DeleteAllContacts(BasicCallback func);
	}
}
