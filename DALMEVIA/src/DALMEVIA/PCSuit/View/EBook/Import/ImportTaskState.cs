/*
 * States of an e-book import task, numbered from NEW at 0 through download and transfer stages to
 * REMOVED.
 */
using System.Web;
using CoreUtils.Common;
using DALMEVIA.PCSuit.Model;
using DALMEVIA.PCSuit.Network.ConnectionService;
using DALMEVIA.PCSuit.View.EBook.BookProvider;
using DALMEVIA.PCSuit.View.EBook.Model;

namespace DALMEVIA.PCSuit.View.EBook.Import
{
	enum ImportTaskState { NEW = 0, DOWNLOADING, DOWNLOADED, DOWNLOAD_ERROR, TRANSFERRING, TRANSFERRED, TRANSFER_ERROR, REMOVED };
}
