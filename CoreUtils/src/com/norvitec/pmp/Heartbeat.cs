/*
 * Holds a message of three optional fields that is serialized to protobuf wire bytes and parsed
 * back from them. A Builder owns a mutable instance: its setters mark each field present and store
 * the value, and BuildPartial or BuildParsed hands that instance out and drops the Builder's
 * reference to it. The presence flags drive the rest, because WriteTo, SerializedSize, Equals,
 * GetHashCode and PrintTo consider only fields whose flag is set. Parsing runs the Builder's
 * MergeFrom over the input tag by tag and then calls BuildParsed. IsInitialized is always true, so
 * well-formed input, even empty input, yields a message.
 */
using pb = global::Google.ProtocolBuffers;
namespace com.norvitec.pmp {
  #region Messages

  /// <summary>
  /// What a phone announces on the Wi-Fi discovery port, bare or as the content of a Response:
  /// 1 client_id, 2 client_name, 3 port (the TCP port the PC then connects to).
  /// </summary>
  public sealed class Heartbeat : pb::GeneratedMessageLite<Heartbeat, Heartbeat.Builder> {
    /// <summary>
    /// Shared empty message with no fields present; the Builder's MergeFrom(Heartbeat) returns at
    /// once when given it.
    /// </summary>
    private static readonly Heartbeat defaultInstance = new Builder().BuildPartial();
    public const int ClientIdFieldNumber = 1;
    private bool hasClientId;
    private string clientId_ = "";
    public bool HasClientId {
      get { return hasClientId; }
    }
    public string ClientId {
      get { return clientId_; }
    }

    public const int ClientNameFieldNumber = 2;
    private bool hasClientName;
    private string clientName_ = "";
    public bool HasClientName {
      get { return hasClientName; }
    }
    public string ClientName {
      get { return clientName_; }
    }

    public const int PortFieldNumber = 3;
    private bool hasPort;
    /// <summary>
    /// Reads 0 when absent; check HasPort to tell an explicit 0 from no port.
    /// </summary>
    private int port_;
    public bool HasPort {
      get { return hasPort; }
    }
    public int Port {
      get { return port_; }
    }

    public static Heartbeat DefaultInstance {
      get { return defaultInstance; }
    }

    public override Heartbeat DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override Heartbeat ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// No field is required, so BuildParsed never rejects a message for a missing field, and an
    /// empty byte array parses to a message with all three flags false.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (HasClientId) {
        output.WriteString(1, ClientId);
      }
      if (HasClientName) {
        output.WriteString(2, ClientName);
      }
      if (HasPort) {
        output.WriteInt32(3, Port);
      }
    }

    /// <summary>
    /// -1 means not yet computed; a built message is no longer reachable from its Builder, so the
    /// cached size cannot go stale.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasClientId) {
          // For a client_id of "abc" this adds a tag byte of 10, a length byte of 3 and three
          // bytes of UTF-8 text, which gives 5.
          size += pb::CodedOutputStream.ComputeStringSize(1, ClientId);
        }
        if (HasClientName) {
          size += pb::CodedOutputStream.ComputeStringSize(2, ClientName);
        }
        if (HasPort) {
          // The port is written as a varint, so 8080 costs the tag byte 24 plus two value bytes,
          // which gives 3; a negative value is sign-extended and takes ten value bytes.
          size += pb::CodedOutputStream.ComputeInt32Size(3, Port);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // Absent fields are left out of the hash, matching Equals, so equal messages always hash
      // alike.
      if (hasClientId) hash ^= clientId_.GetHashCode();
      if (hasClientName) hash ^= clientName_.GetHashCode();
      if (hasPort) hash ^= port_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      Heartbeat other = obj as Heartbeat;
      if (other == null) return false;
      if (hasClientId != other.hasClientId || (hasClientId && !clientId_.Equals(other.clientId_))) return false;
      if (hasClientName != other.hasClientName || (hasClientName && !clientName_.Equals(other.clientName_))) return false;
      // Presence must match as well, so an explicit port of 0 and an absent port are not equal,
      // though both read as 0.
      if (hasPort != other.hasPort || (hasPort && !port_.Equals(other.port_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("client_id", hasClientId, clientId_, writer);
      PrintField("client_name", hasClientName, clientName_, writer);
      PrintField("port", hasPort, port_, writer);
    }
    /// <summary>
    /// A fresh Builder merges the bytes, then BuildParsed returns the message; only an error while
    /// reading the bytes stops it.
    /// </summary>
    public static Heartbeat ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Heartbeat ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Heartbeat prototype) {
      return new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Reads the protocol descriptor only so that its static setup runs before Heartbeat is first
    /// used.
    /// </summary>
    static Heartbeat() {
      object.ReferenceEquals(global::com.norvitec.pmp.ProtocolV1.Descriptor, null);
    }
    public sealed class Builder : pb::GeneratedBuilderLite<Heartbeat, Builder> {
      /// <summary>
      /// The message under construction; BuildPartial sets this to null, so a second build throws.
      /// </summary>
      private Heartbeat result = new Heartbeat();
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {}

      protected override Heartbeat MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// A fresh instance replaces the old one, which also makes the Builder usable again after a
      /// build.
      /// </summary>
      public override Builder Clear() {
        result = new Heartbeat();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override Heartbeat DefaultInstanceForType {
        get { return global::com.norvitec.pmp.Heartbeat.DefaultInstance; }
      }

      public override Heartbeat BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        Heartbeat returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Heartbeat) {
          return MergeFrom((Heartbeat) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(Heartbeat other) {
        // The shared default has no fields present, so merging it would change nothing.
        if (other == global::com.norvitec.pmp.Heartbeat.DefaultInstance) return this;
        if (other.HasClientId) {
          ClientId = other.ClientId;
        }
        if (other.HasClientName) {
          ClientName = other.ClientName;
        }
        if (other.HasPort) {
          Port = other.Port;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // 10 and 18 are fields 1 and 2 (length-delimited), 24 is field 3 (varint).
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              // The break leaves only the switch; the loop then reads the next tag, so an unknown
              // field is skipped and parsing goes on until tag 0 or an end-group tag.
              break;
            }
            case 10: {
              // A repeated field number overwrites the earlier value, so the last occurrence wins.
              ClientId = input.ReadString();
              break;
            }
            case 18: {
              ClientName = input.ReadString();
              break;
            }
            case 24: {
              // No range check is made here, so any int32 read from the wire becomes the port.
              Port = input.ReadInt32();
              break;
            }
          }
        }
      }


      public string ClientId {
        get { return result.ClientId; }
        set { SetClientId(value); }
      }
      public Builder SetClientId(string value) {
        // Null is rejected; once set, the field stays present until Clear replaces the whole
        // message.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasClientId = true;
        result.clientId_ = value;
        return this;
      }

      public string ClientName {
        get { return result.ClientName; }
        set { SetClientName(value); }
      }
      public Builder SetClientName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasClientName = true;
        result.clientName_ = value;
        return this;
      }

      public int Port {
        get { return result.Port; }
        set { SetPort(value); }
      }
      /// <summary>
      /// Every int is accepted, and setting 0 still marks the port present, so it is written on the
      /// wire.
      /// </summary>
      public Builder SetPort(int value) {
        result.hasPort = true;
        result.port_ = value;
        return this;
      }
    }
  }

  #endregion

}
