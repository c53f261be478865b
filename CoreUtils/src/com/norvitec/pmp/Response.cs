/*
 * Defines an immutable protobuf-lite message with two optional embedded messages: a header in
 * field 1 and a body in field 2. A nested mutable Builder assembles it. Parsing goes through the
 * static ParseFrom overloads: each creates a Builder, merges wire data into it tag by tag, and
 * seals the result with BuildParsed. The Builder owns one Response in `result`, fills it through
 * the Set and Merge calls, and hands that same object out on build. Presence is tracked by
 * has-flags kept apart from the field values, and serialization, sizing, hashing, equality and
 * printing all go by those flags.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp {
  #region Messages

  public sealed class Response : pb::GeneratedMessageLite<Response, Response.Builder> {
    /// <summary>
    /// Built from an empty builder, so both has-flags are false. MergeFrom compares incoming
    /// messages against this exact reference to skip useless work.
    /// </summary>
    private static readonly Response defaultInstance = new Builder().BuildPartial();
    public const int HeaderFieldNumber = 1;
    private bool hasHeader;
    /// <summary>
    /// An unset header holds the shared default instance instead of null, so the Header getter
    /// never yields null from this code.
    /// </summary>
    private com.norvitec.pmp.ResponseHeader header_ = com.norvitec.pmp.ResponseHeader.DefaultInstance;
    public bool HasHeader {
      get { return hasHeader; }
    }
    public com.norvitec.pmp.ResponseHeader Header {
      get { return header_; }
    }

    public const int BodyFieldNumber = 2;
    private bool hasBody;
    private com.norvitec.pmp.ResponseBody body_ = com.norvitec.pmp.ResponseBody.DefaultInstance;
    public bool HasBody {
      get { return hasBody; }
    }
    public com.norvitec.pmp.ResponseBody Body {
      get { return body_; }
    }

    public static Response DefaultInstance {
      get { return defaultInstance; }
    }

    public override Response DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override Response ThisMessage {
      get { return this; }
    }

    /// <summary>
    /// Only a present header is asked whether its required fields are set; the body is not examined
    /// here.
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
      // Reading SerializedSize first fills the memo before any bytes are written.
      int size = SerializedSize;
      if (HasHeader) {
        output.WriteMessage(1, Header);
      }
      if (HasBody) {
        output.WriteMessage(2, Body);
      }
    }
    
    /// <summary>
    /// -1 means "not computed yet". A real size is never negative, so the sentinel cannot clash
    /// with a result; an empty message caches 0.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (HasHeader) {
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
      // Absent fields add nothing to the hash, which matches Equals ignoring the values of absent
      // fields.
      int hash = GetType().GetHashCode();
      if (hasHeader) hash ^= Header.GetHashCode();
      if (hasBody) hash ^= Body.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      Response other = obj as Response;
      if (other == null) return false;
      // The has-flags must agree, and values are compared only when the field is present.
      if (hasHeader != other.hasHeader || (hasHeader && !Header.Equals(other.Header))) return false;
      if (hasBody != other.hasBody || (hasBody && !Body.Equals(other.Body))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("header", hasHeader, Header, writer);
      PrintField("body", hasBody, Body, writer);
    }
    /// <summary>
    /// Every ParseFrom overload follows the same path: a fresh builder, MergeFrom, then
    /// BuildParsed.
    /// </summary>
    public static Response ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Response ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static Response ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Response ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static Response ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static Response ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// The delimited form first reads a varint length prefix, so several messages can follow one
    /// another on one stream.
    /// </summary>
    public static Response ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static Response ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static Response ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static Response ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Response prototype) {
      return new Builder().MergeFrom(prototype);
    }

    static Response() {
      // Touches ProtocolV1's descriptor so that class's static initialisation runs before Response
      // is used; the comparison's result is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.ProtocolV1.Descriptor, null);
    }
    public sealed class Builder : pb::GeneratedBuilderLite<Response, Builder> {
      /// <summary>
      /// The message under construction, set to null once BuildPartial hands it out.
      /// </summary>
      private Response result = new Response();
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {}

      protected override Response MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new Response();
        return this;
      }

      public override Builder Clone() {
        // Sub-messages are not deep-copied: when the fresh builder has no header or body yet, it
        // stores the same object references.
        return new Builder().MergeFrom(result);
      }

      public override Response DefaultInstanceForType {
        get { return global::com.norvitec.pmp.Response.DefaultInstance; }
      }

      /// <summary>
      /// Returns `result` itself rather than a copy. After this call only Clear, which assigns a
      /// fresh Response, makes the builder usable again.
      /// </summary>
      public override Response BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        Response returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Response) {
          return MergeFrom((Response) other);
        } else {
          // Messages of any other type are handed to the base class's generic merge.
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(Response other) {
        // This is a reference check; a distinct but empty Response still runs through the merge,
        // which then changes nothing.
        if (other == global::com.norvitec.pmp.Response.DefaultInstance) return this;
        if (other.HasHeader) {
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
        // Reads tags until 0 (end of input) or an end-group tag (when this message is nested as a
        // group). Any unrecognised tag is kept by ParseUnknownField.
        while (true) {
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
            // Tag 10 is field 1 with wire type 2 (1<<3 | 2), a length-delimited message.
            case 10: {
              // Seeding the sub-builder with the existing header makes a repeated field 1 in the
              // stream merge into earlier data rather than replace it.
              com.norvitec.pmp.ResponseHeader.Builder subBuilder = com.norvitec.pmp.ResponseHeader.CreateBuilder();
              if (HasHeader) {
                subBuilder.MergeFrom(Header);
              }
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial does not enforce required fields here; the final BuildParsed of the
              // outer message does.
              Header = subBuilder.BuildPartial();
              break;
            }
            // Tag 18 is field 2 with wire type 2 (2<<3 | 2).
            case 18: {
              com.norvitec.pmp.ResponseBody.Builder subBuilder = com.norvitec.pmp.ResponseBody.CreateBuilder();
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
      public com.norvitec.pmp.ResponseHeader Header {
        get { return result.Header; }
        set { SetHeader(value); }
      }
      public Builder SetHeader(com.norvitec.pmp.ResponseHeader value) {
        // Null is rejected, and the value replaces any earlier header entirely.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasHeader = true;
        result.header_ = value;
        return this;
      }
      public Builder SetHeader(com.norvitec.pmp.ResponseHeader.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.hasHeader = true;
        // Build on the passed builder produces the message that is stored, and after that,
        // builder's own BuildPartial check throws on any further build.
        result.header_ = builderForValue.Build();
        return this;
      }
      public Builder MergeHeader(com.norvitec.pmp.ResponseHeader value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // A field-wise merge happens only when a non-default header is already present. Otherwise
        // the given object is stored by reference; for example, merging into an unset header just
        // assigns value.
        if (result.HasHeader &&
            result.header_ != com.norvitec.pmp.ResponseHeader.DefaultInstance) {
            result.header_ = com.norvitec.pmp.ResponseHeader.CreateBuilder(result.header_).MergeFrom(value).BuildPartial();
        } else {
          result.header_ = value;
        }
        result.hasHeader = true;
        return this;
      }
      public Builder ClearHeader() {
        result.hasHeader = false;
        // Restoring the default instance keeps the Header getter non-null after clearing.
        result.header_ = com.norvitec.pmp.ResponseHeader.DefaultInstance;
        return this;
      }

      public bool HasBody {
        get { return result.HasBody; }
      }
      public com.norvitec.pmp.ResponseBody Body {
        get { return result.Body; }
        set { SetBody(value); }
      }
      public Builder SetBody(com.norvitec.pmp.ResponseBody value) {
        // Same contract as SetHeader: null throws, and any earlier body is replaced.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasBody = true;
        result.body_ = value;
        return this;
      }
      public Builder SetBody(com.norvitec.pmp.ResponseBody.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.hasBody = true;
        result.body_ = builderForValue.Build();
        return this;
      }
      public Builder MergeBody(com.norvitec.pmp.ResponseBody value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // Mirrors MergeHeader: a field-wise merge only when a non-default body is present,
        // otherwise the value is stored as is.
        if (result.HasBody &&
            result.body_ != com.norvitec.pmp.ResponseBody.DefaultInstance) {
            result.body_ = com.norvitec.pmp.ResponseBody.CreateBuilder(result.body_).MergeFrom(value).BuildPartial();
        } else {
          result.body_ = value;
        }
        result.hasBody = true;
        return this;
      }
      public Builder ClearBody() {
        // Clears the flag and restores the default, so Body still returns a non-null instance.
        result.hasBody = false;
        result.body_ = com.norvitec.pmp.ResponseBody.DefaultInstance;
        return this;
      }
    }
  }

  #endregion
  
}
