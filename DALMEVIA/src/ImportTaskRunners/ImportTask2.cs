/*
 * Runs one queued contact import as a task. It checks the device connection, hands the item's
 * lists to a fresh ContactImportExporter, and maps the exporter's final status to the task's
 * Finished or Error state before passing that status on to the item's callback. Stopping or
 * disposing the task asks the exporter to cancel.
 */
namespace ImportTaskRunners
{
    using CoreUtils.TaskMgr;

    internal class ImportTask2 : Task
    {
        private ImportTaskModels.ImportTaskItem mTaskItem;
        private ContactImportExport.ContactImportExporter mImportExport;

        public ImportTask2(ImportTaskModels.ImportTaskItem taskItem)
        {
            this.mTaskItem = taskItem;
            this.mImportExport = new ContactImportExport.ContactImportExporter();
            // Progress from the exporter goes straight to the item's handler; taskItem must not be
            // null here, even though Run checks it.
            this.mImportExport.ImportProgress += taskItem.ImportProgressEvent;
        }

        public override void Dispose()
        {
            if (this.mImportExport != null)
            {
                this.mImportExport.CancelImport();
            }
        }
        public override void Run()
        {
            DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus status = DALMEVIA.PCSuit.CacheMultiDeviceStatus.GetInstance().GetConnectedStatus();
            if (this.mTaskItem != null)
            {
                // Conencted, Smart and OptimizedCnct all start the same import; Run returns at
                // once, and completion arrives later through OnImportFinished.
                if ((status == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.Conencted) || (status == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.Smart))
                {
                    this.mImportExport.ImportContactsAndGroups(this.mTaskItem.ContactsList, this.mTaskItem.GroupsList, new DALMEVIA.PCSuit.ImportCallback(this.OnImportFinished));
                    return;
                }
                if (status == DALMEVIA.PCSuit.Network.ConnectionService.DeviceConnectionStatus.OptimizedCnct)
                {
                    this.mImportExport.ImportContactsAndGroups(this.mTaskItem.ContactsList, this.mTaskItem.GroupsList, new DALMEVIA.PCSuit.ImportCallback(this.OnImportFinished));
                    return;
                }
            }
            // A null item or any other connection state fails the task with the network error
            // text.
            this.FailTask(DALMEVIA.PCSuit.ImportStatus.Failed, DALMEVIA.PCSuit.Properties.Resources.Error_Network);
        }
        public override void Stop()
        {
            base.Stop();
            if (this.mImportExport != null)
            {
                this.mImportExport.CancelImport();
            }
        }

        private void FailTask(DALMEVIA.PCSuit.ImportStatus status, string message)
        {
            // The task is marked as errored before the callback runs.
            this.Error();
            this.mTaskItem.ImportFinishedCallback(status, message);
        }

        private void OnImportFinished(DALMEVIA.PCSuit.ImportStatus status, string message)
        {
            // Successful and Cancelled outcomes finish the task normally; Failed, or an item
            // without a callback, goes through FailTask.
            if (((this.mTaskItem != null) && (this.mTaskItem.ImportFinishedCallback != null)) && (status != DALMEVIA.PCSuit.ImportStatus.Failed))
            {
                this.Finished();
                this.mTaskItem.ImportFinishedCallback(status, message);
            }
            else
            {
                this.FailTask(status, message);
            }
        }
    }
}
