/*
 * Serializes and parses a request made of two optional nested messages, a header and a body, each
 * tracked by its own presence flag. The Builder collects fields into one private Request, and
 * BuildPartial hands that object over and drops its reference, so a built message is not changed
 * again. Parsing reads tags in a loop and merges each nested message into what was already read,
 * and ParseFrom finishes through BuildParsed. WriteTo reads SerializedSize first, so the cached
 * size is filled before any field is written.
 */
using pb = global::Google.ProtocolBuffers;
namespace com.norvitec.pmp {
  #region Messages

  /// <summary>
  /// The request envelope the PC sends to the phone, the mirror of Response: 1 header, 2 body.
  /// </summary>
  public sealed class Request : pb::GeneratedMessageLite<Request, Request.Builder> {
    /// <summary>
    /// Built without the required check, so both presence flags are false and it serializes to zero
    /// bytes.
    /// </summary>
    private static readonly Request defaultInstance = new Builder().BuildPartial();
    public const int HeaderFieldNumber = 1;
    private bool hasHeader;
    /// <summary>
    /// An unset header reads as the shared empty RequestHeader rather than null.
    /// </summary>
    private com.norvitec.pmp.RequestHeader header_ = com.norvitec.pmp.RequestHeader.DefaultInstance;
    public bool HasHeader {
      get { return hasHeader; }
    }
    public com.norvitec.pmp.RequestHeader Header {
      get { return header_; }
    }

    public const int BodyFieldNumber = 2;
    private bool hasBody;
    private com.norvitec.pmp.RequestBody body_ = com.norvitec.pmp.RequestBody.DefaultInstance;
    public bool HasBody {
      get { return hasBody; }
    }
    public com.norvitec.pmp.RequestBody Body {
      get { return body_; }
    }

    public static Request DefaultInstance {
      get { return defaultInstance; }
    }

    public override Request DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override Request ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// Only a present header is checked for completeness. An absent header counts as complete, and
    /// the body's state does not affect the result here.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (HasHeader) {
          if (!Header.IsInitialized) return false;
        }
        return true;
      }
    }

    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (HasHeader) {
        output.WriteMessage(1, Header);
      }
      if (HasBody) {
        output.WriteMessage(2, Body);
      }
    }

    /// <summary>
    /// -1 marks the size as not yet computed. An empty Request caches a real size of 0.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasHeader) {
          // ComputeMessageSize counts the tag, the length prefix and the header's encoded bytes.
          size += pb::CodedOutputStream.ComputeMessageSize(1, Header);
        }
        if (HasBody) {
          size += pb::CodedOutputStream.ComputeMessageSize(2, Body);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // Fields join the hash only when present, which matches Equals, so equal requests hash
      // alike.
      if (hasHeader) hash ^= Header.GetHashCode();
      if (hasBody) hash ^= Body.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      Request other = obj as Request;
      if (other == null) return false;
      // Presence is part of equality. A request holding an explicitly set empty header differs
      // from one with no header.
      if (hasHeader != other.hasHeader || (hasHeader && !Header.Equals(other.Header))) return false;
      if (hasBody != other.hasBody || (hasBody && !Body.Equals(other.Body))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("header", hasHeader, Header, writer);
      PrintField("body", hasBody, Body, writer);
    }
    public static Request ParseFrom(pb::ByteString data) {
      // BuildParsed checks IsInitialized, so an incomplete header in the input makes parsing
      // throw.
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Request ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Request prototype) {
      return new Builder().MergeFrom(prototype);
    }

    static Request() {
      object.ReferenceEquals(global::com.norvitec.pmp.ProtocolV1.Descriptor, null);
    }
    public sealed class Builder : pb::GeneratedBuilderLite<Request, Builder> {
      /// <summary>
      /// BuildPartial sets this to null, and after that any setter fails until Clear creates a new
      /// Request.
      /// </summary>
      private Request result = new Request();
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {}

      protected override Request MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new Request();
        return this;
      }

      /// <summary>
      /// Merging copies only present fields. Nested messages are shared with the clone, because
      /// merging into an empty builder stores them as they are.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override Request DefaultInstanceForType {
        get { return global::com.norvitec.pmp.Request.DefaultInstance; }
      }

      public override Request BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        Request returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Request) {
          return MergeFrom((Request) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(Request other) {
        // Merging the shared empty instance changes nothing, so it returns early.
        if (other == global::com.norvitec.pmp.Request.DefaultInstance) return this;
        if (other.HasHeader) {
          // The header is merged into an existing header rather than replacing it, unlike
          // SetHeader.
          MergeHeader(other.Header);
        }
        if (other.HasBody) {
          MergeBody(other.Body);
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // 10 is field 1 and 18 is field 2, both length-delimited.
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
              break;
            }
            case 10: {
              // If a header was read earlier, the new occurrence is merged into a copy of it, so a
              // header split over several tag-10 fields ends up as one message. BuildPartial is
              // used, so an incomplete nested header is not rejected at this point.
              com.norvitec.pmp.RequestHeader.Builder subBuilder = com.norvitec.pmp.RequestHeader.CreateBuilder();
              if (HasHeader) {
                subBuilder.MergeFrom(Header);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Header = subBuilder.BuildPartial();
              break;
            }
            case 18: {
              com.norvitec.pmp.RequestBody.Builder subBuilder = com.norvitec.pmp.RequestBody.CreateBuilder();
              if (HasBody) {
                subBuilder.MergeFrom(Body);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              Body = subBuilder.BuildPartial();
              break;
            }
          }
        }
      }


      public bool HasHeader {
        get { return result.HasHeader; }
      }
      public com.norvitec.pmp.RequestHeader Header {
        get { return result.Header; }
        set { SetHeader(value); }
      }
      public Builder SetHeader(com.norvitec.pmp.RequestHeader value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasHeader = true;
        result.header_ = value;
        return this;
      }
      public Builder MergeHeader(com.norvitec.pmp.RequestHeader value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // Merges field by field only when a non-default header is already present. An absent or
        // default header is simply replaced, so merging into an empty builder stores value itself.
        // Either way, the header then counts as present.
        if (result.HasHeader &&
            result.header_ != com.norvitec.pmp.RequestHeader.DefaultInstance) {
            result.header_ = com.norvitec.pmp.RequestHeader.CreateBuilder(result.header_).MergeFrom(value).BuildPartial();
        } else {
          result.header_ = value;
        }
        result.hasHeader = true;
        return this;
      }

      public bool HasBody {
        get { return result.HasBody; }
      }
      public com.norvitec.pmp.RequestBody Body {
        get { return result.Body; }
        set { SetBody(value); }
      }
      public Builder SetBody(com.norvitec.pmp.RequestBody value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasBody = true;
        result.body_ = value;
        return this;
      }
      public Builder MergeBody(com.norvitec.pmp.RequestBody value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // Same rule as MergeHeader: a present non-default body is rebuilt from both messages, and
        // otherwise value is stored as it is.
        if (result.HasBody &&
            result.body_ != com.norvitec.pmp.RequestBody.DefaultInstance) {
            result.body_ = com.norvitec.pmp.RequestBody.CreateBuilder(result.body_).MergeFrom(value).BuildPartial();
        } else {
          result.body_ = value;
        }
        result.hasBody = true;
        return this;
      }
    }
  }

  #endregion

}
