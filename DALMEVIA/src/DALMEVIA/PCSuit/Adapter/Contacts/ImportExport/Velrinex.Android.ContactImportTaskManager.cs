/*
 * Holds one lazily created task manager for contact import work. The private constructor sets
 * MaxRunningTaskCount to 1, and every caller shares the instance that GetInstance returns.
 */
using CoreUtils.TaskMgr;

namespace DALMEVIA.PCSuit.Adapter.Contacts.ImportExport
{
    class ContactImportTaskManager : TaskManager
    {
        private static ContactImportTaskManager mInstance = null;

        public static ContactImportTaskManager GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new ContactImportTaskManager();
            }
            return mInstance;
        }

        private ContactImportTaskManager()
        {
            MaxRunningTaskCount = 1;
        }
    }
}
