/*
 * Carries a file transfer's outcome as event data: a status code, a status message, and e-books
 * whose deletion did not succeed.
 */
using System;
using System.Collections.Generic;
using DALMEVIA.PCSuit;
using DALMEVIA.PCSuit.Network.ConnectionService.SD;
using DALMEVIA.PCSuit.DataStruct;
namespace App.FileTransfers
{
	internal class FileTransferStatusEventArgs : EventArgs
	{
		public FileTransferStatusEventArgs()
		{
			// The status code starts as the enum value -200 rather than the enum's zero value.
			this.statusCode = (FileTransferStatusCode)(-200);
		}

		public FileTransferStatusCode statusCode;

		public string statusString;

		public List<EBook> deletedUnsuccessList;
	}
}
