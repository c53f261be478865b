/*
 * Holds one optional byte string, field 1, as a lite protocol-buffer message: an immutable message
 * class plus a mutable nested Builder. Every ParseFrom variant makes a fresh Builder, merges wire
 * data into it and builds. The Builder writes directly into the private fields of the message it
 * holds, then gives that instance up when built. Serialization emits field 1 only when its
 * presence flag is set, and the encoded size is cached after it is first computed.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  public sealed class Bytes : pb::GeneratedMessageLite<Bytes, Bytes.Builder> {
    /// <summary>
    /// Shared empty message with HasVal false and Val empty; Builder.MergeFrom treats it by
    /// reference as having nothing to merge.
    /// </summary>
    private static readonly Bytes defaultInstance = new Builder().BuildPartial();

    public static Bytes DefaultInstance {
      get { return defaultInstance; }
    }

    public override Bytes DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override Bytes ThisMessage {
      get { return this; }
    }

    public const int ValFieldNumber = 1;
    /// <summary>
    /// Presence is tracked apart from the value, so an explicitly set empty ByteString still counts
    /// as present and is written.
    /// </summary>
    private bool hasVal;
    private pb::ByteString val_ = pb::ByteString.Empty;
    public bool HasVal {
      get { return hasVal; }
    }
    public pb::ByteString Val {
      get { return val_; }
    }

    public override bool IsInitialized {
      get { return true; }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (HasVal) {
        output.WriteBytes(1, Val);
      }
    }
    
    /// <summary>
    /// -1 means not computed yet, since real sizes are zero or more. For a 3-byte val the size is 1
    /// tag byte + 1 length byte + 3 data bytes = 5, and with no val it is 0.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (HasVal) {
          size += pb::CodedOutputStream.ComputeBytesSize(1, Val);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // The value is mixed in only when present, matching Equals, which ignores val_ when neither
      // side has it.
      if (hasVal) hash ^= val_.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      Bytes other = obj as Bytes;
      if (other == null) return false;
      if (hasVal != other.hasVal || (hasVal && !val_.Equals(other.val_))) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("val", hasVal, val_, writer);
    }
    
    public static Bytes ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Bytes ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static Bytes ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static Bytes ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static Bytes ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static Bytes ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix before the message, so several messages can follow one another in one
    /// stream.
    /// </summary>
    public static Bytes ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static Bytes ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static Bytes ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static Bytes ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(Bytes prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    public sealed class Builder : pb::GeneratedBuilderLite<Bytes, Builder> {
      private Bytes result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new Bytes();
      }

      protected override Bytes MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        result = new Bytes();
        return this;
      }
      
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override Bytes DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.Bytes.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns the held instance and drops the reference, so a second build throws and setters
      /// fail until Clear assigns a fresh instance.
      /// </summary>
      public override Bytes BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        Bytes returnMe = result;
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is Bytes) {
          return MergeFrom((Bytes) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(Bytes other) {
        // Reference comparison skips work for the shared empty instance.
        if (other == global::com.norvitec.pmp.models.Bytes.DefaultInstance) return this;
        // Copies only a set value, so merging a message without val leaves this builder's current
        // value unchanged.
        if (other.HasVal) {
          Val = other.Val;
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          // ReadTag yields 0 at the end of input, which ends the loop.
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              // An end-group tag stops parsing here so an enclosing group's reader can continue.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Any other tag goes to ParseUnknownField and the loop keeps reading.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // 10 is (field 1 << 3) | wire type 2, length-delimited. If field 1 appears more than
            // once, each read overwrites Val, so the last one wins.
            case 10: {
              Val = input.ReadBytes();
              break;
            }
          }
        }
      }
      
      
      public bool HasVal {
        get { return result.HasVal; }
      }
      public pb::ByteString Val {
        get { return result.Val; }
        set { SetVal(value); }
      }
      public Builder SetVal(pb::ByteString value) {
        // Null is rejected; use ClearVal to unset the field instead.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasVal = true;
        result.val_ = value;
        return this;
      }
      public Builder ClearVal() {
        // Resets both the flag and the value so HasVal, Val, Equals and serialization all see the
        // field as absent.
        result.hasVal = false;
        result.val_ = pb::ByteString.Empty;
        return this;
      }
    }
    static Bytes() {
      // Reads Base.Descriptor and discards the comparison, so its only effect is evaluating that
      // property before Bytes is first used.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Base.Descriptor, null);
    }
  }
}
