namespace ImportTaskRunners
{
    using CoreUtils.TaskMgr;

    /// <summary>
    /// Runs one queued import and reports the outcome to the item's callback, marking the task
    /// finished or in error first.
    /// </summary>
    internal class ImportTask2 : Task
    {
        private ImportTaskModels.ImportTaskItem mTaskItem;
        private ContactImportExport.ContactImportExporter mImportExport;

        public ImportTask2(ImportTaskModels.ImportTaskItem d)
        {
            this.mTaskItem = d;
            this.mImportExport = new ContactImportExport.ContactImportExporter();
            // Subscribed here, before Run, so progress from the very first insert reaches the
            // handler.
            this.mImportExport.ImportProgress += d.ImportProgressEvent;
        }

        /// <summary>
        /// Dispose only requests cancellation; the insert already running still completes.
        /// </summary>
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
                // OptimizedCnct takes the same path below; any other status, or a null item, fails
                // the task with the network error.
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

        private void FailTask(DALMEVIA.PCSuit.ImportStatus d, string e)
        {
            this.Error();
            this.mTaskItem.ImportFinishedCallback(d, e);
        }

        private void OnImportFinished(DALMEVIA.PCSuit.ImportStatus d, string e)
        {
            // A missing callback goes through FailTask, which then calls that null delegate and
            // throws.
            if (((this.mTaskItem != null) && (this.mTaskItem.ImportFinishedCallback != null)) && (d != DALMEVIA.PCSuit.ImportStatus.Failed))
            {
                this.Finished();
                this.mTaskItem.ImportFinishedCallback(d, e);
            }
            else
            {
                this.FailTask(d, e);
            }
        }
    }
}
