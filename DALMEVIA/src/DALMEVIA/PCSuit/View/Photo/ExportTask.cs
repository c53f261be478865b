/*
 * Tracks a set of transfer task ids, each flagged pending or finished, and reports how many are
 * done. Add registers an id as pending, Finish flips its flag, GetProgress turns the flags into a
 * percentage, and GetReadyTasks and Exists look only at pending ids. Every method locks the same
 * dictionary, so calls from several threads see consistent flags.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit.View.Photo
{
    /**
     * 
     * 线程安全
     * 
     */
    public class ExportTask
    {
        /// <summary>
        /// Maps task id to its finished flag; also serves as the lock object.
        /// </summary>
        private Dictionary<int, bool> mExportTasks;

        public ExportTask()
        {
            mExportTasks = new Dictionary<int, bool>();
        }

        public void Add(int transferTaskId)
        {
            lock (mExportTasks)
            {
                // Re-adding a known id keeps its flag, so a finished task is not reset to pending.
                if (!mExportTasks.ContainsKey(transferTaskId))
                {
                    mExportTasks.Add(transferTaskId, false);
                }
            }
        }

        public void Clear()
        {
            lock (mExportTasks)
            {
                mExportTasks.Clear();
            }
        }

        public void Finish(int transferTaskId)
        {
            lock (mExportTasks)
            {
                if (mExportTasks.ContainsKey(transferTaskId))
                {
                    mExportTasks[transferTaskId] = true;
                }
            }
        }

        public int GetProgress()
        {
            int retval = 0;
            lock (mExportTasks)
            {
                int count = 0;
                foreach(KeyValuePair<int, bool> item in mExportTasks) {
                    if (item.Value) {
                        count++;
                    }
                }

                if (mExportTasks.Count > 0)
                {
                    // Convert.ToInt32 rounds half to even: 1 of 3 done gives 33, 2 of 3 gives 67,
                    // and 1 of 8 gives 12.5 and so 12.
                    retval = Convert.ToInt32(((double)count / (double)mExportTasks.Count) * 100);
                }
            }
            return retval;
        }

        public List<int> GetReadyTasks()
        {
            List<int> retval = new List<int>();
            lock (mExportTasks)
            {
                foreach(KeyValuePair<int, bool> item in mExportTasks) {
                    if (!item.Value) {
                        if (!retval.Contains(item.Key)) {
                            retval.Add(item.Key);
                        }
                    }
                }
            }
            return retval;
        }

        public Boolean Exists(int transferTaskId)
        {
            Boolean retval = false;
            lock (mExportTasks)
            {
                retval = mExportTasks.ContainsKey(transferTaskId) && (!mExportTasks[transferTaskId]);
            }
            return retval;
        }
    }
}
