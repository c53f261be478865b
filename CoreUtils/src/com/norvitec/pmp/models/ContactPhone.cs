/*
 * Defines an immutable phone-number record for a contact, built and serialized with the Google
 * Protocol Buffers lite runtime. It has five optional fields: id, number, type, label and
 * is-primary. A Builder fills a private ContactPhone instance field by field, or merges it from
 * another message or a wire-format stream. Build then hands that instance out and detaches it from
 * the builder. Each field pairs a value with a has-flag; only flagged fields are written, hashed,
 * compared, printed or merged. The serialized size is computed once and cached on the instance.
 */
using com.norvitec.pmp.models;
using System;
using System.IO;
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models
{
    /// <summary>
    /// Instances are only populated through Builder, which writes the private fields directly; the
    /// class exposes no setters of its own.
    /// </summary>
    public sealed class ContactPhone : global::Google.ProtocolBuffers.GeneratedMessageLite<ContactPhone, ContactPhone.Builder> 
    {
        public const int IdFieldNumber = 1;
        public const int NumberFieldNumber = 2;
        public const int TypeFieldNumber = 3;
        public const int LabelFieldNumber = 4;
        public const int IsPrimaryFieldNumber = 5;
        /// <summary>
        /// Shared empty message created by the static constructor, with no has-flag set; MergeFrom
        /// uses it as a reference-equality shortcut.
        /// </summary>
        private static readonly ContactPhone defaultInstance;
        /// <summary>
        /// Each has-flag records whether its field was explicitly set; while a flag is false the
        /// paired value holds the constructor default and is ignored everywhere.
        /// </summary>
        private bool hasId;
        private long id_;
        private bool hasNumber;
        private string number_;
        private bool hasType;
        private ContactPhone.Types.Type type_;
        private bool hasLabel;
        private string label_;
        private bool hasIsPrimary;
        private int isPrimary_;
        /// <summary>
        /// Holds -1 until SerializedSize first runs; 0 cannot mark "not computed" because a message
        /// with no fields set really does serialize to 0 bytes.
        /// </summary>
        private int memoizedSerializedSize;

        public static ContactPhone DefaultInstance {
            get { return defaultInstance; }
        }

        public override ContactPhone DefaultInstanceForType {
            get { return defaultInstance; }
        }

        protected override ContactPhone ThisMessage {
            get { return this; }
        }

        public bool HasId {
            get { return this.hasId; }
        }

        public long Id {
            get { return this.id_; }
        }

        public bool HasNumber {
            get { return this.hasNumber; }
        }

        public string Number {
            get { return this.number_; }
        }

        public bool HasType {
            get { return this.hasType; }
        }

        public ContactPhone.Types.Type Type {
            get { return this.type_; }
        }

        public bool HasLabel {
            get { return this.hasLabel; }
        }

        public string Label {
            get { return this.label_; }
        }

        public bool HasIsPrimary {
            get { return this.hasIsPrimary; }
        }

        public int IsPrimary {
            get { return this.isPrimary_; }
        }

        /// <summary>
        /// No field has to be set for a message to count as initialized, so this is true in every
        /// state.
        /// </summary>
        public override bool IsInitialized {
            get { 
                return true;
            }
        }

        /// <summary>
        /// Emits each set field as a tag plus value, in ascending field-number order, using the
        /// same field numbers as the FieldNumber constants.
        /// </summary>
        public override void WriteTo(pb::CodedOutputStream output) {
            // Computes and caches the size before writing; the local value itself is not used
            // here.
            int dummySize = SerializedSize;
            if (HasId) {
                output.WriteInt64(1, Id);
            }
            if (HasNumber) {
                output.WriteString(2, Number);
            }
            if (HasType) {
                output.WriteEnum(3, (int) Type);
            }
            if (HasLabel) {
                output.WriteString(4, Label);
            }
            if (HasIsPrimary) {
                output.WriteInt32(5, IsPrimary);
            }
        }

        /// <summary>
        /// Sums the tag and value bytes of every set field. For example, Id = 300 costs 1 tag byte
        /// plus 2 varint bytes, and Number "555" costs 1 tag byte, 1 length byte and 3 UTF-8 bytes,
        /// giving 8.
        /// </summary>
        public override int SerializedSize {
            get {
                int size = memoizedSerializedSize;
                // Once cached, the size is returned without recomputing, which relies on the
                // fields not changing after the first call.
                if (size != -1)
                    return size;
                
                
                size = 0;
                if (HasId) {
                    size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
                }
                if (HasNumber) {
                    size += pb::CodedOutputStream.ComputeStringSize(2, Number);
                }
                if (HasType) {
                    size += pb::CodedOutputStream.ComputeEnumSize(3, (int) Type);
                }
                if (HasLabel) {
                    size += pb::CodedOutputStream.ComputeStringSize(4, Label);
                }
                if (HasIsPrimary) {
                    size += pb::CodedOutputStream.ComputeInt32Size(5, IsPrimary);
                }
                memoizedSerializedSize = size;
                return size;
            }
        }
        
        /// <summary>
        /// XOR-combines the type hash with the hash of each set field, so two messages that Equals
        /// accepts always produce the same hash; unset fields do not contribute.
        /// </summary>
        public override int GetHashCode() {
            int hash = GetType().GetHashCode();
            if (hasId) hash ^= id_.GetHashCode();
            if (hasNumber) hash ^= number_.GetHashCode();
            if (hasType) hash ^= type_.GetHashCode();
            if (hasLabel) hash ^= label_.GetHashCode();
            if (hasIsPrimary) hash ^= isPrimary_.GetHashCode();
            return hash;
        }

        /// <summary>
        /// Two messages match only if every has-flag agrees and each set field's value is equal;
        /// values behind a false flag are never compared.
        /// </summary>
        public override bool Equals(object obj) {
            ContactPhone other = obj as ContactPhone;
            if (other == null)
                return false;
            if (hasId != other.hasId || (hasId && !id_.Equals(other.id_)))
                return false;
            if (hasNumber != other.hasNumber || (hasNumber && !number_.Equals(other.number_)))
                return false;
            if (hasType != other.hasType || (hasType && !type_.Equals(other.type_)))
                return false;
            if (hasLabel != other.hasLabel || (hasLabel && !label_.Equals(other.label_)))
                return false;
            if (hasIsPrimary != other.hasIsPrimary || (hasIsPrimary && !isPrimary_.Equals(other.isPrimary_)))
                return false;
            return true;
        }
        
        /// <summary>
        /// Passes each field's wire name and has-flag to PrintField, which receives the flag so it
        /// can tell whether the field was set.
        /// </summary>
        public override void PrintTo(global::System.IO.TextWriter writer) {
            PrintField("id", hasId, id_, writer);
            PrintField("number", hasNumber, number_, writer);
            PrintField("type", hasType, type_, writer);
            PrintField("label", hasLabel, label_, writer);
            PrintField("is_primary", hasIsPrimary, isPrimary_, writer);
        }
        

        /// <summary>
        /// Each ParseFrom overload starts a fresh builder, merges the given input into it and
        /// finishes with BuildParsed; the overloads differ only in the input source and the
        /// extension registry.
        /// </summary>
        public static ContactPhone ParseFrom(pb::ByteString data) {
            return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static ContactPhone ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static ContactPhone ParseFrom(byte[] data) {
            return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static ContactPhone ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static ContactPhone ParseFrom(global::System.IO.Stream input) {
            return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static ContactPhone ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// The delimited variants expect a length prefix before the message bytes, so several
        /// messages can be read one after another from a single stream.
        /// </summary>
        public static ContactPhone ParseDelimitedFrom(global::System.IO.Stream input) {
            return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static ContactPhone ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static ContactPhone ParseFrom(pb::CodedInputStream input) {
            return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static ContactPhone ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// Returns a new builder preloaded with this message's set fields; later edits affect only
        /// the copy, not this instance.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        public static Builder CreateBuilder(ContactPhone prototype) {
          return new Builder().MergeFrom(prototype);
        }
        
        
        /// <summary>
        /// Creates the shared default instance once, from an empty builder, before any static
        /// member of the class is used.
        /// </summary>
        static ContactPhone() {
            defaultInstance = new Builder().BuildPartial();
            // Reading the Descriptor property forces static initialization of the type that
            // declares it; the comparison result is thrown away.
            object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
        }
        
        /// <summary>
        /// Sets string fields to empty rather than null and the type to CP_HOME, so the getters
        /// return these values when a field is unset; -1 marks the size as not yet computed.
        /// </summary>
        public ContactPhone() {
            number_ = "";
            type_ = ContactPhone.Types.Type.CP_HOME;
            label_ = "";
            memoizedSerializedSize = -1;
        }
        
        /// <summary>
        /// Mutable builder that writes straight into the private fields of the ContactPhone it
        /// wraps and gives that object away when built.
        /// </summary>
        public sealed class Builder : global::Google.ProtocolBuffers.GeneratedBuilderLite<ContactPhone, Builder> {
            /// <summary>
            /// Message under construction; BuildPartial sets it to null, and Clear creates a new
            /// one.
            /// </summary>
            private ContactPhone result;
            protected override Builder ThisBuilder {
                get { return this; }
            }
            
            public Builder() {
                result = new ContactPhone();
            }
            
            protected override ContactPhone MessageBeingBuilt {
                get { return result; }
            }
            
            /// <summary>
            /// Replaces the message being built with a new empty one, which also makes the builder
            /// usable again after BuildPartial.
            /// </summary>
            public override Builder Clear() {
                result = new ContactPhone();
                return this;
            }
            
            public override Builder Clone() {
                return new Builder().MergeFrom(result);
            }
            
            public override ContactPhone DefaultInstanceForType {
                get { return global::com.norvitec.pmp.models.ContactPhone.DefaultInstance; }
            }
            
            /// <summary>
            /// Hands out the wrapped instance itself rather than a copy and drops the reference, so
            /// a second call throws and the returned message cannot be changed through this
            /// builder.
            /// </summary>
            public override ContactPhone BuildPartial() {
                if (result == null) {
                    throw new global::System.InvalidOperationException("build() has already been called on this Builder");
                }
                ContactPhone returnMe = result;
                result = null;
                return returnMe;
            }
            
            /// <summary>
            /// A ContactPhone goes to the typed overload; any other message type is passed to the
            /// base class.
            /// </summary>
            public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is ContactPhone) {
                    return MergeFrom((ContactPhone) other);
                } else {
                    base.MergeFrom(other);
                    return this;
                }
            }
            
            /// <summary>
            /// Copies only the fields set on other, overwriting those values here and leaving the
            /// builder's other fields unchanged.
            /// </summary>
            public override Builder MergeFrom(ContactPhone other) {
                // The default instance has no fields set, so merging it would change nothing.
                if (other == global::com.norvitec.pmp.models.ContactPhone.DefaultInstance) return this;
                if (other.HasId) {
                    Id = other.Id;
                }
                if (other.HasNumber) {
                    Number = other.Number;
                }
                if (other.HasType) {
                    Type = other.Type;
                }
                if (other.HasLabel) {
                    Label = other.Label;
                }
                if (other.HasIsPrimary) {
                    IsPrimary = other.IsPrimary;
                }
                return this;
            }
            
            public override Builder MergeFrom(pb::CodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
            }
            
            /// <summary>
            /// Reads tags until the input ends or an end-group tag closes an enclosing group; a
            /// repeated field number overwrites the earlier value.
            /// </summary>
            public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                while (true) {
                    uint tag = input.ReadTag();
                    switch (tag) {
                        // ReadTag returns 0 when no bytes are left, which ends the message.
                        case 0: {
                            return this;			
                        }
                        default: {					
                            // An end-group tag belongs to the enclosing group, so parsing stops
                            // here and leaves it to the caller; any other unrecognized tag is
                            // skipped by ParseUnknownField.
                            if (pb::WireFormat.IsEndGroupTag(tag)) {
                                return this;
                            }
                            ParseUnknownField(input, extensionRegistry, tag);
                            break;
                        }
                        // A tag is the field number shifted left by 3, ORed with the wire type: 8
                        // = 1<<3|0 is id as a varint, 18 = 2<<3|2 is number as a length-delimited
                        // string, 24 = type, 34 = label, and 40 = is_primary.
                        case 8: {
                            Id = input.ReadInt64();
                            break;
                        }
                        case 18: {
                            Number = input.ReadString();
                            break;
                        }
                        case 24: {
                            // An enum number outside Types.Type, such as 99, is discarded without
                            // being stored, so HasType and any earlier type value stay as they
                            // were.
                            int rawValue = input.ReadEnum();
                            if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.ContactPhone.Types.Type), rawValue)) {
                                break;
                            }
                            Type = (global::com.norvitec.pmp.models.ContactPhone.Types.Type) rawValue;
                            break;
                        }
                        case 34: {
                            Label = input.ReadString();
                            break;
                        }
                        case 40: {
                            IsPrimary = input.ReadInt32();
                            break;
                        }
                    }
                }
            }

            
            public bool HasId {
                get { return result.HasId; }
            }
            public long Id {
                get { return result.Id; }
                set { SetId(value); }
            }
            /// <summary>
            /// Sets the flag together with the value, so an explicit 0 still counts as set and is
            /// serialized.
            /// </summary>
            public Builder SetId(long value) {
                result.hasId = true;
                result.id_ = value;
                return this;
            }
            /// <summary>
            /// Clearing restores the constructor default and drops the flag, so the field is no
            /// longer written or compared.
            /// </summary>
            public Builder ClearId() {
                result.hasId = false;
                result.id_ = 0L;
                return this;
            }
            
            public bool HasNumber {
                get { return result.HasNumber; }
            }
            public string Number {
                get { return result.Number; }
                set { SetNumber(value); }
            }
            /// <summary>
            /// Null is rejected before anything changes, which keeps the invariant that a set
            /// string field never holds null.
            /// </summary>
            public Builder SetNumber(string value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                result.hasNumber = true;
                result.number_ = value;
                return this;
            }
            public Builder ClearNumber() {
                result.hasNumber = false;
                result.number_ = "";
                return this;
            }
            
            public bool HasType {
                get { return result.HasType; }
            }
            public global::com.norvitec.pmp.models.ContactPhone.Types.Type Type {
                get { return result.Type; }
                set { SetType(value); }
            }
            public Builder SetType(global::com.norvitec.pmp.models.ContactPhone.Types.Type value) {
                result.hasType = true;
                result.type_ = value;
                return this;
            }
            public Builder ClearType() {
                result.hasType = false;
                // The cleared value is CP_HOME, matching the constructor default, not CP_CUSTOM,
                // which is enum value 0.
                result.type_ = global::com.norvitec.pmp.models.ContactPhone.Types.Type.CP_HOME;
                return this;
            }
            
            public bool HasLabel {
                get { return result.HasLabel; }
            }
            public string Label {
                get { return result.Label; }
                set { SetLabel(value); }
            }
            public Builder SetLabel(string value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                result.hasLabel = true;
                result.label_ = value;
                return this;
            }
            public Builder ClearLabel() {
                result.hasLabel = false;
                result.label_ = "";
                return this;
            }
            
            public bool HasIsPrimary {
                get { return result.HasIsPrimary; }
            }
            public int IsPrimary {
                get { return result.IsPrimary; }
                set { SetIsPrimary(value); }
            }
            /// <summary>
            /// Stored and encoded as an int32 varint rather than a bool; 1 costs 2 bytes with its
            /// tag, and a negative value is sign-extended to a 10-byte varint.
            /// </summary>
            public Builder SetIsPrimary(int value) {
                result.hasIsPrimary = true;
                result.isPrimary_ = value;
                return this;
            }
            public Builder ClearIsPrimary() {
                result.hasIsPrimary = false;
                result.isPrimary_ = 0;
                return this;
            }
        }
        
        /// <summary>
        /// Holds the phone-type enum nested in the message; its numbers are what ReadEnum and
        /// WriteEnum put on the wire.
        /// </summary>
        public static class Types {
            public enum Type {
                /// <summary>
                /// Any value not listed here is dropped during parsing, because MergeFrom checks
                /// each number with Enum.IsDefined before storing it.
                /// </summary>
                CP_CUSTOM = 0,
                CP_HOME = 1,
                CP_MOBILE = 2,
                CP_WORK = 3,
                CP_FAX_WORK = 4,
                CP_FAX_HOME = 5,
                CP_PAGER = 6,
                CP_OTHER = 7,
                CP_CALLBACK = 8,
                CP_CAR = 9,
                CP_COMPANY_MAIN = 10,
                CP_ISDN = 11,
                CP_MAIN = 12,
                CP_OTHER_FAX = 13,
                CP_RADIO = 14,
                CP_TELEX = 15,
                CP_TTY_TDD = 16,
                CP_WORK_MOBILE = 17,
                CP_WORK_PAGER = 18,
                CP_ASSISTANT = 19,
                CP_MMS = 20,
            }
        }
    }
}
