/*
 * Bundles the contacts, groups, progress handler and completion callback that ImportTask2 passes
 * to the exporter for one import.
 */
namespace ImportTaskModels
{
    using DALMEVIA.PCSuit;
    using System;
    using System.Collections.Generic;

    internal class ImportTaskItem
    {
        public List<Contact> ContactsList;
        public List<Group> GroupsList;
        public System.EventHandler<ImportProgressEvents.ImportProgressEventArgs> ImportProgressEvent;
        public ImportCallback ImportFinishedCallback;
    }
}
