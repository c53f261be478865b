/*
 * Keeps one shared cached list of e-book records and lets callers read, add, remove and rename
 * entries, raising CallbackEvent after each change so watchers can refresh. SetEBooks replaces the
 * whole list and marks the query finished. AddEBookItem relies on GetNewItemIndex both to detect
 * an entry with the same path and to pick the next free numeric id. Searches and edits lock on the
 * list object, or on the single record when renaming.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Consts;
using CoreUtils.Consts;

namespace DALMEVIA.PCSuit.Cache
{
    internal class CacheEBookSyn : CacheWatcher
    {
        private static CacheEBookSyn mInstance;
        private List<DALMEVIA.PCSuit.DataStruct.EBook> mEBooksList;
        private CacheEBookSyn() { }
        /// <summary>
        /// Creates the instance on first call and returns the same object afterwards.
        /// </summary>
        internal static CacheEBookSyn GetInstance()
        {
            if (mInstance == null)
            {
                mInstance = new CacheEBookSyn();
            }
            return mInstance;
        }
        internal List<DALMEVIA.PCSuit.DataStruct.EBook> GetEBooks()
        { 
            return mEBooksList;
        }
        /// <summary>
        /// A null list is accepted and empties the cache; only logging is skipped. The status is
        /// still set to QueryFinished and watchers are still notified.
        /// </summary>
        internal void SetEBooks(List<DALMEVIA.PCSuit.DataStruct.EBook> eBooksList)
        { 
            if(eBooksList != null)
            {
                var log = DALMEVIA.PCSuit.UserLog.DataLogHelper.GenerateEBookLog(eBooksList);
                DALMEVIA.PCSuit.UserActionLog.GetInstance().AddLog(new DALMEVIA.PCSuit.UserLog.LogDataItem(log.GetClassName(), Newtonsoft.Json.JsonConvert.SerializeObject(log)));
            }
            mEBooksList = eBooksList;
            SetCacheStatus(CacheStatus.QueryFinished);
            CallbackEvent(null);
        }
        /// <summary>
        /// Returns the first non-null record whose _id equals id, or null when there is no match or
        /// no list.
        /// </summary>
        internal DALMEVIA.PCSuit.DataStruct.EBook GetEBookItem(string id)
        {
            DALMEVIA.PCSuit.DataStruct.EBook item = null;
            if (mEBooksList != null)
            {
                lock (mEBooksList)
                {
                    foreach (var book in mEBooksList)
                    {
                        if (book != null && book._id == id) 
                        {
                            item = book;
                            break;
                        }
                    }
                }
            }
            return item;
        }
        /// <summary>
        /// The return value tells the caller whether to add newItem. False means a cached entry
        /// already has the same path and a numeric id, and that id is written into newId.
        /// </summary>
        private bool GetNewItemIndex(DALMEVIA.PCSuit.DataStruct.EBook newItem, ref string newId)
        {
            if (mEBooksList != null)
            {
                int indexer = -1; 
                lock (mEBooksList)
                {
                    foreach (var item in mEBooksList)
                    {
                        // TryParse runs only for entries whose path matches, so a non-numeric id
                        // on a different path has no effect here.
                        if (item.path == newItem.path && int.TryParse(item._id, out indexer))
                        {
                            break;
                        }
                    }
                }
                if (indexer != -1)
                {
                    newId = indexer.ToString();
                    return false;
                }
                // The new id is one past the highest numeric id in use, and never below the count.
                int nextId;
                lock (mEBooksList)
                {
                    nextId = mEBooksList.Count;
                    foreach (var item in mEBooksList)
                    {
                        int itemId;
                        if (item != null && int.TryParse(item._id, out itemId) && itemId >= nextId)
                        {
                            nextId = itemId + 1;
                        }
                    }
                }
                newId = nextId.ToString();
                return true;
            }
            // This branch runs only with no list; AddEBookItem creates the list first, so it does
            // not reach here.
            newId = "0";
            return true;
        }
        internal DALMEVIA.PCSuit.DataStruct.EBook AddEBookItem(DALMEVIA.PCSuit.DataStruct.EBook newItem)
        {
            if (newItem != null)
            {
                if (mEBooksList == null)
                {
                    mEBooksList = new List<DALMEVIA.PCSuit.DataStruct.EBook>();
                }
                // newItem._id is overwritten in both cases, so the returned object carries either
                // the reused id or the new one. When the path already exists the item is not
                // added, but watchers are still notified.
                if (GetNewItemIndex(newItem, ref newItem._id))
                {
                    lock (mEBooksList)
                    {
                        mEBooksList.Add(newItem);
                    }
                }
                CallbackEvent(null);
                return newItem;
            }
            return null;
        }
        /// <summary>
        /// Removes only the first entry with this id. Watchers are notified only when something was
        /// removed.
        /// </summary>
        internal DALMEVIA.PCSuit.DataStruct.EBook DeleteBookItem(string id)
        {
            bool isFind = false;
            DALMEVIA.PCSuit.DataStruct.EBook deleteItem = null;
            if (mEBooksList != null)
            {
                int index = 0;
                lock (mEBooksList)
                {
                    for (index = 0; index < mEBooksList.Count; index++)
                    {
                        if (mEBooksList[index] != null && mEBooksList[index]._id == id)
                        {
                            isFind = true;
                            deleteItem = mEBooksList[index];
                            mEBooksList.RemoveAt(index);
                            break;
                        }
                    }
                }
                if (isFind)
                {
                    CallbackEvent(null);
                }
            }
            return deleteItem;
        }
        internal DALMEVIA.PCSuit.DataStruct.EBook UpdateEBookItemName(DALMEVIA.PCSuit.View.EBook.EditEBookData editItem)
        {
            DALMEVIA.PCSuit.DataStruct.EBook item = GetEBookItem(editItem.id);
            try
            {
                if (item != null)
                {
                    int length;
                    DateTime itemDate;
                    lock (item)
                    {
                        // Finds the last occurrence of the old display name in the path so that
                        // only that tail is replaced. Example: "/sdcard/book/a.txt" with
                        // displayName "a.txt", renamed to "b" with extension ".txt", gives index
                        // 13 and path "/sdcard/book/b.txt".
                        length = item.path.LastIndexOf(item.displayName);
                        item.title = editItem.newName;
                        item.displayName = item.title + item.extension;
                        if (length != -1)
                        {
                            item.path = item.path.Substring(0, length) + item.displayName;
                        }
                        // The item becomes Recent if its previous modified date is within
                        // RECENTINT days of now, or if that date cannot be parsed. The new
                        // timestamp is written only after this check.
                        if (DateTime.TryParse(item.date_modified, out itemDate))
                        {
                            if (DateTime.Now.Subtract(itemDate).Days <= ConstValues.RECENTINT)
                            {
                                item.type = DALMEVIA.PCSuit.DataStruct.EBook.Type.Recent;
                            }
                        }
                        else
                        {
                            item.type = DALMEVIA.PCSuit.DataStruct.EBook.Type.Recent;
                        }
                        item.date_modified = DateTime.Now.ToString();
                    }
                    CallbackEvent(null);
                }
            }
            catch (Exception ex)
            {
                // Exceptions go to the global handler, and the item is still returned, possibly
                // partly updated.
                GlobalException.GetInstance().Handle(ex);
            }
            return item;
        }
    }
}
