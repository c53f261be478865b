/*
 * Builds and parses the protobuf messages of the phone's backup/restore and Wi-Fi exchange the way
 * the program's client does. Requests are framed as a 4-byte message id, a 4-byte command value
 * and then the Request bytes. Replies come as a 4-byte id followed by a Response whose body
 * content is parsed again according to its content type. The last two tests pin wire rules: fields
 * the schema does not know are skipped, and a negative int32 uses ten varint bytes and still reads
 * back.
 */
using System;
using System.IO;
using System.Text;
using com.norvitec.pmp;
using com.norvitec.pmp.brservice;
using CoreUtils.Common;
using CoreUtils.Consts.protobuf;
using Google.ProtocolBuffers;
using Xunit;

namespace DALMEVIA.Tests.Core
{
    /// <summary>
    /// The protobuf exchange with the phone's backup/restore and Wi-Fi services: a Request framed
    /// as the main program's BrServiceClient sends it, a Response read back as its OnDataReceived reads it, and
    /// two wire rules those jobs rest on.
    /// </summary>
    public class ProtobufTests
    {
        [Fact]
        public void SpecRequest_FramedAsBrServiceClientSendsIt_ReadsBack()
        {
            // BrServiceClient.BuildSpecRequest + PackRequest: [msgId][8888][Request].
            RequestHeader header = RequestHeader.CreateBuilder().SetToken("7").SetServiceUri("pmp://br/startSpec")
                .SetClient("DA_PC_" + Convert.ToBase64String(Encoding.UTF8.GetBytes("00-11-22-33-44-55"))).Build();
            // The spec travels as serialized bytes inside a KeyValue parameter, not as its own
            // field.
            BRSpec spec = BRSpec.CreateBuilder().SetType(BRServiceType.BACKUP).Build();
            RequestBody body = RequestBody.CreateBuilder()
                .AddParameters(KeyValue.CreateBuilder().SetKey("file_name").SetValue(ByteString.CopyFromUtf8("b.zip")).Build())
                .AddParameters(KeyValue.CreateBuilder().SetKey("brspec").SetValue(spec.ToByteString()).Build())
                .Build();
            // Parameter order matters to the reader: index 0 is the file name and index 1 the
            // spec.
            Request request = Request.CreateBuilder().SetHeader(header).SetBody(body).Build();
            MemoryStream frame = new MemoryStream();
            // First the message id as 4 bytes, then the command value, then the protobuf payload
            // with no length prefix.
            frame.Write(TypeConvert.Int2Bytes(7), 0, 4);
            frame.Write(TypeConvert.Int2Bytes(PmpCommandHeader.WIFI_AUTO_CONNECT), 0, 4);
            byte[] payload = request.ToByteArray();
            frame.Write(payload, 0, payload.Length);

            byte[] sent = frame.ToArray();
            // The second int of the frame must read back as 8888.
            Assert.Equal(8888, TypeConvert.Bytes2Int(sent, 4));
            // Drops the 8-byte prefix so that only the Request bytes are parsed.
            byte[] wire = new byte[sent.Length - 8];
            Buffer.BlockCopy(sent, 8, wire, 0, wire.Length);
            Request read = Request.ParseFrom(wire);
            // Generated messages compare by value, so this checks the round trip field by field.
            Assert.Equal(request, read);
            Assert.Equal("pmp://br/startSpec", read.Header.ServiceUri);
            Assert.Equal("b.zip", read.Body.GetParameters(0).Value.ToStringUtf8());
            // Parameter 1's bytes are parsed again as a BRSpec, the same nesting the builder used.
            Assert.Equal(BRServiceType.BACKUP, BRSpec.ParseFrom(read.Body.GetParameters(1).Value).Type);
        }

        [Fact]
        public void ProgressResponse_ReadAsBrServiceClientReadsIt()
        {
            // A negative StartId is included, so the round trip covers it as well.
            BRProgress progress = BRProgress.CreateBuilder()
                .AddItem(BRProgressItem.CreateBuilder().SetType(BRItemType.SMS).SetStatus(BRProgressItem.Types.Status.RUNNING)
                    .SetAllCount(120).SetFinishedCount(45).SetStartId(-3L).Build())
                .SetStatus(BRProgress.Types.Status.RUNNING).SetType(BRServiceType.RESTORE).SetCurItemIndex(0).Build();
            Response response = Response.CreateBuilder()
                .SetHeader(ResponseHeader.CreateBuilder().SetToken("7").SetContentType("vnd.pmp.item/brprogress").SetStatusCode(StatusCode.OK).Build())
                .SetBody(ResponseBody.CreateBuilder().SetContent(progress.ToByteString()).Build())
                .Build();
            // SerializedSize sizes the buffer exactly: 4 id bytes plus the Response.
            byte[] reply = new byte[4 + response.SerializedSize];
            Buffer.BlockCopy(TypeConvert.Int2Bytes(7), 0, reply, 0, 4);
            Buffer.BlockCopy(response.ToByteArray(), 0, reply, 4, reply.Length - 4);

            // OnDataReceived: the message id, then the Response, then the content by its type.
            Assert.Equal(7, TypeConvert.Bytes2Int(reply, 0));
            byte[] data = new byte[reply.Length - 4];
            Buffer.BlockCopy(reply, 4, data, 0, data.Length);
            // The Response is parsed first; its ContentType then says that the body content is a
            // BRProgress.
            Response read = Response.ParseFrom(data);
            Assert.Equal(StatusCode.OK, read.Header.StatusCode);
            Assert.Equal("vnd.pmp.item/brprogress", read.Header.ContentType);
            BRProgress readProgress = BRProgress.ParseFrom(read.Body.Content.ToByteArray());
            Assert.Equal(progress, readProgress);
            Assert.Equal(45, readProgress.GetItem(0).FinishedCount);
        }

        [Fact]
        public void UnknownFieldsOfEveryWireType_AreSkipped()
        {
            // A phone with a newer schema: fields 6-9 (varint, fixed64, fixed32, group) come first.
            byte[] data = {
                0x30, 0x96, 0x01,
                0x39, 1, 2, 3, 4, 5, 6, 7, 8,
                0x45, 1, 2, 3, 4,
                0x4B, 0x08, 0x01, 0x4C,
                0x0A, 0x03, 0x28, 0x94, 0x03,          // header { status_code: 404 }
                0x12, 0x03, 0x0A, 0x01, 0x31 };        // body { content: "1" }
            // The leading fields are unknown to Response, one of them a group; the parser must
            // skip each of them and still read the header and the body after them.
            Response read = Response.ParseFrom(data);
            Assert.Equal(StatusCode.NotFound, read.Header.StatusCode);
            Assert.Equal("1", read.Body.Content.ToStringUtf8());
        }

        [Fact]
        public void NegativeInt32_IsTenByteVarint_AndReadsBack()
        {
            // ClientId "p" takes 3 bytes (tag, length, one character), so whatever follows is the
            // port field alone.
            Heartbeat beat = Heartbeat.CreateBuilder().SetClientId("p").SetPort(-2).Build();
            byte[] wire = beat.ToByteArray();
            byte[] port = new byte[wire.Length - 3];
            Buffer.BlockCopy(wire, 3, port, 0, port.Length);
            // One tag byte and ten varint bytes, because protobuf sign-extends a negative int32 to
            // 64 bits before encoding it.
            Assert.Equal(new byte[] { 0x18, 0xFE, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x01 }, port);
            Assert.Equal(-2, Heartbeat.ParseFrom(wire).Port);
        }
    }
}
