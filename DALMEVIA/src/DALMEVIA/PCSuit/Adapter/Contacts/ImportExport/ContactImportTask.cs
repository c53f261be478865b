/*
 * Runs a contact and group import as a task-manager job. The constructor creates a
 * ContactImportExport and hands it the caller's progress handler. Run checks the cached device
 * connection status, then either starts the import or reports a network error. The import's
 * completion goes through the private ImportFinishedCallback, which marks the task Finished or
 * Error before passing the status and message on to the caller's callback. Stop and Dispose both
 * cancel any import in progress.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Network.ConnectionService;
using CoreUtils.TaskMgr;

namespace DALMEVIA.PCSuit.Adapter.Contacts.ImportExport
{
    class ContactImportTaskProgressEventArgs : EventArgs
    {
        public string Title;
        public string Percentage;
        public string Speed;
    }

    class ContactImportTaskStruct
    {
        public List<Contact> ContactsList;
        public List<Group> GroupsList;

        public ImportCallback ImportFinishedCallback;
        public EventHandler<ContactImportTaskProgressEventArgs> ImportProgressEvent;
    }

    class ContactImportTask : Task
    {
        private ContactImportTaskStruct mTaskItem;
        private ContactImportExport mImportExport;

        public ContactImportTask(ContactImportTaskStruct item)
        {
            mTaskItem = item;

            mImportExport = new ContactImportExport();
            // The caller's progress handler is attached directly, so progress events reach it
            // without passing through this task.
            mImportExport.ContactImportProgress += item.ImportProgressEvent;
        }
        public override void Dispose()
        {
            if (mImportExport != null)
            {
                mImportExport.CancelContactImport();
            }
        }
        public override void Run()
        {
            var curStatus = CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();

            // Only Normal, IdleOrBusy and Connected count as usable. Any other status, or a null
            // task item, goes to NotifyError with the network error text instead of starting the
            // import.
            if (mTaskItem != null &&
                    (curStatus == DeviceConnectionStatus.Normal || curStatus == DeviceConnectionStatus.IdleOrBusy
                    || curStatus == DeviceConnectionStatus.Connected))
            {
                mImportExport.Import(mTaskItem.ContactsList, 
                    mTaskItem.GroupsList, 
                    this.ImportFinishedCallback);
            }
            else
            {
                NotifyError(ImportStatus.Error, Properties.Resources.Error_Network);
            }
        }
        public override void Stop()
        {
            base.Stop();
            if (mImportExport !=  null)
            {
                mImportExport.CancelContactImport();
            }

        }

        /// <summary>
        /// Marks the task as errored in the task manager first, then tells the caller, so the
        /// caller sees the task already in its error state.
        /// </summary>
        private void NotifyError(ImportStatus status, string error)
        {
            this.Error();
            this.mTaskItem.ImportFinishedCallback(status, error);
        }

        private void ImportFinishedCallback(ImportStatus status, string error)
        {
            // Success needs a task item, a caller callback and a non-Error status. If any is
            // missing the call goes through NotifyError, so for example a status of Error ends
            // with Error() and then the caller's callback.
            if (mTaskItem != null && 
                    mTaskItem.ImportFinishedCallback != null && status != ImportStatus.Error)
            {
                this.Finished();
                this.mTaskItem.ImportFinishedCallback(status, error);
            }
            else
            {
                NotifyError(status, error);
            }
        }
    }
}
