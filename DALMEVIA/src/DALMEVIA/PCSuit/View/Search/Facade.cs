/*
 * Wires the search engines to their data sources and routes search requests by vertical. The Start
 * methods for contacts, music, SMS, video and e-books only subscribe to cache notifications, and
 * each notification rebuilds that vertical's engine from fresh data. The app engine is the
 * exception: it is loaded directly from the list passed in. Search reads the static engine fields,
 * so a vertical stays unsearchable until its first load.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit.Cache;
using DALMEVIA.PCSuit;

namespace DALMEVIA.PCSuit.View.Search
{
    /// <summary>
    /// Static entry point that wires each search engine to its data cache and routes requests by
    /// vertical.
    /// </summary>
    public class Facade
    {
        /// <summary>
        /// Set in StartContactEngine and used in ContactsChangedCallback, so StartContactEngine
        /// must run before any contact change notification.
        /// </summary>
        private static AllContactQueryAdapter contactAdapter;
        private static ContactSearchEngine contactEngine;
        private static MusicSearchEngine musicEngine;
        private static SMSSearchEngine smsEngine;
        private static AppSearchEngine appEngine;
        private static VideoSearchEngine videoEngine;
        private static EBookSearchEngine ebookEngine;

        /// <summary>
        /// Holds the latest contact list from the adapter. It is only replaced when a query returns
        /// a non-null list, and the contact engine is always loaded from it.
        /// </summary>
        private static List<Contact> contactData;
        public static List<Contact> ContactData
        {
            get
            {
                return Facade.contactData;
            }

            private set
            {
                Facade.contactData = value;
            }
        }

        /// <summary>
        /// Only subscribes to change notifications; the engine itself is created once contact data
        /// arrives.
        /// </summary>
        public static void StartContactEngine()
        {
            if (contactEngine == null)
            {
                contactAdapter = AllContactQueryAdapter.GetInstance();
                CacheContactsSyn.GetInstance().AddContentsChangedCallbackEvent(ContactsChangedCallback);
            }
        }

        /// <summary>
        /// Each SongCache Refreshed event replaces musicEngine with one loaded from the event's
        /// data.
        /// </summary>
        public static void StartMusicEngine()
        {
            if (musicEngine == null)
            {
                SongCaching.SongCache.GetInstance().Refreshed += SearchResultCallback;
            }
        }

        public static void StartSMSEngine()
        {
            if (smsEngine == null)
            {
                CacheSMSSyn.GetInstance().AddContentsChangedCallbackEvent(SMSChangedCallback);
            }
        }

        /// <summary>
        /// Every call reloads the app engine at once from the given list. There is no guard and no
        /// subscription.
        /// </summary>
        public static void StartAppEngine(List<DALMEVIA.PCSuit.AppItemInfo> data)
        {
            appEngine = AppSearchEngine.Load(data);
        }

        /// <summary>
        /// Each VideoCache Refreshed event replaces videoEngine through
        /// VideoSearchEngine.Initialize.
        /// </summary>
        public static void StartVideoEngine()
        {
            if (videoEngine == null)
            {
                global::Cache.VideoCache.GetInstance().Refreshed += VideoSearchResultCallback;
            }
        }

        /// <summary>
        /// Each e-book change notification reloads the engine from the cache's current book list.
        /// </summary>
        public static void StartEBookEngine()
        {
            if (ebookEngine == null)
            {
                CacheEBookSyn.GetInstance().AddContentsChangedCallbackEvent(EBookChangedCallback);
            }
        }

        private static void ContactsChangedCallback(String error)
        {
            // if load success
            if (String.IsNullOrEmpty(error))
            {
                // The current contact count is passed to the query; the engine is loaded from the
                // completion callback so it sees the latest ContactData.
                contactAdapter.GetContacts(ContactData != null ? ContactData.Count : 0, (err, contacts, groups, contactAccounts, state) =>
                {
                    // A query error leaves ContactData as it was. The completion callback below
                    // does not check its own err, so the engine is still loaded from the previous
                    // list.
                    if (!String.IsNullOrEmpty(err)) { return; }
                    if (contacts != null)
                    {
                        ContactData = contacts;
                    }
                }, (err, progress) =>
                {
                    // when query completed, load contacts search engine
                    contactEngine = ContactSearchEngine.Load(ContactData);
                });
            }
        }

        private static void SMSChangedCallback(String error)
        {
            if (!String.IsNullOrEmpty(error))
            {
                // An SMS load error is raised as an exception on the caller of this callback
                // instead of leaving the old engine in place.
                throw new System.Exception("Start SMS Engine Failed!");
            }
            // The SMS list is queried again on every successful change notification. If the query
            // reports an error, the previous smsEngine is kept.
            SMSQueryAdapter.GetInstance().GetSMSList((err, smsList, queryStatus) =>
            {
                if (String.IsNullOrEmpty(err))
                {
                    smsEngine = SMSSearchEngine.Load(smsList);
                }
            });
        }

        private static void SearchResultCallback(object sender, SongEvents.SongCacheEventArgs e)
        {
            musicEngine = MusicSearchEngine.Load(e.Data);
        }

        private static void VideoSearchResultCallback(object sender, CacheEvents.CacheEventArgs e)
        {
            videoEngine = VideoSearchEngine.Initialize(e.Data);
        }

        private static void EBookChangedCallback(String error)
        {
            // The error argument is ignored, so the engine is reloaded from whatever the cache
            // currently returns, even after a failed load.
            ebookEngine = EBookSearchEngine.LoadEngine(CacheEBookSyn.GetInstance().GetEBooks());
        }

        /// <summary>
        /// Until an engine is loaded, a request for its vertical returns with no response set; only
        /// unknown verticals throw.
        /// </summary>
        public static void Search(SearchRequest request)
        {
            // Each engine's own Search decides whether to run. For example, EmailSearchEngine
            // drops a request unless its state is READY.
            switch (request.vertical)
            {
                case SearchVertical.CONTACT:
                    if (contactEngine != null)
                    {
                        contactEngine.Search(request);
                        return;
                    }
                    break;
                case SearchVertical.MUSIC:
                    if (musicEngine != null)
                    {
                        musicEngine.Search(request);
                        return;
                    }
                    break;
                case SearchVertical.SMS:
                    if (smsEngine != null)
                    {
                        smsEngine.Search(request);
                        return;
                    }
                    break;
                case SearchVertical.APP:
                    if (appEngine != null)
                    {
                        appEngine.Search(request);
                        return;
                    }
                    break;
                case SearchVertical.VIDEO:
                    if (videoEngine != null)
                    {
                        videoEngine.Search(request);
                        return;
                    }
                    break;
                // Unlike the other cases there is no return here. The break reaches the end of the
                // switch, so the behaviour is the same.
                case SearchVertical.EBOOK:
                    if (ebookEngine != null)
                    {
                        ebookEngine.Search(request);
                    }
                    break;
                default:
                    // Reached only for a vertical with no case above. A known vertical whose
                    // engine is not loaded does not throw.
                    throw new System.Exception("No availible engine services your request!");
            }
        }

    }
}
