/*
 * Holds the file name, size, path and install flags of an item to install. A new item has size -1
 * and network id -1, with the auto-start, from-network and reinstall flags set to true.
 */
namespace InstallItems {
    using DALMEVIA.PCSuit;

    internal class InstallTaskItem {
        public string mFileNameWithoutExtension;
        public string mFileNameWithExtension;
        public long mSize;
        public string mPath;
        public bool mIsAutoStart;
        public bool mIsFromNetwork;
        public int mNetworkId;
        public bool mIsReinstall;

        public InstallTaskItem()
        {
            this.mSize = -1L;
            this.mIsAutoStart = true;
            this.mIsFromNetwork = true;
            this.mNetworkId = -1;
            this.mIsReinstall = true;
        }
    }
}
