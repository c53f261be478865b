/*
 * Holds one process-wide list of EBook records and keeps it current. SetEBooks replaces the whole
 * list after a query, while the add, delete and rename methods change one item at a time. Lookups
 * and edits lock on the list instance itself, and each change that lands ends with
 * CallbackEvent(null) from the CacheWatcher base. New ids are numbered from the largest numeric id
 * already present.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.DataStruct;
using DALMEVIA.PCSuit.UserLog;
using Newtonsoft.Json;
using DALMEVIA.PCSuit.UserLog.Data;
using DALMEVIA.PCSuit.View.EBook;

namespace DALMEVIA.PCSuit
{
    class CacheEBookSyn : CacheWatcher
    {
        private static CacheEBookSyn mInstance;
        /// <summary>
        /// Stays null until SetEBooks or AddEBookItem assigns it; GetEBookItem, DeleteBookItem and
        /// GetNewItemIndex check for null before locking on it.
        /// </summary>
        private List<EBook> mEBooksList;

        private CacheEBookSyn() { }

        internal static CacheEBookSyn GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new CacheEBookSyn();
            }
            return mInstance;
        }

        internal List<EBook> GetEBooks()
        {
            return mEBooksList;
        }

        /// <summary>
        /// Replaces the cached list with the given one, which may be null. A usage log entry built
        /// from the list is queued first, but only for a non-null list.
        /// </summary>
        internal void SetEBooks(List<EBook> eBooksList)
        {
            //log begin
            if (eBooksList != null)
            {
                EBookLog notify = DataLogHelper.GenerateEBookLog(eBooksList);
                UserActionLog.GetInstance().AddLog(new LogDataItem(notify.GetClassName(), JsonConvert.SerializeObject(notify)));
            }
            //log end
            mEBooksList = eBooksList;
            // The status is set before CallbackEvent runs, so QueryFinished is already in place
            // when the notification goes out.
            SetCacheStatus(CacheStatus.QueryFinished);
            CallbackEvent(null);
        }

        /// <summary>
        /// Scans in list order under the list lock and returns the first book whose _id equals id.
        /// It returns null when the list is null or nothing matches.
        /// </summary>
        internal EBook GetEBookItem(string id)
        {
            EBook item = null;

            if (mEBooksList != null)
            {
                lock (mEBooksList)
                {
                    foreach (EBook eBook in mEBooksList)
                    {
                        if (eBook != null && eBook._id == id)
                        {
                            item = eBook;
                            break;
                        }
                    }
                }
            }
            
            return item;
        }

        /// <summary>
        /// Returns false when a book with the same path already has a numeric id; that id is
        /// reused. Otherwise the new id is one more than the largest numeric id, e.g. ids 0 to 2
        /// give "3".
        /// </summary>
        private bool GetNewItemIndex(EBook newItem, ref string newId)
        {
            if (mEBooksList != null)
            {
                int idValue = -1;
                lock (mEBooksList)
                {
                    foreach (EBook eBook in mEBooksList)
                    {
                        if (eBook.path == newItem.path &&
                            Int32.TryParse(eBook._id, out idValue))
                        {
                            break;
                        }
                    }
                }
                if (idValue != -1)
                {
                    newId = idValue.ToString();
                    return false;
                }
                else
                {
                    // Ids that don't parse as integers are skipped, so ids "a" and "5" give a new
                    // id of "6". A list with no numeric id leaves maxId at -1 and gives "0".
                    int maxId = -1;
                    lock (mEBooksList)
                    {
                        foreach (EBook eBook in mEBooksList)
                        {
                            int value;
                            if (eBook != null && Int32.TryParse(eBook._id, out value) && value > maxId)
                            {
                                maxId = value;
                            }
                        }
                    }
                    newId = (maxId + 1).ToString();
                    return true;
                }
            }
            else
            {
                newId = "0";
                return true;
            }
        }

        /// <summary>
        /// Assigns newItem an id and returns that same object, creating the list first if none
        /// exists. A null item returns null.
        /// </summary>
        internal EBook AddEBookItem(EBook newItem)
        {
            if (newItem != null)
            {
                if (mEBooksList == null)
                {
                    mEBooksList = new List<EBook>();
                }
                // _id is passed by ref, so GetNewItemIndex writes the chosen id into the item. On
                // false the item takes an existing book's id and is not appended.
                if (GetNewItemIndex(newItem, ref newItem._id))
                {
                    lock (mEBooksList)
                    {
                        mEBooksList.Add(newItem);
                    }
                }
                
                // Listeners are notified whether or not the item was appended.
                CallbackEvent(null);
                return newItem;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Matches by title only. The list must already exist, since it is locked and walked
        /// without a null check.
        /// </summary>
        internal bool Contains(EBook item)
        {
            bool bFind = false;
            lock (mEBooksList)
            {
                foreach (EBook eBook in mEBooksList)
                {
                    if (eBook.title == item.title)
                    {
                        bFind = true;
                        break;
                    }
                }
            }
            return bFind;
        }

        /// <summary>
        /// Removes only the first book whose _id equals id and returns it, or null if none matches.
        /// CallbackEvent fires only after a removal.
        /// </summary>
        internal EBook DeleteBookItem(string id)
        {
            bool bFind = false;
            EBook eBookItem = null;
            if (mEBooksList != null)
            {
                int i;
                lock (mEBooksList)
                {
                    for (i = 0; i < mEBooksList.Count; i++)
                    {
                        if (mEBooksList[i] != null && mEBooksList[i]._id == id)
                        {
                            bFind = true;
                            eBookItem = mEBooksList[i];
                            mEBooksList.RemoveAt(i);
                            break;
                        }
                    }
                }
                if (bFind)
                {
                    CallbackEvent(null);
                }
            }
            return eBookItem;
        }

        internal EBook UpdateEBookItemName(EditEBookData editItem)
        {
            EBook eBook = GetEBookItem(editItem.id);
            try
            {
                if (eBook!=null)
                {
                    lock (eBook)
                    {
                        // The old displayName is found in path before being overwritten. For
                        // example, "D:/books/a.txt" with name "a.txt" renamed to "b" with
                        // extension ".txt" becomes "D:/books/b.txt". If the old name is absent,
                        // path is unchanged.
                        int nFind = eBook.path.LastIndexOf(eBook.displayName);
                        eBook.title = editItem.newName;
                        eBook.displayName = eBook.title + eBook.extension;
                        if (nFind != -1)
                        {
                            eBook.path = eBook.path.Substring(0, nFind) + eBook.displayName;
                        }
                        DateTime modifed;
                        // The book becomes Recent when its previous modification is at most 14
                        // whole days old or can't be parsed. An older parsable date leaves type as
                        // it was.
                        if (DateTime.TryParse(eBook.date_modified, out modifed))
                        {
                            if (DateTime.Now.Subtract(modifed).Days <= 14)
                            {
                                eBook.type = EBook.Type.Recent;
                            }
                        }
                        else
                        {
                            eBook.type = EBook.Type.Recent;
                        }
                        eBook.date_modified = DateTime.Now.ToString();
                    }
                    CallbackEvent(null);
                }
            }
            catch (Exception ex)
            {
                // The book is still returned after an exception, possibly part-edited.
                GlobalException.GetInstance().Handle(ex);
            }
            return eBook;
        }
    }
}
