/*
 * Holds an immutable protocol-buffer response header with five optional fields: a token, a content
 * type, a content length, a nested content range and a status code. Each field has a presence
 * flag. A nested Builder fills one private instance, either through its setters or by reading wire
 * tags from a CodedInputStream in MergeFrom. BuildPartial then detaches that instance, so the
 * builder needs Clear before it can build again. Serialization, size, equality, hashing and
 * printing all consult the presence flags. A static constructor creates the shared empty default
 * instance that merges compare against.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp {
  public sealed partial class ResponseHeader : pb::GeneratedMessageLite<ResponseHeader, ResponseHeader.Builder> {
    /// <summary>
    /// Built once in the static constructor with no presence flag set. Builder.MergeFrom compares
    /// against it by reference to skip a merge that would add nothing.
    /// </summary>
    private static readonly ResponseHeader defaultInstance;
    public static ResponseHeader DefaultInstance {
      get {
        return defaultInstance;
      }
    }

    public override ResponseHeader DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override ResponseHeader ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// These numbers are the ones written on the wire, where a tag is (field number &lt;&lt; 3) |
    /// wire type. Field 1 as a length-delimited string therefore appears as tag 10 in MergeFrom.
    /// </summary>
    public const int TokenFieldNumber = 1;
    /// <summary>
    /// The flag, not the value, decides whether the field exists, so an explicitly set empty string
    /// differs from an absent token.
    /// </summary>
    private bool hasToken;
    private string token_ = "";
    public bool HasToken {
      get { return hasToken; }
    }
    public string Token {
      get { return token_; }
    }

    public const int ContentTypeFieldNumber = 2;
    private bool hasContentType;
    private string contentType_ = "";
    public bool HasContentType {
      get { return hasContentType; }
    }
    public string ContentType {
      get { return contentType_; }
    }

    public const int ContentLengthFieldNumber = 3;
    private bool hasContentLength;
    private long contentLength_;
    public bool HasContentLength {
      get { return hasContentLength; }
    }
    public long ContentLength {
      get { return contentLength_; }
    }

    public const int ContentRangeFieldNumber = 4;
    private bool hasContentRange;
    /// <summary>
    /// Starts as the nested type's default instance, so the getter returns a usable object even
    /// when HasContentRange is false.
    /// </summary>
    private global::com.norvitec.pmp.ContentRange contentRange_ = global::com.norvitec.pmp.ContentRange.DefaultInstance;
    public bool HasContentRange {
      get { return hasContentRange; }
    }
    public global::com.norvitec.pmp.ContentRange ContentRange {
      get { return contentRange_; }
    }

    public const int StatusCodeFieldNumber = 5;
    private bool hasStatusCode;
    /// <summary>
    /// An absent status also reads as OK, but HasStatusCode stays false. So an unset code and an
    /// explicit OK compare unequal, and only the explicit one is serialized.
    /// </summary>
    private global::com.norvitec.pmp.StatusCode statusCode_ = global::com.norvitec.pmp.StatusCode.OK;
    public bool HasStatusCode {
      get { return hasStatusCode; }
    }
    public global::com.norvitec.pmp.StatusCode StatusCode {
      get { return statusCode_; }
    }

    /// <summary>
    /// Only the nested range can make this message uninitialized; none of the scalar fields is
    /// required.
    /// </summary>
    public override bool IsInitialized {
      get {
        if (HasContentRange) {
          if (!ContentRange.IsInitialized) return false;
        }
        return true;
      }
    }

    /// <summary>
    /// Reading SerializedSize first fills the size cache before any field is written; fields are
    /// then emitted in field-number order, present ones only.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (HasToken) {
        output.WriteString(1, Token);
      }
      if (HasContentType) {
        output.WriteString(2, ContentType);
      }
      if (HasContentLength) {
        output.WriteInt64(3, ContentLength);
      }
      if (HasContentRange) {
        output.WriteMessage(4, ContentRange);
      }
      if (HasStatusCode) {
        // The enum goes out as its integer value in varint form, the same form MergeFrom reads
        // back with ReadEnum.
        output.WriteEnum(5, (int) StatusCode);
      }
    }

    /// <summary>
    /// -1 marks "not yet computed", since a real size is never negative. The cache is never reset,
    /// so it assumes the fields no longer change after the first read.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        // Example: with only Token "ab" present, the size is 1 tag byte + 1 length byte + 2 bytes
        // of text = 4, and that 4 is cached for later calls.
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (HasToken) {
          size += pb::CodedOutputStream.ComputeStringSize(1, Token);
        }
        if (HasContentType) {
          size += pb::CodedOutputStream.ComputeStringSize(2, ContentType);
        }
        if (HasContentLength) {
          // Int64 uses a plain varint, so a negative length costs ten bytes plus the tag byte.
          size += pb::CodedOutputStream.ComputeInt64Size(3, ContentLength);
        }
        if (HasContentRange) {
          size += pb::CodedOutputStream.ComputeMessageSize(4, ContentRange);
        }
        if (HasStatusCode) {
          size += pb::CodedOutputStream.ComputeEnumSize(5, (int) StatusCode);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      // Seeding with the type's hash and XOR-ing only present fields keeps the hash consistent
      // with Equals, which also ignores absent fields.
      int hash = GetType().GetHashCode();
      if (hasToken) hash ^= token_.GetHashCode();
      if (hasContentType) hash ^= contentType_.GetHashCode();
      if (hasContentLength) hash ^= contentLength_.GetHashCode();
      if (hasContentRange) hash ^= contentRange_.GetHashCode();
      if (hasStatusCode) hash ^= statusCode_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      ResponseHeader other = obj as ResponseHeader;
      if (other == null) return false;
      // Presence must match first; values are compared only when both sides have the field. Two
      // absent fields are therefore equal whatever their stored defaults.
      if (hasToken != other.hasToken || (hasToken && !token_.Equals(other.token_))) return false;
      if (hasContentType != other.hasContentType || (hasContentType && !contentType_.Equals(other.contentType_))) return false;
      if (hasContentLength != other.hasContentLength || (hasContentLength && !contentLength_.Equals(other.contentLength_))) return false;
      if (hasContentRange != other.hasContentRange || (hasContentRange && !contentRange_.Equals(other.contentRange_))) return false;
      if (hasStatusCode != other.hasStatusCode || (hasStatusCode && !statusCode_.Equals(other.statusCode_))) return false;
      return true;
    }

    /// <summary>
    /// Passes the text-format field names with each presence flag, in field-number order.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("token", hasToken, token_, writer);
      PrintField("content_type", hasContentType, contentType_, writer);
      PrintField("content_length", hasContentLength, contentLength_, writer);
      PrintField("content_range", hasContentRange, contentRange_, writer);
      PrintField("status_code", hasStatusCode, statusCode_, writer);
    }
    
    #region MessageLite methods
    /// <summary>
    /// Every ParseFrom overload creates a fresh Builder, merges the whole input into it, and
    /// finishes with BuildParsed, so no builder outlives the call.
    /// </summary>
    public static ResponseHeader ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ResponseHeader ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ResponseHeader ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ResponseHeader ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ResponseHeader ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ResponseHeader ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// The delimited variants first read a varint length prefix, which lets several messages follow
    /// one another on the same stream.
    /// </summary>
    public static ResponseHeader ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static ResponseHeader ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static ResponseHeader ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ResponseHeader ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Copies this message's present fields into a new builder through MergeFrom; this message
    /// stays unchanged.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ResponseHeader prototype) {
      return new Builder().MergeFrom(prototype);
    }
    #endregion
    
    /// <summary>
    /// The default instance comes from BuildPartial on an empty builder. The discarded
    /// ReferenceEquals only reads ProtocolV1.Descriptor, which forces that class's static setup to
    /// run first.
    /// </summary>
    static ResponseHeader() {
      defaultInstance = new Builder().BuildPartial();
      object.ReferenceEquals(global::com.norvitec.pmp.ProtocolV1.Descriptor, null);
    }
  }
  
  #region Builder
  public sealed partial class ResponseHeader : pb::GeneratedMessageLite<ResponseHeader, ResponseHeader.Builder> {
    public sealed class Builder : pb::GeneratedBuilderLite<ResponseHeader, Builder> {
      /// <summary>
      /// The message under construction. BuildPartial sets it to null, and that null is how a
      /// second build is detected.
      /// </summary>
      private ResponseHeader result;

      protected override global::com.norvitec.pmp.ResponseHeader.Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = new ResponseHeader();
      }

      protected override global::com.norvitec.pmp.ResponseHeader MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// Replaces the instance rather than resetting its fields, so a message handed out earlier
      /// shares nothing with the builder. This also re-arms a builder after BuildPartial.
      /// </summary>
      public override Builder Clear() {
        result = new ResponseHeader();
        return this;
      }

      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override global::com.norvitec.pmp.ResponseHeader DefaultInstanceForType {
        get { return global::com.norvitec.pmp.ResponseHeader.DefaultInstance; }
      }

      /// <summary>
      /// Returns the object itself without copying, then drops the builder's reference so later
      /// setters cannot alter the returned message.
      /// </summary>
      public override global::com.norvitec.pmp.ResponseHeader BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        global::com.norvitec.pmp.ResponseHeader returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is global::com.norvitec.pmp.ResponseHeader) {
          return MergeFrom((global::com.norvitec.pmp.ResponseHeader) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(global::com.norvitec.pmp.ResponseHeader other) {
        // The reference check against the default instance is a shortcut; merging an empty message
        // would change nothing anyway.
        if (other == global::com.norvitec.pmp.ResponseHeader.DefaultInstance) return this;
        // Present scalars in other overwrite this builder's values, and the range merges field by
        // field. Fields absent in other leave existing values untouched.
        if (other.HasToken) {
          Token = other.Token;
        }
        if (other.HasContentType) {
          ContentType = other.ContentType;
        }
        if (other.HasContentLength) {
          ContentLength = other.ContentLength;
        }
        if (other.HasContentRange) {
          MergeContentRange(other.ContentRange);
        }
        if (other.HasStatusCode) {
          StatusCode = other.StatusCode;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tag after tag until the input ends or an end-group tag closes the enclosing group.
      /// Each known tag sets its field through the builder's setters, so presence flags follow.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // ReadTag yields 0 at the end of the input, which ends this message.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag means this message was read as a group and its body is over. Any
              // other unknown tag is skipped via ParseUnknownField, so newer senders' extra fields
              // do not break parsing.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // Tag 10 is field 1 with wire type 2 (length-delimited). Likewise 18 is field 2, 24 is
            // field 3 as a varint, 34 is field 4 as a nested message, and 40 is field 5 as a
            // varint.
            case 10: {
              Token = input.ReadString();
              break;
            }
            case 18: {
              ContentType = input.ReadString();
              break;
            }
            case 24: {
              ContentLength = input.ReadInt64();
              break;
            }
            case 34: {
              // A repeated field 4 merges into the range already read instead of replacing it, as
              // protocol buffers require for embedded messages.
              global::com.norvitec.pmp.ContentRange.Builder subBuilder = global::com.norvitec.pmp.ContentRange.CreateBuilder();
              if (HasContentRange) {
                subBuilder.MergeFrom(ContentRange);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial is used so an incomplete nested range is still stored; IsInitialized
              // reports it later.
              ContentRange = subBuilder.BuildPartial();
              break;
            }
            case 40: {
              int rawValue = input.ReadEnum();
              // An undefined enum number is dropped, and status and its flag keep their previous
              // state. Example: raw value 999, if StatusCode defines no such member, leaves
              // HasStatusCode unchanged.
              if (global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.StatusCode), rawValue)) {
                StatusCode = (global::com.norvitec.pmp.StatusCode) rawValue;
              }
              break;
            }
          }
        }
      }


      /// <summary>
      /// The builder's getters read straight from the pending message, so they reflect every setter
      /// and merge done so far.
      /// </summary>
      public bool HasToken {
        get { return result.HasToken; }
      }
      public string Token {
        get { return result.Token; }
        set { SetToken(value); }
      }
      public Builder SetToken(string value) {
        // Null is rejected. To make the field absent, use ClearToken, which drops the flag and
        // restores "".
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasToken = true;
        result.token_ = value;
        return this;
      }
      public Builder ClearToken() {
        result.hasToken = false;
        result.token_ = "";
        return this;
      }

      public bool HasContentType {
        get { return result.HasContentType; }
      }
      public string ContentType {
        get { return result.ContentType; }
        set { SetContentType(value); }
      }
      /// <summary>
      /// Same contract as SetToken: null throws, and the empty string counts as present.
      /// </summary>
      public Builder SetContentType(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasContentType = true;
        result.contentType_ = value;
        return this;
      }
      public Builder ClearContentType() {
        result.hasContentType = false;
        result.contentType_ = "";
        return this;
      }

      public bool HasContentLength {
        get { return result.HasContentLength; }
      }
      public long ContentLength {
        get { return result.ContentLength; }
        set { SetContentLength(value); }
      }
      /// <summary>
      /// Any long is accepted, negatives included; no range check applies here.
      /// </summary>
      public Builder SetContentLength(long value) {
        result.hasContentLength = true;
        result.contentLength_ = value;
        return this;
      }
      public Builder ClearContentLength() {
        result.hasContentLength = false;
        result.contentLength_ = 0L;
        return this;
      }

      public bool HasContentRange {
        get { return result.HasContentRange; }
      }
      public global::com.norvitec.pmp.ContentRange ContentRange {
        get { return result.ContentRange; }
        set { SetContentRange(value); }
      }
      public Builder SetContentRange(global::com.norvitec.pmp.ContentRange value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasContentRange = true;
        result.contentRange_ = value;
        return this;
      }
      /// <summary>
      /// Build detaches the nested builder's message, so that builder must be cleared before reuse.
      /// Build also enforces the range's own initialization, unlike the parse path, which uses
      /// BuildPartial.
      /// </summary>
      public Builder SetContentRange(global::com.norvitec.pmp.ContentRange.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.hasContentRange = true;
        result.contentRange_ = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Merges field by field only when a non-default range is already present. Otherwise the
      /// passed object is stored as is, so merging into an empty header simply adopts value.
      /// </summary>
      public Builder MergeContentRange(global::com.norvitec.pmp.ContentRange value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        if (result.HasContentRange &&
            result.contentRange_ != global::com.norvitec.pmp.ContentRange.DefaultInstance) {
            // Example: if the present range has one field set and value sets another, the rebuilt
            // range carries both, and value's fields win where both are set.
            result.contentRange_ = global::com.norvitec.pmp.ContentRange.CreateBuilder(result.contentRange_).MergeFrom(value).BuildPartial();
        } else {
          result.contentRange_ = value;
        }
        result.hasContentRange = true;
        return this;
      }
      /// <summary>
      /// The range goes back to its default instance, so ContentRange still returns a usable object
      /// after clearing.
      /// </summary>
      public Builder ClearContentRange() {
        result.hasContentRange = false;
        result.contentRange_ = global::com.norvitec.pmp.ContentRange.DefaultInstance;
        return this;
      }

      public bool HasStatusCode {
        get { return result.HasStatusCode; }
      }
      public global::com.norvitec.pmp.StatusCode StatusCode {
        get { return result.StatusCode; }
        set { SetStatusCode(value); }
      }
      /// <summary>
      /// Any value of the enum type is accepted here, whereas MergeFrom discards numbers the enum
      /// does not define.
      /// </summary>
      public Builder SetStatusCode(global::com.norvitec.pmp.StatusCode value) {
        result.hasStatusCode = true;
        result.statusCode_ = value;
        return this;
      }
      /// <summary>
      /// Status falls back to OK with the flag off, matching a freshly created message.
      /// </summary>
      public Builder ClearStatusCode() {
        result.hasStatusCode = false;
        result.statusCode_ = global::com.norvitec.pmp.StatusCode.OK;
        return this;
      }
    }
  }
  
  #endregion
  
}
