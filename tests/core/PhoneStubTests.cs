/*
 * Drives a phone stub through CoreUtils' connection service over an ADB-type link. Requests are
 * built with ConnectionMgr's command and SQL builders, and Ask sends each one and blocks until the
 * first good reply. The reply is decoded by TypeConvert.ByteToData into a type and a DataTable,
 * and Cell turns a cell into a string. The static constructor selects the connection type once,
 * before any test runs. One test instead builds requests from two threads on a single
 * DataProviderParse and checks that neither request mixes with the other.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using CoreUtils.Common;
using CoreUtils.Consts;
using CoreUtils.Network.TCP;
using DataProviderParse = DALMEVIA.PCSuit.DataProviderParse;
using DALMEVIA.PCSuit.Network.ConnectionService;
using Xunit;

namespace DALMEVIA.Tests.Core
{
    /// <summary>
    /// The device jobs' exchange with the phone (stubs/phone, started by tests/run.sh on a fresh seed)
    /// through CoreUtils' own classes: ConnectionMgr's TCP service and builders, read back with
    /// TypeConvert.ByteToData as the adapters read it.
    /// </summary>
    public class PhoneStubTests
    {
        /// <summary>
        /// Runs once before any test in the class, so every Ask goes over the ADB-type connection.
        /// </summary>
        static PhoneStubTests()
        {
            ConnectionMgr.GetInstance();
            ConnectionMgr.SetConnectionType(ConnectionMgr.ConnectionType.ADB, null, 0);
        }

        /// <summary>
        /// Sends the request, either on the long connection or as a one-off, and waits up to 10 s;
        /// only the first DATARECEIVED_OK payload is kept, and later callbacks are ignored because
        /// reply is already set. The reply's type goes out through type and its table is returned.
        /// </summary>
        static DataTable Ask(byte[] request, out int type, bool longConnection = false)
        {
            byte[] reply = null;
            var done = new ManualResetEvent(false);
            IConnectionService.DataTransferStatusCallbak callback = (status, data) =>
            {
                if (status == IConnectionService.DataTransferStatus.DATARECEIVED_OK && reply == null)
                {
                    reply = data;
                    // Setting the event after storing reply lets the waiting thread read reply
                    // once WaitOne returns.
                    done.Set();
                }
            };
            IConnectionService service = ConnectionMgr.GetInstance().GetConnectionService();
            Assert.True(longConnection ? service.SendDataViaLongConnection(request, callback) : service.SendData(request, callback));
            Assert.True(done.WaitOne(10000), "no reply from the phone");
            int id;
            DataTable table;
            TypeConvert.ByteToData(reply, out id, out type, out table);
            return table;
        }

        static string Cell(DataTable t, int row, int col)
        {
            // Cells come back as binary objects, so they are read as strings the same way the
            // adapters read them.
            return TypeConvert.BinaryObjectToString(t.Rows[row][col]);
        }

        [Fact]
        public void Connect_SystemInfo_CarriesTheCountsTheWelcomeViewReads()
        {
            var cmd = ConnectionMgr.GetInstance().GetCmdBuildService();
            int id = -1;
            // The system notification goes first on the long connection and its reply is ignored;
            // the system-info request then uses the same long connection.
            Assert.True(ConnectionMgr.GetInstance().GetConnectionService().SendDataViaLongConnection(
                cmd.BuildSystemNotificationCmd(ref id), (s, d) => { }));
            int type;
            DataTable info = Ask(cmd.BuildRequestSystemInfoCmd(ref id), out type, true);

            // A reply of type 10000 with 36 columns is the shape the test expects from the system
            // info request.
            Assert.Equal(10000, type);
            Assert.Equal(36, info.Columns.Count);
            Assert.Equal("StubPhone S1", Cell(info, 0, 0));
            Assert.True(int.Parse(Cell(info, 0, 7)) > 0);      // contacts
            Assert.True(int.Parse(Cell(info, 0, 29)) >= 1);    // daemon version code: not outdated
        }

        /// <summary>
        /// A receiver that ignores everything; it is needed only because DataProviderParse takes
        /// one.
        /// </summary>
        class Receiver : ITCPReceiver
        {
            public void OnData(byte[] data) { }
            public void OnError(int errorCode) { }
        }

        /// <summary>
        /// Two jobs of one adapter build their requests on its one link at the same moment (a list
        /// refresh and a thumbnail or wallpaper request): each request holds what its own builder put in.
        /// </summary>
        [Fact]
        public void Provider_TwoRequestsBuiltAtOnce_AreBothWellFormed()
        {
            DataProviderParse provider = new DataProviderParse(new Receiver());
            try
            {
                // Each of the two threads builds 2000 requests, decodes each one, and checks it
                // has 6 columns and carries its own table's URI, so a request overwritten by the
                // other thread shows up as the wrong URI.
                Action<TableQueryModel> build = table =>
                {
                    for (int i = 0; i < 2000; i++)
                    {
                        int id = -1, msgId, type;
                        DataTable request;
                        Assert.True(TypeConvert.ByteToData(provider.Query(table.URI, table.QueryProjection, null, null, null,
                            table.QueryProjectionTypes, ref id), out msgId, out type, out request));
                        Assert.Equal(6, request.Columns.Count);
                        Assert.Equal(table.URI, Cell(request, 0, 0));
                    }
                };
                // An assertion that fails on this task is raised again by Wait, so it still fails
                // the test.
                Task other = Task.Run(() => build(AndroidDataTables.SMSList));
                build(AndroidDataTables.VideoList);
                other.Wait();
            }
            finally
            {
                // Closes the provider's link even when an assertion failed.
                provider.StopConnection();
            }
        }

        [Fact]
        public void Contact_InsertQueryDelete_RoundTrip()
        {
            // The steps depend on order: the insert returns the new _id, the query and delete use
            // it, and the final query must then find no row.
            var sql = ConnectionMgr.GetInstance().GetSQLBuildService();
            TableQueryModel raw = AndroidDataTables.getInstance().GetTable(AndroidDataTables.Type.L5_RawContacts);
            int id = -1, type;
            DataTable added = Ask(sql.BuildInsertRawData(raw.URI, new[] { "display_name", "account_name" },
                new[] { "Round Trip", "Phone" }, new[] { "string", "string" }, ref id), out type);
            // The insert reply's first cell is the new row's _id.
            string newId = Cell(added, 0, 0);

            DataTable found = Ask(sql.BuildQueryRawData(raw.URI, raw.QueryProjection, "_id = ?", new[] { newId }, null,
                raw.QueryProjectionTypes, ref id), out type);
            Assert.Equal(1, found.Rows.Count);
            Assert.Equal(raw.QueryProjection.Length, found.Columns.Count);
            Assert.Equal(newId, Cell(found, 0, 6));            // contact_id follows the new raw contact

            // The delete replies with the number of rows removed, "1" here.
            Assert.Equal("1", Cell(Ask(sql.BuildDeleteRawData(raw.URI, "_id = ?", new[] { newId }, ref id), out type), 0, 0));
            Assert.Equal(0, Ask(sql.BuildQueryRawData(raw.URI, raw.QueryProjection, "_id = ?", new[] { newId }, null,
                raw.QueryProjectionTypes, ref id), out type).Rows.Count);
        }

        [Fact]
        public void Sms_Send_IsStoredAsSentInThePhonesSmsTable()
        {
            var cmd = ConnectionMgr.GetInstance().GetCmdBuildService();
            int id = -1, type;
            // Sends to "10010" and expects the reply to hold the stored message's row.
            DataTable sent = Ask(cmd.BuildSMSSendCmd("10010", true, "sent from the PC", null, "", null, ref id), out type);
            Assert.Equal("2", Cell(sent, 0, 1));               // [_id, type, date, thread_id]

            TableQueryModel sms = AndroidDataTables.SMSList;
            // Looks the message up again by the _id the send returned; columns 1, 6 and 8 of the
            // SMS projection must hold the number, the type "2" and the text.
            DataTable row = Ask(ConnectionMgr.GetInstance().GetSQLBuildService().BuildQueryRawData(sms.URI, sms.QueryProjection,
                "_id = ?", new[] { Cell(sent, 0, 0) }, null, sms.QueryProjectionTypes, ref id), out type);
            Assert.Equal("10010", Cell(row, 0, 1));
            Assert.Equal("2", Cell(row, 0, 6));
            Assert.Equal("sent from the PC", Cell(row, 0, 8));
        }
    }
}
