/*
 * Keeps a process-wide list of AdapterParent instances and fans out network reconnect, network
 * stop and refresh calls to each one. The single instance is created lazily by GetInstance, and
 * its constructor creates the static list. Each element is read under the list lock, but the
 * adapter calls run outside it.
 */
using System;
using System.Collections.Generic;

namespace DALMEVIA.PCSuit
{
    public class AdapterWatcher
    {
        private AdapterWatcher()
        {
            adapterList = new List<AdapterParent>();
        }
        private static AdapterWatcher instance;
        private static List<AdapterParent> adapterList;
        private static GlobalExceptionCallback globalExceptionCallback;

        /// <summary>
        /// Where adapter exceptions go, as for AdapterParent.
        /// </summary>
        public static void SetGlobalExceptionCallback(GlobalExceptionCallback callback)
        {
            globalExceptionCallback = callback;
        }
        /// <summary>
        /// Creates the instance on the first call, and with it the adapter list.
        /// </summary>
        public static AdapterWatcher GetInstance()
        {
            if (AdapterWatcher.instance == null)
            {
                AdapterWatcher.instance = new AdapterWatcher();
            }
            return AdapterWatcher.instance;
        }

        /// <summary>
        /// The same adapter is added at most once.
        /// </summary>
        public void AddAdapterItem(AdapterParent item)
        {
            lock (adapterList)
            {
                if (!adapterList.Contains(item))
                {
                    adapterList.Add(item);
                }
            }

        }

        public void RemoveAdapterItem(AdapterParent item)
        {
            lock (adapterList)
            {
                if (adapterList != null && adapterList.Contains(item))
                {
                    adapterList.Remove(item);
                }
            }
        }

        /// <summary>
        /// Set by StopAdapterNetwork so that repeated stop calls do nothing, and cleared again by
        /// ReconnectAdapterNetwork.
        /// </summary>
        private volatile bool mIsNetworkConnectionStopped = false;
        public void ReconnectAdapterNetwork()
        {
            try
            {
                if (adapterList != null)
                {
                    mIsNetworkConnectionStopped = false;
                    // Count is read outside the lock on each pass. An exception from any adapter
                    // ends the loop and goes to GlobalException.
                    for (int i = 0; i < adapterList.Count; i++)
                    {
                        AdapterParent parent = null;
                        lock (adapterList)
                        {
                            parent = adapterList[i];
                        }
                        if (parent != null)
                            parent.ReconnectNetwork();
                    }
                }
            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        public void StopAdapterNetwork()
        {
            try
            {
                if (adapterList != null && !mIsNetworkConnectionStopped)
                {
                    mIsNetworkConnectionStopped = true;
                    for (int i = 0; i < adapterList.Count; i++)
                    {
                        AdapterParent parent = null;
                        lock (adapterList)
                        {
                            parent = adapterList[i];
                        }
                        if (parent != null)
                            parent.StopNetworkConnection();
                    }
                }

            }
            catch (Exception e)
            {
                GlobalException.GetInstance().Handle(e);
            }
        }

        /// <summary>
        /// Unlike the network methods, this has no try/catch, so an adapter's exception reaches the
        /// caller.
        /// </summary>
        public void Refresh()
        {
            if (adapterList != null)
            {
                for (int i = 0; i < adapterList.Count; i++)
                {
                    AdapterParent parent = null;
                    lock (adapterList)
                    {
                        parent = adapterList[i];
                    }
                    if (parent != null)
                        parent.Refresh();
                }
            }
        }
    }
}
