/*
 * Holds a contact nickname as a protocol-buffer message with four optional fields: a 64-bit id, a
 * name, a nickname type and a label. Each field has a flag that records whether it was set. Only
 * the nested Builder writes fields, and it changes one message instance in place. BuildPartial
 * hands that instance out and detaches it from the builder. Parsing reads wire tags into a
 * Builder. WriteTo and SerializedSize emit only the flagged fields, in field-number order, and
 * Equals, GetHashCode and PrintTo look at those fields too.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
    #region Messages
    public sealed class ContactNickname : pb::GeneratedMessageLite<ContactNickname, ContactNickname.Builder> {
      /// <summary>
      /// Shared empty message with every has-flag false. MergeFrom returns early when it is handed
      /// this exact reference.
      /// </summary>
      private static readonly ContactNickname defaultInstance = new ContactNickname.Builder().BuildPartial();
      
      #region Nested types
      /// <summary>
      /// Numbering starts at 1 and has no zero member. A field's unset value is therefore
      /// CN_DEFAULT, not the enum's zero.
      /// </summary>
      public static class Types {
        public enum Type {
          CN_DEFAULT = 1,
          CN_OTHER_NAME = 2,
          CN_MAINDEN_NAME = 3,
          CN_SHORT_NAME = 4,
          CN_INITIALS = 5,
        }
      }
      
      #endregion
      
      public const int IdFieldNumber = 1;
      private bool hasId;
      private long id_;

      public const int NameFieldNumber = 2;
      private bool hasName;
      private string name_ = "";

      public const int TypeFieldNumber = 3;
      private bool hasType;
      private global::com.norvitec.pmp.models.ContactNickname.Types.Type type_ = global::com.norvitec.pmp.models.ContactNickname.Types.Type.CN_DEFAULT;

      public const int LabelFieldNumber = 4;
      private bool hasLabel;
      private string label_ = "";

      /// <summary>
      /// A value of -1 means the size has not been worked out yet. SerializedSize replaces it on
      /// first read.
      /// </summary>
      private int memoizedSerializedSize = -1;

      public static ContactNickname DefaultInstance {
        get { return defaultInstance; }
      }
      
      public override ContactNickname DefaultInstanceForType {
        get { return defaultInstance; }
      }
      
      protected override ContactNickname ThisMessage {
        get { return this; }
      }
      
      /// <summary>
      /// Reading Proto.Contact.Descriptor forces that type's static initializer to run before this
      /// class is used. The comparison result is thrown away.
      /// </summary>
      static ContactNickname() {
        object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
      }
      
      public bool HasId {
        get { return hasId; }
      }
      public long Id {
        get { return id_; }
      }
      
      public bool HasName {
        get { return hasName; }
      }
      public string Name {
        get { return name_; }
      }
      
      public bool HasType {
        get { return hasType; }
      }
      public global::com.norvitec.pmp.models.ContactNickname.Types.Type Type {
        get { return type_; }
      }
      
      public bool HasLabel {
        get { return hasLabel; }
      }
      public string Label {
        get { return label_; }
      }
      
      /// <summary>
      /// No field is checked, so every instance reports itself as initialized.
      /// </summary>
      public override bool IsInitialized {
        get {
          return true;
        }
      }
      
      public override void WriteTo(pb::CodedOutputStream output) {
        // Reading SerializedSize here fills the size cache as a side effect. The local value
        // itself is not used below.
        int size = SerializedSize;
        if (HasId) {
          output.WriteInt64(1, Id);
        }
        if (HasName) {
          output.WriteString(2, Name);
        }
        if (HasType) {
          output.WriteEnum(3, (int) Type);
        }
        if (HasLabel) {
          output.WriteString(4, Label);
        }
      }
      
      /// <summary>
      /// Adds each set field's tag and value bytes, then caches the total. For example, Id = 5
      /// costs 1 tag byte plus 1 varint byte, which is 2. Name "Al" costs 1 tag, 1 length and 2
      /// data bytes, which is 4. Together that is 6.
      /// </summary>
      public override int SerializedSize {
        get {
          int size = memoizedSerializedSize;
          if (size != -1) return size;
          
          size = 0;
          if (HasId) {
            size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
          }
          if (HasName) {
            size += pb::CodedOutputStream.ComputeStringSize(2, Name);
          }
          if (HasType) {
            size += pb::CodedOutputStream.ComputeEnumSize(3, (int) Type);
          }
          if (HasLabel) {
            size += pb::CodedOutputStream.ComputeStringSize(4, Label);
          }
          memoizedSerializedSize = size;
          return size;
        }
      }
      
      /// <summary>
      /// Starts from the runtime type's hash and XORs in only the set fields. Messages that Equals
      /// treats as equal therefore hash alike.
      /// </summary>
      public override int GetHashCode() {
        int hash = GetType().GetHashCode();
        if (hasId) hash ^= id_.GetHashCode();
        if (hasName) hash ^= name_.GetHashCode();
        if (hasType) hash ^= type_.GetHashCode();
        if (hasLabel) hash ^= label_.GetHashCode();
        return hash;
      }
      
      /// <summary>
      /// Compares has-flags before values. A message with Id explicitly set to 0 is therefore not
      /// equal to one whose Id was never set.
      /// </summary>
      public override bool Equals(object obj) {
        ContactNickname other = obj as ContactNickname;
        if (other == null) return false;
        if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
        if (hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
        if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
        if (hasLabel != other.hasLabel || (hasLabel && !label_.Equals(other.label_))) return false;
        return true;
      }
      
      /// <summary>
      /// PrintField receives each has-flag, so unset fields can be left out of the text.
      /// </summary>
      public override void PrintTo(global::System.IO.TextWriter writer) {
        PrintField("id", hasId, id_, writer);
        PrintField("name", hasName, name_, writer);
        PrintField("type", hasType, type_, writer);
        PrintField("label", hasLabel, label_, writer);
      }
      #region MessageLite methods
      
      /// <summary>
      /// Every ParseFrom overload creates a fresh Builder, merges the input into it and finishes
      /// with BuildParsed. No state is shared between calls.
      /// </summary>
      public static ContactNickname ParseFrom(pb::ByteString data) {
        return CreateBuilder().MergeFrom(data).BuildParsed();
      }
      public static ContactNickname ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
      }
      public static ContactNickname ParseFrom(byte[] data) {
        return CreateBuilder().MergeFrom(data).BuildParsed();
      }
      public static ContactNickname ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
      }
      public static ContactNickname ParseFrom(global::System.IO.Stream input) {
        return CreateBuilder().MergeFrom(input).BuildParsed();
      }
      public static ContactNickname ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
      }
      /// <summary>
      /// The delimited forms first read a varint length prefix. That lets several messages be read
      /// one after another from one stream.
      /// </summary>
      public static ContactNickname ParseDelimitedFrom(global::System.IO.Stream input) {
        return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
      }
      public static ContactNickname ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
      }
      public static ContactNickname ParseFrom(pb::CodedInputStream input) {
        return CreateBuilder().MergeFrom(input).BuildParsed();
      }
      public static ContactNickname ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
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
      /// <summary>
      /// Copies only the fields set on the prototype into a new builder. ToBuilder uses it to make
      /// an editable copy of an existing message.
      /// </summary>
      public static Builder CreateBuilder(ContactNickname prototype) {
        return new Builder().MergeFrom(prototype);
      }
      #endregion
      
      /// <summary>
      /// Writes straight into the private fields of the single message held in result. That message
      /// is not copied when it is built.
      /// </summary>
      public sealed class Builder : pb::GeneratedBuilderLite<ContactNickname, Builder> {
        private ContactNickname result;
        
        public Builder() {
          result = new ContactNickname();
        }
        
        protected override Builder ThisBuilder {
          get { return this; }
        }
        
        protected override ContactNickname MessageBeingBuilt {
          get { return result; }
        }
        
        /// <summary>
        /// Swaps in a new empty message, which resets every field and flag. It also makes the
        /// builder usable again after BuildPartial.
        /// </summary>
        public override Builder Clear() {
          result = new ContactNickname();
          return this;
        }
        
        /// <summary>
        /// Produces an independent builder by merging the current message's set fields into a new
        /// one.
        /// </summary>
        public override Builder Clone() {
          return new Builder().MergeFrom(result);
        }
        
        public override ContactNickname DefaultInstanceForType {
          get { return global::com.norvitec.pmp.models.ContactNickname.DefaultInstance; }
        }
        
        /// <summary>
        /// Sets result to null so the returned message can no longer be changed through this
        /// builder. A second call throws InvalidOperationException until Clear is called.
        /// </summary>
        public override ContactNickname BuildPartial() {
          if (result == null) {
            throw new global::System.InvalidOperationException("build() has already been called on this Builder");
          }
          ContactNickname returnMe = result;
          result = null;
          return returnMe;
        }
        
        /// <summary>
        /// Messages of any other type are passed to the base class's MergeFrom.
        /// </summary>
        public override Builder MergeFrom(pb::IMessageLite other) {
          if (other is ContactNickname) {
            return MergeFrom((ContactNickname) other);
          } else {
            base.MergeFrom(other);
            return this;
          }
        }
        
        /// <summary>
        /// Overwrites only the fields that are set on other. Fields that are unset on other keep
        /// this builder's current values.
        /// </summary>
        public override Builder MergeFrom(ContactNickname other) {
          if (other == global::com.norvitec.pmp.models.ContactNickname.DefaultInstance) return this;
          if (other.HasId) {
            Id = other.Id;
          }
          if (other.HasName) {
            Name = other.Name;
          }
          if (other.HasType) {
            Type = other.Type;
          }
          if (other.HasLabel) {
            Label = other.Label;
          }
          return this;
        }
        
        public override Builder MergeFrom(pb::CodedInputStream input) {
          return MergeFrom(input, pb::ExtensionRegistry.Empty);
        }
        
        /// <summary>
        /// Reads tags until the end of input, signalled by tag 0, or an end-group tag, which hands
        /// control back to an enclosing group. A tag is the field number shifted left 3, ORed with
        /// the wire type. So 8 is field 1 varint, 18 is field 2 length-delimited, 24 is field 3
        /// varint and 34 is field 4 length-delimited.
        /// </summary>
        public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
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
                // Tags not matched below go to the base class's unknown-field handling. Parsing
                // then continues with the next tag.
                ParseUnknownField(input, extensionRegistry, tag);
                continue;
              }
              case 8: {
                Id = input.ReadInt64();
                continue;
              }
              case 18: {
                Name = input.ReadString();
                continue;
              }
              case 24: {
                int rawValue = input.ReadEnum();
                // An enum number outside the declared members, such as 9, is skipped. Type keeps
                // its earlier value and has-flag.
                if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.ContactNickname.Types.Type), rawValue)) continue;
                Type = (global::com.norvitec.pmp.models.ContactNickname.Types.Type) rawValue;
                continue;
              }
              case 34: {
                Label = input.ReadString();
                continue;
              }
            }
          }
          
        }
        
        
        #region Properties
        public bool HasId {
          get { return result.HasId; }
        }
        public long Id {
          get { return result.Id; }
          set { SetId(value); }
        }
        /// <summary>
        /// Sets the has-flag along with the value. Setting 0 therefore still marks Id as present,
        /// and it is written on output.
        /// </summary>
        public Builder SetId(long value) {
          result.hasId = true;
          result.id_ = value;
          return this;
        }
        /// <summary>
        /// Restores the unset state: the flag goes false and the value returns to 0.
        /// </summary>
        public Builder ClearId() {
          result.hasId = false;
          result.id_ = 0L;
          return this;
        }
        
        public bool HasName {
          get { return result.HasName; }
        }
        public string Name {
          get { return result.Name; }
          set { SetName(value); }
        }
        /// <summary>
        /// Rejects null before touching result, so a failed call leaves Name and its flag
        /// unchanged.
        /// </summary>
        public Builder SetName(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasName = true;
          result.name_ = value;
          return this;
        }
        public Builder ClearName() {
          result.hasName = false;
          result.name_ = "";
          return this;
        }
        
        public bool HasType {
          get { return result.HasType; }
        }
        public global::com.norvitec.pmp.models.ContactNickname.Types.Type Type {
          get { return result.Type; }
          set { SetType(value); }
        }
        public Builder SetType(global::com.norvitec.pmp.models.ContactNickname.Types.Type value) {
          result.hasType = true;
          result.type_ = value;
          return this;
        }
        /// <summary>
        /// Clearing goes back to CN_DEFAULT, which matches the field's starting value.
        /// </summary>
        public Builder ClearType() {
          result.hasType = false;
          result.type_ = global::com.norvitec.pmp.models.ContactNickname.Types.Type.CN_DEFAULT;
          return this;
        }
        
        public bool HasLabel {
          get { return result.HasLabel; }
        }
        public string Label {
          get { return result.Label; }
          set { SetLabel(value); }
        }
        /// <summary>
        /// Like SetName, this throws on null before changing anything. An empty string is accepted
        /// and counts as set.
        /// </summary>
        public Builder SetLabel(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasLabel = true;
          result.label_ = value;
          return this;
        }
        /// <summary>
        /// Returns Label to an empty string with its flag false. An unset Label then matches a
        /// fresh message.
        /// </summary>
        public Builder ClearLabel() {
          result.hasLabel = false;
          result.label_ = "";
          return this;
        }
        #endregion
      }
      
    }
    
    #endregion
    
}

#endregion Designer generated code
