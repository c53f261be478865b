/*
 * Defines an immutable message with three optional fields: two 64-bit integers (field numbers 1
 * and 2) and one string (field number 3). Each field keeps its own presence flag, so an unset
 * field is told apart from one holding its default value. A nested Builder fills a private
 * instance and hands it over on BuildPartial, and the static ParseFrom overloads reach the same
 * place by merging input into a fresh builder. Serialization writes only the present fields, in
 * field-number order, and caches the computed byte size. Equality and hashing look at presence
 * flags as well as values.
 */
#pragma warning disable 1591
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
   #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGenerated()]
  public sealed partial class ContactGroupMembership : pb::GeneratedMessageLite<ContactGroupMembership, ContactGroupMembership.Builder> {
    /// <summary>
    /// Shared empty message: a fresh builder's instance with no field set, returned straight from
    /// BuildPartial; typed merges and DefaultInstanceForType both refer to it.
    /// </summary>
    private static readonly ContactGroupMembership defaultInstance = new Builder().BuildPartial();
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    static ContactGroupMembership() {
      // Evaluates Proto.Contact.Descriptor only so that type is initialized before this one is
      // used; the result of the null comparison is thrown away.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static ContactGroupMembership DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      get { return defaultInstance; }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public override ContactGroupMembership DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      get { return DefaultInstance; }
    }
    
    /// <summary>
    /// Returns the same object, typed as ContactGroupMembership, for use by the shared base class.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    protected override ContactGroupMembership ThisMessage {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      get { return this; }
    }
    
    /// <summary>
    /// Each field has a field-number constant, a presence flag and a backing value; only the
    /// Builder below writes the flag and value, always as a pair.
    /// </summary>
    public const int IdFieldNumber = 1;
    private bool hasId;
    private long id_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public bool HasId {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      get { return hasId; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public long Id {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      get { return id_; }
    }
    
    public const int GroupRowIdFieldNumber = 2;
    private bool hasGroupRowId;
    private long groupRowId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public bool HasGroupRowId {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      get { return hasGroupRowId; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public long GroupRowId {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      get { return groupRowId_; }
    }
    
    public const int GroupSourceIdFieldNumber = 3;
    private bool hasGroupSourceId;
    /// <summary>
    /// Starts as an empty string rather than null, so GroupSourceId is never null even when
    /// HasGroupSourceId is false.
    /// </summary>
    private string groupSourceId_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public bool HasGroupSourceId {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      get { return hasGroupSourceId; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public string GroupSourceId {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      get { return groupSourceId_; }
    }
    
    /// <summary>
    /// With no required fields there is nothing to check, so every instance counts as initialized,
    /// including the empty default.
    /// </summary>
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Emits each present field with its number; an absent field writes nothing, so a message with
    /// no fields set serializes to zero bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills memoizedSerializedSize as a side effect.
      int size = SerializedSize;
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasGroupRowId) {
        output.WriteInt64(2, GroupRowId);
      }
      if (HasGroupSourceId) {
        output.WriteString(3, GroupSourceId);
      }
    }
    
    /// <summary>
    /// -1 means not yet computed; any real size is zero or more, so it cannot be mistaken for a
    /// cached value.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      get {
        // Returns the cached size once computed; since a built message is not changed afterwards,
        // the cache stays valid.
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          // Tag byte plus varint value, e.g. Id = 1 costs 1 + 1 = 2 bytes, while a negative Id
          // takes the full 10-byte varint plus the tag, 11 bytes.
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasGroupRowId) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, GroupRowId);
        }
        if (HasGroupSourceId) {
          // Tag, length prefix and UTF-8 bytes, e.g. "ab" costs 1 + 1 + 2 = 4 bytes.
          size += pb::CodedOutputStream.ComputeStringSize(3, GroupSourceId);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    #region Lite runtime methods
    /// <summary>
    /// Starts from the type's hash and XORs in the hash of each present field, so unset fields
    /// leave the hash untouched and equal messages hash alike.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasGroupRowId) hash ^= groupRowId_.GetHashCode();
      if (hasGroupSourceId) hash ^= groupSourceId_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two messages are equal only when every presence flag matches and every present value
    /// matches; an Id explicitly set to 0 is therefore not equal to an Id left unset.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public override bool Equals(object obj) {
      ContactGroupMembership other = obj as ContactGroupMembership;
      if (other == null) return false;
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasGroupRowId != other.hasGroupRowId || (hasGroupRowId && !groupRowId_.Equals(other.groupRowId_))) return false;
      if (hasGroupSourceId != other.hasGroupSourceId || (hasGroupSourceId && !groupSourceId_.Equals(other.groupSourceId_))) return false;
      return true;
    }
    
    /// <summary>
    /// Passes each field's text name together with its presence flag and value to PrintField.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("group_row_id", hasGroupRowId, groupRowId_, writer);
      PrintField("group_source_id", hasGroupSourceId, groupSourceId_, writer);    }
    #endregion
    
    #region Parsing Constructors

    /// <summary>
    /// Every ParseFrom overload merges the input into a new builder and finishes with BuildParsed,
    /// so fields missing from the input keep their defaults and presence stays false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static ContactGroupMembership ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static ContactGroupMembership ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static ContactGroupMembership ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static ContactGroupMembership ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static ContactGroupMembership ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static ContactGroupMembership ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a length-prefixed message from the stream rather than consuming the stream to its end,
    /// so several messages can be read one after another.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static ContactGroupMembership ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static ContactGroupMembership ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static ContactGroupMembership ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static ContactGroupMembership ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    #endregion
    
    /// <summary>
    /// A builder made here starts from a fresh empty message, not from DefaultInstance.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static Builder CreateBuilder() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Copies only the prototype's present fields into a new builder; ToBuilder uses this to give
    /// an editable copy while the prototype stays unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public static Builder CreateBuilder(ContactGroupMembership prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    public sealed partial class Builder : pb::GeneratedBuilderLite<ContactGroupMembership, Builder> {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      protected override Builder ThisBuilder {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        get { return this; }
      }
      
      /// <summary>
      /// The message being filled; setters write its private fields directly, and BuildPartial sets
      /// this to null after handing the message over.
      /// </summary>
      private ContactGroupMembership result;
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public Builder() {
        result = new ContactGroupMembership();
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      protected override ContactGroupMembership MessageBeingBuilt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        get { return result; }
      }
      /// <summary>
      /// Drops the current message for a new empty one, which also makes the builder usable again
      /// after BuildPartial.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public override Builder Clear() {
        result = new ContactGroupMembership();
        return this;
      }
      
      /// <summary>
      /// Makes an independent builder by merging the current message's present fields into a new
      /// one, so later changes to either do not affect the other.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public override ContactGroupMembership DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        get { return global::com.norvitec.pmp.models.ContactGroupMembership.DefaultInstance; }
      }
      
      /// <summary>
      /// Hands over the instance itself rather than a copy, then clears the reference so this
      /// builder can no longer change the returned message; a second call throws
      /// InvalidOperationException.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public override ContactGroupMembership BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ContactGroupMembership returnMe = result;
        result = null;
        return returnMe;
      }
      
      /// <summary>
      /// Sends a message of this type to the typed overload below; any other message type is
      /// handled by the base class.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ContactGroupMembership) {
          return MergeFrom((ContactGroupMembership) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Fields present in other overwrite this builder's values, and fields absent in other are
      /// left alone; e.g. a builder with Id 5 and GroupRowId 7, merged with a message holding only
      /// Id 9, ends with Id 9 and GroupRowId 7.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public override Builder MergeFrom(ContactGroupMembership other) {
        // The shared default has no field set, so merging it would change nothing; the reference
        // check skips that work.
        if (other == global::com.norvitec.pmp.models.ContactGroupMembership.DefaultInstance) return this;
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasGroupRowId) {
          GroupRowId = other.GroupRowId;
        }
        if (other.HasGroupSourceId) {
          GroupSourceId = other.GroupSourceId;
        }
        return this;
      }
      
      /// <summary>
      /// Parses with an empty extension registry.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the stream ends or an end-group tag appears; each tag packs the field
      /// number shifted left by three with the wire type in the low bits.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // Tag 0 is what ReadTag returns at the end of input, so the merge stops there.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag closes a group this message was read as part of, so control goes
              // back to the caller instead of reading further.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                
                return this;
              }
              // Tags for field numbers other than 1, 2 and 3 are handed to ParseUnknownField and
              // reading goes on.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // 8 is field 1 with varint wire type (1 << 3 | 0); if the field appears more than
            // once, the last value read wins because the setter simply overwrites.
            case 8: {
              Id = input.ReadInt64();
              break;
            }
            // 16 is field 2 with varint wire type (2 << 3 | 0).
            case 16: {
              GroupRowId = input.ReadInt64();
              break;
            }
            // 26 is field 3 with length-delimited wire type (3 << 3 | 2).
            case 26: {
              GroupSourceId = input.ReadString();
              break;
            }
          }
        }
        
      }
      
      
      #region Properties
      /// <summary>
      /// Builder properties read through to the message being filled, and their setters call the
      /// matching Set method, so the presence flag is set along with the value.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public bool HasId {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        get { return result.HasId; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public long Id {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        get { return result.Id; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        set { SetId(value); }
      }
      /// <summary>
      /// Marks Id present even when the value is 0, so the field is then written, hashed and
      /// compared.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// Resets both the flag and the value, so afterwards Id reads 0 and the field is neither
      /// written nor compared.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public bool HasGroupRowId {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        get { return result.HasGroupRowId; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public long GroupRowId {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        get { return result.GroupRowId; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        set { SetGroupRowId(value); }
      }
      /// <summary>
      /// Marks GroupRowId present whatever the value, including 0.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public Builder SetGroupRowId(long value) {
        result.hasGroupRowId = true;
        result.groupRowId_ = value;
        return this;
      }
      /// <summary>
      /// Restores GroupRowId to unset, with value 0L.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public Builder ClearGroupRowId() {
        result.hasGroupRowId = false;
        result.groupRowId_ = 0L;
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public bool HasGroupSourceId {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        get { return result.HasGroupSourceId; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public string GroupSourceId {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        get { return result.GroupSourceId; }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        set { SetGroupSourceId(value); }
      }
      /// <summary>
      /// Rejects null through ThrowHelper.ThrowIfNull before either field is touched, so a failed
      /// call leaves the builder as it was.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public Builder SetGroupSourceId(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasGroupSourceId = true;
        result.groupSourceId_ = value;
        return this;
      }
      /// <summary>
      /// Restores the empty-string default along with the cleared flag, keeping the getter
      /// non-null.
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      [global::System.Runtime.CompilerServices.CompilerGenerated()]
      public Builder ClearGroupSourceId() {
        result.hasGroupSourceId = false;
        result.groupSourceId_ = "";
        return this;
      }
      #endregion
    }
    
  }
  
  #endregion
  
}

#endregion Designer generated code
