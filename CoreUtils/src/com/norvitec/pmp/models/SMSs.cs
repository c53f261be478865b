/*
 * Holds a protocol buffers lite message whose only content is a repeated list of SMS messages
 * under field number 1, plus a Builder that fills that list. Every static ParseFrom overload
 * creates a Builder, merges the input into it and calls BuildParsed, so all decoding runs through
 * the Builder's tag loop. The message and its Builder share one list instance until BuildPartial
 * freezes it and detaches the builder. Serialization writes each list entry in order, and
 * SerializedSize caches its result after the first computation.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  #region Messages
  public sealed class SMSs : pb::GeneratedMessageLite<SMSs, SMSs.Builder> {
    public SMSs() { }
    /// <summary>
    /// Built from an empty Builder, so it is an empty, read-only message; Builder.MergeFrom
    /// compares against this exact reference to skip merging it.
    /// </summary>
    private static readonly SMSs defaultInstance = new Builder().BuildPartial();
    
    public const int SmsFieldNumber = 1;
    private pbc::PopsicleList<global::com.norvitec.pmp.models.SMS> sms_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.SMS>();
    /// <summary>
    /// -1 marks the size as not yet computed, because 0 is a real cached size for an empty list.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static SMSs DefaultInstance {
      get { return defaultInstance; }
    }
    public override SMSs DefaultInstanceForType {
      get { return defaultInstance; }
    }
    protected override SMSs ThisMessage {
      get { return this; }
    }
    
    public scg::IList<global::com.norvitec.pmp.models.SMS> SmsList {
      get { return sms_; }
    }
    public int SmsCount {
      get { return sms_.Count; }
    }
    public global::com.norvitec.pmp.models.SMS GetSms(int index) {
      return sms_[index];
    }
    
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      foreach (global::com.norvitec.pmp.models.SMS element_loopVar in SmsList) {
        // Each entry is written as a length-delimited field 1, which produces the tag value 10
        // that the Builder's parse loop matches.
        output.WriteMessage(1, element_loopVar);
      }
    }
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::com.norvitec.pmp.models.SMS element in SmsList) {
          // Each element's cost covers its tag, its length prefix and its body, so an empty list
          // yields 0.
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // The hash starts from the type's hash and XORs in each element's hash, so element order
      // does not affect it; equal messages still hash alike.
      int hash = GetType().GetHashCode();
      foreach(object obj in sms_)
        hash ^= obj.GetHashCode();
      return hash;
    }
    
    public override bool Equals(object obj) {
      SMSs other = obj as SMSs;
      if (other == null) return false;
      // Equality is order-sensitive: lists must match in length and then element by element at the
      // same index.
      if(sms_.Count != other.sms_.Count) return false;
      for(int ix = 0; ix < sms_.Count; ix++)
        if(!sms_[ix].Equals(other.sms_[ix])) return false;
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("sms", sms_, writer);
    }

    #region Static Methods
    public static SMSs ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SMSs ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SMSs ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static SMSs ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static SMSs ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SMSs ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix before the message body, which lets several messages be read one after
    /// another from the same stream.
    /// </summary>
    public static SMSs ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static SMSs ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static SMSs ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static SMSs ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Returns a new Builder seeded with this message's entries, so edits to the builder's list
    /// leave this message's frozen list untouched.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(SMSs prototype) {
      return new Builder().MergeFrom(prototype);
    }
    #endregion
    
    public sealed class Builder : pb::GeneratedBuilderLite<SMSs, Builder> {
      /// <summary>
      /// Set to null by BuildPartial; after that, BuildPartial throws until Clear creates a fresh
      /// message.
      /// </summary>
      private SMSs result;

      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new SMSs();
      }
      
      protected override SMSs MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        // Replacing the message instead of clearing its list also makes a builder usable again
        // after a build.
        result = new SMSs();
        return this;
      }
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override SMSs DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.SMSs.DefaultInstance; }
      }
      
      public override SMSs BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // The list is frozen and the builder drops its reference, so the returned message cannot
        // be changed through this builder.
        result.sms_.MakeReadOnly();
        SMSs returnMe = result;
        result = null;
        return returnMe;
      }
      
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is SMSs) {
          return MergeFrom((SMSs) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(SMSs other) {
        // An empty default adds nothing, and a message with an empty list is also skipped by the
        // count check below.
        if (other == global::com.norvitec.pmp.models.SMSs.DefaultInstance) return this;
        if (other.sms_.Count != 0) {
          // Entries are appended after the ones already present, so merging [a] into a builder
          // holding [b] gives [b, a].
          base.AddRange(other.sms_, result.sms_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // Tag 0 means the input has ended, and an end-group tag ends a nested group. Tag 10 is
          // field 1 with wire type 2, since (1 << 3) | 2 = 10. Any other tag is passed to
          // ParseUnknownField.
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
              global::com.norvitec.pmp.models.SMS.Builder subBuilder = global::com.norvitec.pmp.models.SMS.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial takes the nested message from its sub-builder without an
              // initialization check before appending it.
              AddSms(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      
      /// <summary>
      /// Exposes the live list of the message under construction, so changes made through it go
      /// straight into the result.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.SMS> SmsList {
        get { return result.sms_; }
      }
      public int SmsCount {
        get { return result.SmsCount; }
      }
      public global::com.norvitec.pmp.models.SMS GetSms(int index) {
        return result.GetSms(index);
      }
      public Builder SetSms(int index, global::com.norvitec.pmp.models.SMS value) {
        // Null values are rejected before storing, and an index outside the list raises from the
        // list indexer.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.sms_[index] = value;
        return this;
      }
      public Builder SetSms(int index, global::com.norvitec.pmp.models.SMS.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // The supplied builder is built at call time, so later changes to it do not reach this
        // entry.
        result.sms_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddSms(global::com.norvitec.pmp.models.SMS value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.sms_.Add(value);
        return this;
      }
      public Builder AddSms(global::com.norvitec.pmp.models.SMS.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.sms_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeSms(scg::IEnumerable<global::com.norvitec.pmp.models.SMS> values) {
        base.AddRange(values, result.sms_);
        return this;
      }
      public Builder ClearSms() {
        result.sms_.Clear();
        return this;
      }
    }
    static SMSs() {
      // Reading Sms.Descriptor makes Sms's type initializer run before SMSs is first used, and the
      // comparison result is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Sms.Descriptor, null);
    }
  }
  #endregion
}
