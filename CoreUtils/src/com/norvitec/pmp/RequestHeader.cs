/*
 * Defines the RequestHeader protocol-buffer message (lite runtime) with four optional fields:
 * token, service URI, client, and a nested ContentRange. Each field has a has-flag that says
 * whether it was set, so unset and empty values differ. Instances are filled through the nested
 * Builder, which writes straight into the private fields of one message it owns. BuildPartial
 * hands that message out and detaches it from the builder. The static ParseFrom methods create a
 * builder, read the wire format tag by tag in MergeFrom(CodedInputStream), and build the result;
 * WriteTo and SerializedSize go the other way.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp
{
  public sealed class RequestHeader : Google.ProtocolBuffers.GeneratedMessageLite<RequestHeader, RequestHeader.Builder>
  {
    static RequestHeader()
    {
      // The shared default instance comes from an empty builder, so every has-flag is false and
      // every field holds the constructor's defaults.
      defaultInstance = new RequestHeader.Builder().BuildPartial();
      // The comparison result is discarded. The line only reads ProtocolV1.Descriptor, which runs
      // that class's static initialization when this type is initialized.
      object.ReferenceEquals((object) ProtocolV1.Descriptor, (object) null);
    }

    public RequestHeader()
    {
      // Unset strings read as "" rather than null, so the getters can be used without checking Has
      // first.
      this.token_ = "";
      this.serviceUri_ = "";
      this.client_ = "";
      this.contentRange_ = global::com.norvitec.pmp.ContentRange.DefaultInstance;
      // -1 marks the serialized size as not yet computed. SerializedSize fills it on first read.
      this.memoizedSerializedSize = -1;
    }

    public const int TokenFieldNumber = 1;
    private static readonly RequestHeader defaultInstance;
    public const int ServiceUriFieldNumber = 2;
    public const int ClientFieldNumber = 3;
    public const int ContentRangeFieldNumber = 4;
    private bool hasToken;
    private string token_;
    private bool hasServiceUri;
    private string serviceUri_;
    private bool hasClient;
    private string client_;
    private bool hasContentRange;
    private global::com.norvitec.pmp.ContentRange contentRange_;
    private int memoizedSerializedSize;

    public static RequestHeader.Builder CreateBuilder()
    {
      return new RequestHeader.Builder();
    }

    public override RequestHeader.Builder ToBuilder()
    {
      return CreateBuilder(this);
    }

    public override RequestHeader.Builder CreateBuilderForType()
    {
      return new RequestHeader.Builder();
    }

    public static RequestHeader.Builder CreateBuilder(RequestHeader prototype)
    {
      return new RequestHeader.Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Changes the message in place through result, so a message is not copied per setter call. The
    /// builder keeps the message only until BuildPartial.
    /// </summary>
    public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<RequestHeader, RequestHeader.Builder>
    {
      private RequestHeader result;

      protected override RequestHeader.Builder ThisBuilder
      {
        get
        {
          return this;
        }
      }

      public Builder()
      {
        this.result = new RequestHeader();
      }

      protected override RequestHeader MessageBeingBuilt
      {
        get
        {
          return this.result;
        }
      }

      public override RequestHeader.Builder Clear()
      {
        // Discards the old message, built or not. This is the only way to give a builder a new
        // message after BuildPartial has taken its own.
        this.result = new RequestHeader();
        return this;
      }

      public override RequestHeader.Builder Clone()
      {
        // Copies by merging the current values into a fresh builder. The two builders then set
        // fields independently, although both refer to the same ContentRange object.
        return new RequestHeader.Builder().MergeFrom(this.result);
      }

      public override RequestHeader DefaultInstanceForType
      {
        get
        {
          return com.norvitec.pmp.RequestHeader.DefaultInstance;
        }
      }

      public override RequestHeader BuildPartial()
      {
        if (this.result == null)
        {
          throw new System.InvalidOperationException("build() has already been called on this Builder");
        }
        // The message is returned as is, without an initialization check. Nulling result means the
        // builder can no longer change the message it handed out, and a second call throws.
        RequestHeader returnMe = this.result;
        this.result = null;
        return returnMe;
      }

      public override RequestHeader.Builder MergeFrom(Google.ProtocolBuffers.IMessageLite other)
      {
        if (other is RequestHeader)
        {
          return MergeFrom((RequestHeader) other);
        }
        else
        {
          base.MergeFrom(other);
          return this;
        }
      }

      public override RequestHeader.Builder MergeFrom(RequestHeader other)
      {
        // This is a reference comparison. Merging the shared default instance sets no fields, so
        // it returns at once.
        if (other == global::com.norvitec.pmp.RequestHeader.DefaultInstance) return this;
        // Scalar fields from other overwrite this builder's values only where other has them set.
        // Fields unset in other are left unchanged.
        if (other.HasToken)
        {
          Token = other.Token;
        }
        if (other.HasServiceUri)
        {
          ServiceUri = other.ServiceUri;
        }
        if (other.HasClient)
        {
          Client = other.Client;
        }
        if (other.HasContentRange)
        {
          // The nested message is merged field by field rather than replaced (see
          // MergeContentRange).
          MergeContentRange(other.ContentRange);
        }
        return this;
      }

      public override RequestHeader.Builder MergeFrom(pb::CodedInputStream input)
      {
        return MergeFrom(input, Google.ProtocolBuffers.ExtensionRegistry.Empty);
      }

      public override RequestHeader.Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry)
      {
        while (true)
        {
          uint tag = input.ReadTag();
          // A tag is the field number shifted left by 3, OR'd with the wire type. Length-delimited
          // fields use wire type 2, so field 1 gives 1<<3|2 = 10, and fields 2, 3 and 4 give 18,
          // 26 and 34.
          switch (tag)
          {
            // ReadTag returns 0 at the end of the input, which ends a top-level message.
            case 0:
            {
              return this;
            }
            default:
            {
              // An end-group tag ends the message when it is read as a group inside another
              // message. Any other unrecognized tag is handed to ParseUnknownField so the stream
              // stays aligned.
              if (pb::WireFormat.IsEndGroupTag(tag))
              {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              continue;
            }
            case 10:
            {
              Token = input.ReadString();
              continue;
            }
            case 18:
            {
              ServiceUri = input.ReadString();
              continue;
            }
            case 26:
            {
              Client = input.ReadString();
              continue;
            }
            case 34:
            {
              // Any ContentRange already present is loaded into the sub-builder first. As a
              // result, repeated occurrences of field 4 in one input combine instead of the last
              // one winning.
              global::com.norvitec.pmp.ContentRange.Builder subBuilder = global::com.norvitec.pmp.ContentRange.CreateBuilder();
              if (HasContentRange) {
                subBuilder.MergeFrom(ContentRange);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              ContentRange = subBuilder.BuildPartial();
              continue;
            }
          }
        }
      }

      public bool HasToken
      {
        get
        {
          return result.HasToken;
        }
      }

      public string Token
      {
        get
        {
          return result.Token;
        }
        set
        {
          SetToken(value);
        }
      }

      public RequestHeader.Builder SetToken(string value)
      {
        // Null is rejected. To unset a field, use ClearToken, which restores "" and the false
        // flag.
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull((object) value, "value");
        result.hasToken = true;
        result.token_ = value;
        return this;
      }

      public RequestHeader.Builder ClearToken()
      {
        result.hasToken = false;
        // The value is reset as well as the flag, so Token reads as "" again, just like on a new
        // message.
        result.token_ = "";
        return this;
      }

      public bool HasServiceUri
      {
        get
        {
          return result.HasServiceUri;
        }
      }

      public string ServiceUri
      {
        get
        {
          return result.ServiceUri;
        }
        set
        {
          SetServiceUri(value);
        }
      }

      /// <summary>
      /// Same contract as SetToken: null throws, and any other string (including "") marks the
      /// field as present.
      /// </summary>
      public RequestHeader.Builder SetServiceUri(string value)
      {
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull((object) value, "value");
        result.hasServiceUri = true;
        result.serviceUri_ = value;
        return this;
      }

      public RequestHeader.Builder ClearServiceUri()
      {
        result.hasServiceUri = false;
        result.serviceUri_ = "";
        return this;
      }

      public bool HasClient
      {
        get
        {
          return result.HasClient;
        }
      }

      public string Client
      {
        get
        {
          return result.Client;
        }
        set
        {
          SetClient(value);
        }
      }

      /// <summary>
      /// Same contract as SetToken, applied to the client field.
      /// </summary>
      public RequestHeader.Builder SetClient(string value)
      {
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull((object) value, "value");
        result.hasClient = true;
        result.client_ = value;
        return this;
      }

      public RequestHeader.Builder ClearClient()
      {
        result.hasClient = false;
        result.client_ = "";
        return this;
      }

      public bool HasContentRange
      {
        get
        {
          return result.HasContentRange;
        }
      }

      public global::com.norvitec.pmp.ContentRange ContentRange
      {
        get
        {
          return result.ContentRange;
        }
        set
        {
          SetContentRange(value);
        }
      }

      public RequestHeader.Builder SetContentRange(global::com.norvitec.pmp.ContentRange value)
      {
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull((object) value, "value");
        result.hasContentRange = true;
        result.contentRange_ = value;
        return this;
      }

      public RequestHeader.Builder SetContentRange(global::com.norvitec.pmp.ContentRange.Builder builderForValue)
      {
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull((object) builderForValue, "builderForValue");
        result.hasContentRange = true;
        // The sub-builder is built here, so it is consumed. Later changes through that sub-builder
        // cannot reach this message.
        result.contentRange_ = builderForValue.Build();
        return this;
      }

      public RequestHeader.Builder MergeContentRange(global::com.norvitec.pmp.ContentRange value)
      {
        Google.ProtocolBuffers.ThrowHelper.ThrowIfNull((object) value, "value");
        // Merging happens only when a real, non-default value is already present. Otherwise the
        // incoming value is stored by reference. For example, on a fresh builder the passed
        // ContentRange itself becomes the field.
        if (result.HasContentRange &&
            result.contentRange_ != global::com.norvitec.pmp.ContentRange.DefaultInstance)
        {
          // Builds a merged copy. Fields set in value override those of the current range, and its
          // other fields are kept.
          result.contentRange_ = global::com.norvitec.pmp.ContentRange.CreateBuilder(result.contentRange_).MergeFrom(value).BuildPartial();
        }
        else
        {
          result.contentRange_ = value;
        }
        // Set after either branch, so merging into an unset field also marks it present.
        result.hasContentRange = true;
        return this;
      }

      public RequestHeader.Builder ClearContentRange()
      {
        result.hasContentRange = false;
        // Resets to the nested type's shared default instance rather than null, so ContentRange
        // never reads as null.
        result.contentRange_ = global::com.norvitec.pmp.ContentRange.DefaultInstance;
        return this;
      }
    }

    public override RequestHeader DefaultInstanceForType
    {
      get { return DefaultInstance; }
    }

    protected override RequestHeader ThisMessage
    {
      get { return this; }
    }

    public static RequestHeader DefaultInstance
    {
      get { return defaultInstance; }
    }

    public bool HasToken
    {
      get { return hasToken; }
    }
    public string Token
    {
      get { return token_; }
    }

    public bool HasServiceUri
    {
      get { return hasServiceUri; }
    }
    public string ServiceUri
    {
      get { return serviceUri_; }
    }

    public bool HasClient
    {
      get { return hasClient; }
    }
    public string Client
    {
      get { return client_; }
    }

    public bool HasContentRange
    {
      get { return hasContentRange; }
    }
    public global::com.norvitec.pmp.ContentRange ContentRange
    {
      get { return contentRange_; }
    }

    /// <summary>
    /// The strings are always acceptable. Only a set ContentRange that is itself uninitialized can
    /// make the header uninitialized.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (HasContentRange) {
          if (!ContentRange.IsInitialized) return false;
        }
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output)
    {
      // Reading SerializedSize first computes and caches the sizes of this message and its nested
      // ContentRange. WriteMessage can then write the length prefix from the cached value.
      int _ = SerializedSize;
      // Fields are written in ascending field-number order, and only those whose has-flag is set.
      // An unset field takes no bytes.
      if (HasToken) {
        output.WriteString(1, Token);
      }
      if (HasServiceUri) {
        output.WriteString(2, ServiceUri);
      }
      if (HasClient) {
        output.WriteString(3, Client);
      }
      if (HasContentRange) {
        output.WriteMessage(4, ContentRange);
      }
    }
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // The cache is filled once and never reset. That fits a message whose fields no longer
        // change after BuildPartial.
        if (size != -1) return size;
        
        size = 0;
        if (HasToken) {
          // Each Compute*Size includes the tag and, for strings and messages, the length prefix
          // along with the payload.
          size += pb::CodedOutputStream.ComputeStringSize(1, Token);
        }
        if (HasServiceUri) {
          size += pb::CodedOutputStream.ComputeStringSize(2, ServiceUri);
        }
        if (HasClient) {
          size += pb::CodedOutputStream.ComputeStringSize(3, Client);
        }
        if (HasContentRange) {
          size += pb::CodedOutputStream.ComputeMessageSize(4, ContentRange);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // Starts from the type's hash and XORs in each set field. Messages that are equal by Equals
      // have the same set fields and values, so they hash the same.
      int hash = GetType().GetHashCode();
      if (hasToken) hash ^= token_.GetHashCode();
      if (hasServiceUri) hash ^= serviceUri_.GetHashCode();
      if (hasClient) hash ^= client_.GetHashCode();
      if (hasContentRange) hash ^= contentRange_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj)
    {
      RequestHeader other = obj as RequestHeader;
      if (other == null) return false;
      // A field counts as different if one side has it set and the other does not, even when both
      // values are "". Values are compared only when both sides have the field set.
      if (hasToken != other.hasToken ||
          (hasToken && !token_.Equals(other.token_))) return false;
      if (hasServiceUri != other.hasServiceUri ||
          (hasServiceUri && !serviceUri_.Equals(other.serviceUri_))) return false;
      if (hasClient != other.hasClient ||
          (hasClient && !client_.Equals(other.client_))) return false;
      if (hasContentRange != other.hasContentRange ||
          (hasContentRange && !contentRange_.Equals(other.contentRange_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer)
    {
      // Prints under the snake_case field names. PrintField receives the has-flag, so it can
      // decide how to treat an unset field.
      PrintField("token", hasToken, token_, writer);
      PrintField("service_uri", hasServiceUri, serviceUri_, writer);
      PrintField("client", hasClient, client_, writer);
      PrintField("content_range", hasContentRange, contentRange_, writer);
    }

    #region MessageLite Parsing Methods
    public static RequestHeader ParseFrom(pb::ByteString data)
    {
      // Every overload follows the same path: a new builder reads the whole input through
      // MergeFrom, and BuildParsed finishes it. The casts recover the concrete Builder type from
      // the base-class merge methods.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static RequestHeader ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry)
    {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static RequestHeader ParseFrom(byte[] data)
    {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static RequestHeader ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry)
    {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static RequestHeader ParseFrom(global::System.IO.Stream input)
    {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static RequestHeader ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry)
    {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static RequestHeader ParseDelimitedFrom(global::System.IO.Stream input)
    {
      // Reads a length prefix first and then that many bytes as one message, so several messages
      // can be read one after another from a single stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static RequestHeader ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry)
    {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static RequestHeader ParseFrom(pb::CodedInputStream input)
    {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static RequestHeader ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry)
    {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
  }
  
}
