/*
 * Defines a protocol-buffers lite message with one optional bytes field, numbered 1, along with
 * its mutable Builder. Every ParseFrom and ParseDelimitedFrom overload creates a Builder, merges
 * the input into it and calls BuildParsed. The Builder writes straight into the private hasContent
 * and content_ fields of a ResponseBody it owns. BuildPartial hands that instance to the caller
 * and sets the builder's reference to null, so each Builder yields one message, and a second build
 * call throws InvalidOperationException. Serialization writes field 1 only when it has been set,
 * and the encoded size is computed once and then cached.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp {

  public sealed class ResponseBody : pb::GeneratedMessageLite<ResponseBody, ResponseBody.Builder> {
    public ResponseBody() { }
    /// <summary>
    /// Built from an empty Builder, so HasContent is false and Content is ByteString.Empty;
    /// MergeFrom compares against this exact instance by reference.
    /// </summary>
    private static readonly ResponseBody defaultInstance = new Builder().BuildPartial();

    public static ResponseBody DefaultInstance {
      get { return defaultInstance; }
    }

    public override ResponseBody DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override ResponseBody ThisMessage {
      get { return this; }
    }

    public const int ContentFieldNumber = 1;
    /// <summary>
    /// Tracks presence separately from the value, so content set to an empty ByteString still
    /// counts as present and is written.
    /// </summary>
    private bool hasContent;
    private pb::ByteString content_ = pb::ByteString.Empty;
    public bool HasContent {
      get { return hasContent; }
    }
    public pb::ByteString Content {
      get { return content_; }
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // When content is unset nothing is emitted, so the encoded message is zero bytes long.
      if (HasContent) {
        output.WriteBytes(1, Content);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed; a real size is never negative.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (HasContent) {
          // Covers the tag, the length prefix and the bytes; for example, 3 bytes of content give
          // 1 + 1 + 3 = 5.
          size += pb::CodedOutputStream.ComputeBytesSize(1, Content);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // XOR with the type's hash, so every message without content shares the same hash code.
      if (hasContent) hash ^= Content.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      ResponseBody other = obj as ResponseBody;
      if (other == null) return false;
      // Presence is part of equality: an unset field and a field set to empty content compare
      // unequal.
      if (hasContent != other.hasContent || (hasContent && !Content.Equals(other.Content))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("content", hasContent, content_, writer);
    }
    
    public static ResponseBody ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ResponseBody ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ResponseBody ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static ResponseBody ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ResponseBody ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ResponseBody ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static ResponseBody ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static ResponseBody ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static ResponseBody ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static ResponseBody ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Copies only fields that are set on the prototype into a fresh Builder.
    /// </summary>
    public static Builder CreateBuilder(ResponseBody prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    static ResponseBody() {
      // Reading ProtocolV1.Descriptor makes that type run its static initialization before
      // ResponseBody is used.
      object.ReferenceEquals(com.norvitec.pmp.ProtocolV1.Descriptor, null);
    }
    
    public sealed class Builder : pb::GeneratedBuilderLite<ResponseBody, Builder> {
      private ResponseBody result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      
      public Builder() {
        result = new ResponseBody();
      }

      protected override ResponseBody MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// Swaps in a fresh instance, which also makes the Builder usable again after a build.
      /// </summary>
      public override Builder Clear() {
        result = new ResponseBody();
        return this;
      }

      public override Builder Clone() {
        // The copy gets its own instance, so later changes to either Builder do not affect the
        // other.
        return new Builder().MergeFrom(result);
      }

      public override ResponseBody DefaultInstanceForType {
        get { return global::com.norvitec.pmp.ResponseBody.DefaultInstance; }
      }

      public override ResponseBody BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ResponseBody returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ResponseBody) {
          return MergeFrom((ResponseBody) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(ResponseBody other) {
        // Returns early when merging the default instance, because it carries no set fields.
        if (other == global::com.norvitec.pmp.ResponseBody.DefaultInstance) return this;
        if (other.HasContent) {
          // A set field in other replaces any content already in this Builder instead of appending
          // to it.
          Content = other.Content;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // Tag 0 means the input has ended.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag stops this merge and leaves that tag to the caller that opened
              // the group.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Fields with unrecognised tags are handed to the base class so they are not lost.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // 10 is field 1 with wire type 2 for length-delimited data: (1 << 3) | 2 = 10.
            case 10: {
              Content = input.ReadBytes();
              break;
            }
          }
        }
      }
      

      public bool HasContent {
        get { return result.HasContent; }
      }
      public pb::ByteString Content {
        get { return result.Content; }
        set { SetContent(value); }
      }
      public Builder SetContent(pb::ByteString value) {
        // A null value is rejected; ClearContent is the way to unset the field.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasContent = true;
        result.content_ = value;
        return this;
      }
      public Builder ClearContent() {
        result.hasContent = false;
        // Resets the value as well as the flag, so Content reads as empty again.
        result.content_ = pb::ByteString.Empty;
        return this;
      }
    }
  }
  
}
