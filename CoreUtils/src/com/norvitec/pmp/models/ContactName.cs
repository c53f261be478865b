/*
 * Holds a contact's name as a protocol buffers lite message with ten optional fields: a 64-bit id
 * and nine name strings, such as display, given, family and phonetic parts. Each field has a
 * presence flag next to its value, and that flag decides what is serialized, hashed, compared,
 * printed and merged. Instances are filled only through the nested Builder, which edits a private
 * ContactName in place and then gives that same object away on BuildPartial. The static ParseFrom
 * and ParseDelimitedFrom methods create a fresh builder, merge wire data into it through the tag
 * loop, and build the result. WriteTo and SerializedSize go through the same fields in
 * field-number order, writing each one only when its flag is set.
 */
using System.Diagnostics;
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models {
  /// <summary>
  /// Immutable once handed out by a builder, since every field is private and only Builder writes
  /// to the fields directly.
  /// </summary>
  public sealed class ContactName : Google.ProtocolBuffers.GeneratedMessageLite<ContactName, ContactName.Builder> {
    /// <summary>
    /// Built from an empty builder, so every presence flag is false, every string is "" and the id
    /// is 0; MergeFrom uses this instance as its no-op shortcut.
    /// </summary>
    private static readonly ContactName defaultInstance = new ContactName.Builder().BuildPartial();
    public const int IdFieldNumber = 1;
    /// <summary>
    /// Each value field has a paired flag like this one. The flag, not the value, records whether
    /// the field was set, so an id explicitly set to 0 differs from an id never set.
    /// </summary>
    private bool hasId;
    private long id_;
    public const int DisplayNameFieldNumber = 2;
    private bool hasDisplayName;
    /// <summary>
    /// Strings start as "" rather than null, so getters never return null even for unset fields.
    /// </summary>
    private string displayName_ = "";
    public const int GivenNameFieldNumber = 3;
    private bool hasGivenName;
    private string givenName_ = "";
    public const int FamilyNameFieldNumber = 4;
    private bool hasFamilyName;
    private string familyName_ = "";
    public const int PrefixFieldNumber = 5;
    private bool hasPrefix;
    private string prefix_ = "";
    public const int MiddleNameFieldNumber = 6;
    private bool hasMiddleName;
    private string middleName_ = "";
    public const int SuffixFieldNumber = 7;
    private bool hasSuffix;
    private string suffix_ = "";
    public const int PhoneticGivenNameFieldNumber = 8;
    private bool hasPhoneticGivenName;
    private string phoneticGivenName_ = "";
    public const int PhoneticMiddleNameFieldNumber = 9;
    private bool hasPhoneticMiddleName;
    private string phoneticMiddleName_ = "";
    public const int PhoneticFamilyNameFieldNumber = 10;
    private bool hasPhoneticFamilyName;
    private string phoneticFamilyName_ = "";
    /// <summary>
    /// -1 means not yet computed; SerializedSize fills it on first read and returns the cached
    /// value afterwards.
    /// </summary>
    private int memoizedSerializedSize = -1;

    /// <summary>
    /// Shared, empty instance with no field set; it is never modified.
    /// </summary>
    public static ContactName DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    public override ContactName DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }
    
    protected override ContactName ThisMessage {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return this; }
    }
    
    /// <summary>
    /// Reading Proto.Contact.Descriptor triggers that type's static initialization before
    /// ContactName is first used; the comparison result itself is discarded.
    /// </summary>
    static ContactName() {
      object.ReferenceEquals(com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
    }
    
    /// <summary>
    /// True only after a setter or a parsed tag assigned the field; Clear and ClearId reset it.
    /// </summary>
    public bool HasId {
      [DebuggerNonUserCode]
      get { return hasId; }
    }
    /// <summary>
    /// Returns 0 when unset, so check HasId to tell an unset id from an explicit 0.
    /// </summary>
    public long Id {
      [DebuggerNonUserCode]
      get { return id_; }
    }
    
    public bool HasDisplayName {
      [DebuggerNonUserCode]
      get { return hasDisplayName; }
    }
    public string DisplayName {
      [DebuggerNonUserCode]
      get { return displayName_; }
    }
    
    public bool HasGivenName {
      [DebuggerNonUserCode]
      get { return hasGivenName; }
    }
    public string GivenName {
      [DebuggerNonUserCode]
      get { return givenName_; }
    }
    
    public bool HasFamilyName {
      [DebuggerNonUserCode]
      get { return hasFamilyName; }
    }
    public string FamilyName {
      [DebuggerNonUserCode]
      get { return familyName_; }
    }
    
    public bool HasPrefix {
      [DebuggerNonUserCode]
      get { return hasPrefix; }
    }
    public string Prefix {
      [DebuggerNonUserCode]
      get { return prefix_; }
    }
    
    public bool HasMiddleName {
      [DebuggerNonUserCode]
      get { return hasMiddleName; }
    }
    public string MiddleName {
      [DebuggerNonUserCode]
      get { return middleName_; }
    }
    
    public bool HasSuffix {
      [DebuggerNonUserCode]
      get { return hasSuffix; }
    }
    public string Suffix {
      [DebuggerNonUserCode]
      get { return suffix_; }
    }
    
    public bool HasPhoneticGivenName {
      [DebuggerNonUserCode]
      get { return hasPhoneticGivenName; }
    }
    public string PhoneticGivenName {
      [DebuggerNonUserCode]
      get { return phoneticGivenName_; }
    }
    
    public bool HasPhoneticMiddleName {
      [DebuggerNonUserCode]
      get { return hasPhoneticMiddleName; }
    }
    public string PhoneticMiddleName {
      [DebuggerNonUserCode]
      get { return phoneticMiddleName_; }
    }
    
    public bool HasPhoneticFamilyName {
      [DebuggerNonUserCode]
      get { return hasPhoneticFamilyName; }
    }
    public string PhoneticFamilyName {
      [DebuggerNonUserCode]
      get { return phoneticFamilyName_; }
    }
    
    /// <summary>
    /// Always true, whatever fields are set; this message has nothing that makes it count as
    /// uninitialized.
    /// </summary>
    public override bool IsInitialized {
      [DebuggerNonUserCode]
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes only the fields whose flags are set, in ascending field number, so unset fields add
    /// no bytes.
    /// </summary>
    [DebuggerNonUserCode]
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here computes and caches the size before any field is written.
      int size = SerializedSize;
      if (HasId) {
        // The field numbers passed here must match the constants above and the tags in
        // Builder.MergeFrom; field 1 is written as a varint.
        output.WriteInt64(1, Id);
      }
      if (HasDisplayName) {
        output.WriteString(2, DisplayName);
      }
      if (HasGivenName) {
        output.WriteString(3, GivenName);
      }
      if (HasFamilyName) {
        output.WriteString(4, FamilyName);
      }
      if (HasPrefix) {
        output.WriteString(5, Prefix);
      }
      if (HasMiddleName) {
        output.WriteString(6, MiddleName);
      }
      if (HasSuffix) {
        output.WriteString(7, Suffix);
      }
      if (HasPhoneticGivenName) {
        output.WriteString(8, PhoneticGivenName);
      }
      if (HasPhoneticMiddleName) {
        output.WriteString(9, PhoneticMiddleName);
      }
      if (HasPhoneticFamilyName) {
        output.WriteString(10, PhoneticFamilyName);
      }
    }
    
    /// <summary>
    /// Sums the encoded size of each set field once, then returns the memoized value on later
    /// reads.
    /// </summary>
    public override int SerializedSize {
      [DebuggerNonUserCode]
      get {
        int size = memoizedSerializedSize;
        // A computed size is never negative, so -1 cannot be mistaken for a real result.
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          // Example: Id 5 costs 1 tag byte plus 1 varint byte, so 2; a negative id takes the full
          // 10-byte varint, so 11. A DisplayName of "Ann" adds 1 tag, 1 length and 3 bytes, giving
          // 7 in all.
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasDisplayName) {
          size += pb::CodedOutputStream.ComputeStringSize(2, DisplayName);
        }
        if (HasGivenName) {
          size += pb::CodedOutputStream.ComputeStringSize(3, GivenName);
        }
        if (HasFamilyName) {
          size += pb::CodedOutputStream.ComputeStringSize(4, FamilyName);
        }
        if (HasPrefix) {
          size += pb::CodedOutputStream.ComputeStringSize(5, Prefix);
        }
        if (HasMiddleName) {
          size += pb::CodedOutputStream.ComputeStringSize(6, MiddleName);
        }
        if (HasSuffix) {
          size += pb::CodedOutputStream.ComputeStringSize(7, Suffix);
        }
        if (HasPhoneticGivenName) {
          size += pb::CodedOutputStream.ComputeStringSize(8, PhoneticGivenName);
        }
        if (HasPhoneticMiddleName) {
          size += pb::CodedOutputStream.ComputeStringSize(9, PhoneticMiddleName);
        }
        if (HasPhoneticFamilyName) {
          size += pb::CodedOutputStream.ComputeStringSize(10, PhoneticFamilyName);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Starts from the type's hash and XORs in each set field's value hash, so unset fields do not
    /// change the result and equal messages give equal hashes.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasDisplayName) hash ^= displayName_.GetHashCode();
      if (hasGivenName) hash ^= givenName_.GetHashCode();
      if (hasFamilyName) hash ^= familyName_.GetHashCode();
      if (hasPrefix) hash ^= prefix_.GetHashCode();
      if (hasMiddleName) hash ^= middleName_.GetHashCode();
      if (hasSuffix) hash ^= suffix_.GetHashCode();
      if (hasPhoneticGivenName) hash ^= phoneticGivenName_.GetHashCode();
      if (hasPhoneticMiddleName) hash ^= phoneticMiddleName_.GetHashCode();
      if (hasPhoneticFamilyName) hash ^= phoneticFamilyName_.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Two messages are equal only when every presence flag matches and each set field has an equal
    /// value; a non-ContactName or null gives false.
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object obj) {
      ContactName other = obj as ContactName;
      if (other == null) return false;
      // The flag test comes first, so a field set to "" or 0 never equals the same field left
      // unset, even though both getters return the same value.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasDisplayName != other.hasDisplayName || (hasDisplayName && !displayName_.Equals(other.displayName_))) return false;
      if (hasGivenName != other.hasGivenName || (hasGivenName && !givenName_.Equals(other.givenName_))) return false;
      if (hasFamilyName != other.hasFamilyName || (hasFamilyName && !familyName_.Equals(other.familyName_))) return false;
      if (hasPrefix != other.hasPrefix || (hasPrefix && !prefix_.Equals(other.prefix_))) return false;
      if (hasMiddleName != other.hasMiddleName || (hasMiddleName && !middleName_.Equals(other.middleName_))) return false;
      if (hasSuffix != other.hasSuffix || (hasSuffix && !suffix_.Equals(other.suffix_))) return false;
      if (hasPhoneticGivenName != other.hasPhoneticGivenName || (hasPhoneticGivenName && !phoneticGivenName_.Equals(other.phoneticGivenName_))) return false;
      if (hasPhoneticMiddleName != other.hasPhoneticMiddleName || (hasPhoneticMiddleName && !phoneticMiddleName_.Equals(other.phoneticMiddleName_))) return false;
      if (hasPhoneticFamilyName != other.hasPhoneticFamilyName || (hasPhoneticFamilyName && !phoneticFamilyName_.Equals(other.phoneticFamilyName_))) return false;
      return true;
    }

    /// <summary>
    /// Passes each field's proto name, flag and value to PrintField in field-number order, so the
    /// printed form can depend on which fields are set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("display_name", hasDisplayName, displayName_, writer);
      PrintField("given_name", hasGivenName, givenName_, writer);
      PrintField("family_name", hasFamilyName, familyName_, writer);
      PrintField("prefix", hasPrefix, prefix_, writer);
      PrintField("middle_name", hasMiddleName, middleName_, writer);
      PrintField("suffix", hasSuffix, suffix_, writer);
      PrintField("phonetic_given_name", hasPhoneticGivenName, phoneticGivenName_, writer);
      PrintField("phonetic_middle_name", hasPhoneticMiddleName, phoneticMiddleName_, writer);
      PrintField("phonetic_family_name", hasPhoneticFamilyName, phoneticFamilyName_, writer);
    }
    #region Static Methods
    /// <summary>
    /// Each overload builds a new Builder, merges the input into it and returns the built message;
    /// the overloads differ only in input type and in whether an extension registry is given.
    /// </summary>
    [DebuggerNonUserCode]
    public static ContactName ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [DebuggerNonUserCode]
    public static ContactName ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [DebuggerNonUserCode]
    public static ContactName ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [DebuggerNonUserCode]
    public static ContactName ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [DebuggerNonUserCode]
    public static ContactName ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    [DebuggerNonUserCode]
    public static ContactName ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix first and then only that many bytes, so several messages can be
    /// read one after another from one stream.
    /// </summary>
    [DebuggerNonUserCode]
    public static ContactName ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    [DebuggerNonUserCode]
    public static ContactName ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    [DebuggerNonUserCode]
    public static ContactName ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    [DebuggerNonUserCode]
    public static ContactName ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    #endregion
    [DebuggerNonUserCode]
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Returns a new builder with the set fields of this message copied in; changing it does not
    /// affect this message.
    /// </summary>
    [DebuggerNonUserCode]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [DebuggerNonUserCode]
    public override Builder CreateBuilderForType() { return new Builder(); }

    /// <summary>
    /// Copies only the fields whose flags are set on prototype, so the new builder has the same
    /// presence flags and values.
    /// </summary>
    [DebuggerNonUserCode]
    public static Builder CreateBuilder(ContactName prototype) {
      return new Builder().MergeFrom(prototype);
    }
    
    /// <summary>
    /// Mutable front end for one ContactName: setters write straight into result, and BuildPartial
    /// gives that object away.
    /// </summary>
    public sealed class Builder : global::Google.ProtocolBuffers.GeneratedBuilderLite<ContactName, Builder> {
      /// <summary>
      /// The message under construction; null once BuildPartial has handed it out, until Clear
      /// creates a new one.
      /// </summary>
      private ContactName result;
      
      protected override Builder ThisBuilder {
        [DebuggerNonUserCode]
        get { return this; }
      }
      
      [DebuggerNonUserCode]
      public Builder() {
        result = new ContactName();
      }
      
      protected override ContactName MessageBeingBuilt {
        [DebuggerNonUserCode]
        get { return result; }
      }
      
      /// <summary>
      /// Discards all fields and also makes the builder usable again after a build, since result is
      /// replaced by a fresh instance.
      /// </summary>
      [DebuggerNonUserCode]
      public override Builder Clear() {
        result = new ContactName();
        return this;
      }
      
      /// <summary>
      /// Copies the set fields into a new builder, so the two builders can then change
      /// independently.
      /// </summary>
      [DebuggerNonUserCode]
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override ContactName DefaultInstanceForType {
        [DebuggerNonUserCode]
        get { return global::com.norvitec.pmp.models.ContactName.DefaultInstance; }
      }
      
      /// <summary>
      /// Returns the builder's own instance without copying and then drops the reference. A second
      /// call throws InvalidOperationException, and setters fail until Clear is called.
      /// </summary>
      [DebuggerNonUserCode]
      public override ContactName BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ContactName returnMe = result;
        // Clearing the reference here means later changes through this builder cannot reach the
        // message already returned.
        result = null;
        return returnMe;
      }
      
      /// <summary>
      /// A ContactName goes to the typed merge below; any other message type is left to the base
      /// class.
      /// </summary>
      [DebuggerNonUserCode]
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ContactName) {
          return MergeFrom((ContactName) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Copies each field that is set on other, overwriting the builder's value; fields unset on
      /// other keep their current value. Example: builder GivenName "Ann", other with only
      /// FamilyName "Lee" gives both names.
      /// </summary>
      [DebuggerNonUserCode]
      public override Builder MergeFrom(ContactName other) {
        // The default instance has no fields set, so merging it would change nothing; returning
        // early skips the ten checks.
        if (other == global::com.norvitec.pmp.models.ContactName.DefaultInstance) return this;
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasDisplayName) {
          DisplayName = other.DisplayName;
        }
        if (other.HasGivenName) {
          GivenName = other.GivenName;
        }
        if (other.HasFamilyName) {
          FamilyName = other.FamilyName;
        }
        if (other.HasPrefix) {
          Prefix = other.Prefix;
        }
        if (other.HasMiddleName) {
          MiddleName = other.MiddleName;
        }
        if (other.HasSuffix) {
          Suffix = other.Suffix;
        }
        if (other.HasPhoneticGivenName) {
          PhoneticGivenName = other.PhoneticGivenName;
        }
        if (other.HasPhoneticMiddleName) {
          PhoneticMiddleName = other.PhoneticMiddleName;
        }
        if (other.HasPhoneticFamilyName) {
          PhoneticFamilyName = other.PhoneticFamilyName;
        }
        return this;
      }
      
      [DebuggerNonUserCode]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until input ends or a group closes; a repeated tag overwrites the earlier
      /// value, so the last occurrence of a field wins.
      /// </summary>
      [DebuggerNonUserCode]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // ReadTag returns 0 at end of input, which ends the merge normally.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag ends this message's data when it is nested in a group, so control
              // returns to the enclosing parser.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Any tag not matched by a case, including a known field number with an unexpected
              // wire type, goes to ParseUnknownField instead of to a setter.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // Tag = field number times 8 plus wire type: field 1 as a varint (type 0) gives 8.
            case 8: {
              Id = input.ReadInt64();
              break;
            }
            // Field 2 as a length-delimited string (type 2) gives 2 × 8 + 2 = 18; fields 3 to 10
            // follow the same rule, so field 10 gives 82.
            case 18: {
              DisplayName = input.ReadString();
              break;
            }
            case 26: {
              GivenName = input.ReadString();
              break;
            }
            case 34: {
              FamilyName = input.ReadString();
              break;
            }
            case 42: {
              Prefix = input.ReadString();
              break;
            }
            case 50: {
              MiddleName = input.ReadString();
              break;
            }
            case 58: {
              Suffix = input.ReadString();
              break;
            }
            case 66: {
              PhoneticGivenName = input.ReadString();
              break;
            }
            case 74: {
              PhoneticMiddleName = input.ReadString();
              break;
            }
            case 82: {
              PhoneticFamilyName = input.ReadString();
              break;
            }
          }
        }
      }
      
      public bool HasId {
        [DebuggerNonUserCode]
        get { return result.HasId; }
      }
      public long Id {
        [DebuggerNonUserCode]
        get { return result.Id; }
        [DebuggerNonUserCode]
        set { SetId(value); }
      }
      /// <summary>
      /// Sets the flag as well, so any long, including 0 or a negative value, is kept and written
      /// out.
      /// </summary>
      [DebuggerNonUserCode]
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// Restores both the flag and the value to their defaults, so the builder reads as if the id
      /// had never been set.
      /// </summary>
      [DebuggerNonUserCode]
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }
      
      public bool HasDisplayName {
        [DebuggerNonUserCode]
        get { return result.HasDisplayName; }
      }
      /// <summary>
      /// The setter goes through SetDisplayName, so assigning null through the property is rejected
      /// too.
      /// </summary>
      public string DisplayName {
        [DebuggerNonUserCode]
        get { return result.DisplayName; }
        [DebuggerNonUserCode]
        set { SetDisplayName(value); }
      }
      /// <summary>
      /// ThrowIfNull rejects a null string, so a set string field is never null; an empty string is
      /// accepted and marks the field as present.
      /// </summary>
      [DebuggerNonUserCode]
      public Builder SetDisplayName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDisplayName = true;
        result.displayName_ = value;
        return this;
      }
      /// <summary>
      /// Resets the value to "" instead of null, keeping the getter's non-null rule.
      /// </summary>
      [DebuggerNonUserCode]
      public Builder ClearDisplayName() {
        result.hasDisplayName = false;
        result.displayName_ = "";
        return this;
      }
      
      public bool HasGivenName {
        [DebuggerNonUserCode]
        get { return result.HasGivenName; }
      }
      public string GivenName {
        [DebuggerNonUserCode]
        get { return result.GivenName; }
        [DebuggerNonUserCode]
        set { SetGivenName(value); }
      }
      [DebuggerNonUserCode]
      public Builder SetGivenName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasGivenName = true;
        result.givenName_ = value;
        return this;
      }
      [DebuggerNonUserCode]
      public Builder ClearGivenName() {
        result.hasGivenName = false;
        result.givenName_ = "";
        return this;
      }
      
      public bool HasFamilyName {
        [DebuggerNonUserCode]
        get { return result.HasFamilyName; }
      }
      public string FamilyName {
        [DebuggerNonUserCode]
        get { return result.FamilyName; }
        [DebuggerNonUserCode]
        set { SetFamilyName(value); }
      }
      [DebuggerNonUserCode]
      public Builder SetFamilyName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasFamilyName = true;
        result.familyName_ = value;
        return this;
      }
      [DebuggerNonUserCode]
      public Builder ClearFamilyName() {
        result.hasFamilyName = false;
        result.familyName_ = "";
        return this;
      }
      
      public bool HasPrefix {
        [DebuggerNonUserCode]
        get { return result.HasPrefix; }
      }
      public string Prefix {
        [DebuggerNonUserCode]
        get { return result.Prefix; }
        [DebuggerNonUserCode]
        set { SetPrefix(value); }
      }
      [DebuggerNonUserCode]
      public Builder SetPrefix(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPrefix = true;
        result.prefix_ = value;
        return this;
      }
      [DebuggerNonUserCode]
      public Builder ClearPrefix() {
        result.hasPrefix = false;
        result.prefix_ = "";
        return this;
      }
      
      public bool HasMiddleName {
        [DebuggerNonUserCode]
        get { return result.HasMiddleName; }
      }
      public string MiddleName {
        [DebuggerNonUserCode]
        get { return result.MiddleName; }
        [DebuggerNonUserCode]
        set { SetMiddleName(value); }
      }
      [DebuggerNonUserCode]
      public Builder SetMiddleName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasMiddleName = true;
        result.middleName_ = value;
        return this;
      }
      [DebuggerNonUserCode]
      public Builder ClearMiddleName() {
        result.hasMiddleName = false;
        result.middleName_ = "";
        return this;
      }
      
      public bool HasSuffix {
        [DebuggerNonUserCode]
        get { return result.HasSuffix; }
      }
      public string Suffix {
        [DebuggerNonUserCode]
        get { return result.Suffix; }
        [DebuggerNonUserCode]
        set { SetSuffix(value); }
      }
      [DebuggerNonUserCode]
      public Builder SetSuffix(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSuffix = true;
        result.suffix_ = value;
        return this;
      }
      [DebuggerNonUserCode]
      public Builder ClearSuffix() {
        result.hasSuffix = false;
        result.suffix_ = "";
        return this;
      }
      
      public bool HasPhoneticGivenName {
        [DebuggerNonUserCode]
        get { return result.HasPhoneticGivenName; }
      }
      public string PhoneticGivenName {
        [DebuggerNonUserCode]
        get { return result.PhoneticGivenName; }
        [DebuggerNonUserCode]
        set { SetPhoneticGivenName(value); }
      }
      /// <summary>
      /// Like the other string setters: null is rejected, and any other value, "" included, sets
      /// the field and its flag.
      /// </summary>
      [DebuggerNonUserCode]
      public Builder SetPhoneticGivenName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPhoneticGivenName = true;
        result.phoneticGivenName_ = value;
        return this;
      }
      [DebuggerNonUserCode]
      public Builder ClearPhoneticGivenName() {
        result.hasPhoneticGivenName = false;
        result.phoneticGivenName_ = "";
        return this;
      }
      
      public bool HasPhoneticMiddleName {
        [DebuggerNonUserCode]
        get { return result.HasPhoneticMiddleName; }
      }
      public string PhoneticMiddleName {
        [DebuggerNonUserCode]
        get { return result.PhoneticMiddleName; }
        [DebuggerNonUserCode]
        set { SetPhoneticMiddleName(value); }
      }
      [DebuggerNonUserCode]
      public Builder SetPhoneticMiddleName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPhoneticMiddleName = true;
        result.phoneticMiddleName_ = value;
        return this;
      }
      [DebuggerNonUserCode]
      public Builder ClearPhoneticMiddleName() {
        result.hasPhoneticMiddleName = false;
        result.phoneticMiddleName_ = "";
        return this;
      }
      
      public bool HasPhoneticFamilyName {
        [DebuggerNonUserCode]
        get { return result.HasPhoneticFamilyName; }
      }
      public string PhoneticFamilyName {
        [DebuggerNonUserCode]
        get { return result.PhoneticFamilyName; }
        [DebuggerNonUserCode]
        set { SetPhoneticFamilyName(value); }
      }
      /// <summary>
      /// Last of the string setters; its field number 10 must match the tag 82 case and the WriteTo
      /// and SerializedSize entries.
      /// </summary>
      [DebuggerNonUserCode]
      public Builder SetPhoneticFamilyName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPhoneticFamilyName = true;
        result.phoneticFamilyName_ = value;
        return this;
      }
      /// <summary>
      /// Clears the flag so WriteTo, Equals and GetHashCode ignore the field again.
      /// </summary>
      [DebuggerNonUserCode]
      public Builder ClearPhoneticFamilyName() {
        result.hasPhoneticFamilyName = false;
        result.phoneticFamilyName_ = "";
        return this;
      }
    }
  }
  
}
