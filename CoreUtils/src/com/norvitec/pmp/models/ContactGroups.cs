/*
 * Holds an immutable list of ContactGroup messages and their protocol buffer encoding as repeated
 * field 1. A Builder owns a mutable ContactGroups instance and fills it through Add and Set calls,
 * through merging, or by reading tags from a CodedInputStream. BuildPartial freezes that same
 * instance's list and hands the instance out. Every static ParseFrom and ParseDelimitedFrom
 * overload creates a fresh Builder, merges the input into it and calls BuildParsed. The serialized
 * size is computed once and then cached, and WriteTo emits the groups in list order.
 */
using System.Collections.Generic;
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;

namespace com.norvitec.pmp.models {
  public sealed class ContactGroups : pb::GeneratedMessageLite<ContactGroups, ContactGroups.Builder> {
    public const int GroupFieldNumber = 1;
    /// <summary>
    /// Backing list that the Builder fills directly; BuildPartial makes it read-only, so GroupList
    /// can return it as is.
    /// </summary>
    private pbc::PopsicleList<global::com.norvitec.pmp.models.ContactGroup> group_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.ContactGroup>();
    public IList<global::com.norvitec.pmp.models.ContactGroup> GroupList {
      get { return group_; }
    }
    public int GroupCount {
      get { return group_.Count; }
    }
    public global::com.norvitec.pmp.models.ContactGroup GetGroup(int index) {
      return group_[index];
    }

    /// <summary>
    /// Empty instance built once in the static constructor; Builder.MergeFrom compares against it
    /// by reference to skip work.
    /// </summary>
    private static readonly ContactGroups defaultInstance;
    /// <summary>
    /// -1 marks the size as not yet computed; SerializedSize replaces it on first read.
    /// </summary>
    private int memoizedSerializedSize = -1;

    static ContactGroups() {
      defaultInstance = new ContactGroups.Builder().BuildPartial();
      // Reads Proto.ContactGroup.Descriptor only so that type's static initialization runs first;
      // the comparison result is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.ContactGroup.Descriptor, null);
    }

    public static ContactGroups DefaultInstance {
      get { return defaultInstance; }
    }

    public override ContactGroups DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override ContactGroups ThisMessage {
      get { return this; }
    }
    public override bool IsInitialized {
      get {
        // No field is checked here, so every instance reports itself as initialized.
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // Each group goes out with field number 1 as a length-delimited message, in list order, so
      // parsing restores the same order.
      foreach (global::com.norvitec.pmp.models.ContactGroup element in GroupList) {
        output.WriteMessage(1, element);
      }
    }
    
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // Later reads return the cached value without walking the list again.
        if (size != -1) return size;
        
        size = 0;
        foreach (global::com.norvitec.pmp.models.ContactGroup element in GroupList) {
          // ComputeMessageSize counts the tag, the length prefix and the group's encoded bytes.
          size += pb::CodedOutputStream.ComputeMessageSize(1, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    public override int GetHashCode() {
      // XOR of element hashes ignores order while Equals compares by position, and equal messages
      // still hash alike; two identical groups cancel out, so [a, a] hashes the same as [].
      int hash = GetType().GetHashCode();
      foreach(global::com.norvitec.pmp.models.ContactGroup i in group_)
        hash ^= i.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      ContactGroups other = obj as ContactGroups;
      if (other == null) return false;
      // Lists must match in length and then element by element in the same order.
      if(group_.Count != other.group_.Count) return false;
      for (int ix=0; ix < group_.Count; ix++) {
        if(!group_[ix].Equals(other.group_[ix])) return false;
      }
      return true;
    }
    
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("group", group_, writer);
    }
    
    public static ContactGroups ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ContactGroups ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ContactGroups ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static ContactGroups ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static ContactGroups ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ContactGroups ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ContactGroups ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static ContactGroups ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static ContactGroups ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static ContactGroups ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    public static Builder CreateBuilder() {
      return new Builder();
    }
    public override Builder ToBuilder() {
      return CreateBuilder(this);
    }
    public override Builder CreateBuilderForType() {
      return new Builder();
    }
    public static Builder CreateBuilder(ContactGroups prototype) {
      // Starts from an empty builder and appends the prototype's groups into the builder's own
      // list.
      return new Builder().MergeFrom(prototype);
    }
    
    public sealed class Builder : pb::GeneratedBuilderLite<ContactGroups, Builder> {
      /// <summary>
      /// Instance under construction; BuildPartial sets it to null, which marks the builder as
      /// spent.
      /// </summary>
      private ContactGroups result;
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new ContactGroups();
      }
      protected override ContactGroups MessageBeingBuilt{
        get {return result;}
      }
      
      public override Builder Clear() {
        // A new instance replaces the old one, since a built instance's list may already be
        // read-only and handed out.
        result = new ContactGroups();
        return this;
      }

      public override Builder Clone() {
        // Copies the groups into a fresh builder, so edits to the clone leave this builder's list
        // alone.
        return new Builder().MergeFrom(result);
      }
      
      public override ContactGroups DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.ContactGroups.DefaultInstance; }
      }
      
      public override ContactGroups BuildPartial() {
        // A second BuildPartial on the same builder lands here because the first one nulled
        // result.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing the list makes the returned message immutable; dropping the reference below
        // keeps the builder from reaching it again.
        result.group_.MakeReadOnly();
        ContactGroups returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ContactGroups) {
          return MergeFrom((ContactGroups) other);
        } else {
          // Messages of any other type are handed to the base class merge.
          base.MergeFrom(other);
          return this;
        }
      }
      
      public override Builder MergeFrom(ContactGroups other) {
        // The default instance holds no groups, so merging it changes nothing; other groups are
        // appended, so merging [x] into a builder holding [y] gives [y, x].
        if (other == global::com.norvitec.pmp.models.ContactGroups.DefaultInstance) return this;
        if (other.group_.Count != 0) {
          base.AddRange(other.group_, result.group_);
        }
        return this;
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // ReadTag yields 0 at the end of input, which ends the loop through case 0.
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              // An end-group tag means this message was read as a nested group and has reached its
              // end; any other unknown tag is passed to ParseUnknownField.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // Tag 10 is field 1 with wire type 2: (1 << 3) | 2 = 10, a length-delimited
            // ContactGroup.
            case 10: {
              global::com.norvitec.pmp.models.ContactGroup.Builder subBuilder = global::com.norvitec.pmp.models.ContactGroup.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // Each occurrence of field 1 appends one group, so repeated entries pile up in
              // stream order.
              AddGroup(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      
      /// <summary>
      /// Returns the live list, so changes made through it alter the message being built.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.ContactGroup> GroupList {
        get { return result.group_; }
      }
      public int GroupCount {
        get { return result.GroupCount; }
      }
      public global::com.norvitec.pmp.models.ContactGroup GetGroup(int index) {
        return result.GetGroup(index);
      }
      public Builder SetGroup(int index, global::com.norvitec.pmp.models.ContactGroup value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // Replaces the element in place once the null check has passed.
        result.group_[index] = value;
        return this;
      }
      public Builder SetGroup(int index, global::com.norvitec.pmp.models.ContactGroup.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // The nested builder is built immediately, and the built message is stored rather than the
        // builder.
        result.group_[index] = builderForValue.Build();
        return this;
      }
      public Builder AddGroup(global::com.norvitec.pmp.models.ContactGroup value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.group_.Add(value);
        return this;
      }
      public Builder AddGroup(global::com.norvitec.pmp.models.ContactGroup.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.group_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeGroup(scg::IEnumerable<global::com.norvitec.pmp.models.ContactGroup> values) {
        // Appends all values after the existing groups.
        base.AddRange(values, result.group_);
        return this;
      }
      public Builder ClearGroup() {
        result.group_.Clear();
        return this;
      }
    }
  }
}
