/*
 * Models one protocol buffers lite message of eleven optional fields (an int64, eight strings, a
 * three-value enum and an int32) as an immutable ContactOrganization plus a mutable nested
 * Builder. A Builder owns a private message instance, its setters write straight into that
 * instance's fields, and BuildPartial hands the instance out and detaches it. The ParseFrom
 * overloads feed bytes through Builder.MergeFrom, which maps each wire tag to a setter; WriteTo
 * and SerializedSize go the other way. Every field carries a presence flag, and writing,
 * measuring, equality, hashing and merging all check that flag before the value.
 */
using pb = global::Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;

namespace com {
  namespace norvitec {
    namespace pmp {
      namespace models {
    public sealed class ContactOrganization :
        pb::GeneratedMessageLite<ContactOrganization, ContactOrganization.Builder> {
      /// <summary>
      /// Shared empty message: a builder's fresh instance with no presence flag set.
      /// Builder.MergeFrom compares against it by reference to skip merging, and
      /// Builder.DefaultInstanceForType returns it.
      /// </summary>
      private static readonly ContactOrganization defaultInstance = new Builder().BuildPartial();
      // Constructors and field accessors.
      public ContactOrganization() {
        company_ = "";
        type_ = global::com.norvitec.pmp.models.ContactOrganization.Types.Type.CO_WORK;
        label_ = "";
        title_ = "";
        department_ = "";
        jobDescription_ = "";
        symbol_ = "";
        phoneticName_ = "";
        officeLocation_ = "";
      }

      public static ContactOrganization DefaultInstance
      {
        get {
          return defaultInstance;
        }
      }

      public override ContactOrganization DefaultInstanceForType {
        get { return defaultInstance; }
      }

      protected override ContactOrganization ThisMessage {
        get { return this; }
      }
      
      /// <summary>
      /// Reads Proto.Contact.Descriptor and discards the comparison; the line is there only for the
      /// side effect of evaluating that property when this class is first initialized.
      /// </summary>
      static ContactOrganization() {
        object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
      }
      #region Nested types
      public static class Types {
        /// <summary>
        /// Values the parser keeps: Builder.MergeFrom stores a wire enum only when Enum.IsDefined
        /// finds it among these three, so adding a member here widens what parsing accepts.
        /// </summary>
        public enum Type {
          CO_CUSTOM = 0,
          CO_WORK = 1,
          CO_OTHER = 2,
        }
        
      }
      #endregion
      /// <summary>
      /// Field numbers are also written as literals in WriteTo, SerializedSize and the parse tags
      /// rather than read from these constants, so changing a number means editing all of those
      /// places together.
      /// </summary>
      public const int IdFieldNumber = 1;
      /// <summary>
      /// Each field follows one pattern: a has flag, a backing value and read-only getters, with
      /// only Builder setting the flag and value. HasId tells an explicit 0 apart from an absent
      /// Id.
      /// </summary>
      private bool hasId;
      private long id_ = 0L;
      public bool HasId {
        get { return hasId; }
      }
      public long Id {
        get { return id_; }
      }

      public const int CompanyFieldNumber = 2;
      private bool hasCompany;
      private string company_;
      public bool HasCompany {
        get { return hasCompany; }
      }
      public string Company {
        get { return company_; }
      }

      public const int TypeFieldNumber = 3;
      private bool hasType;
      private global::com.norvitec.pmp.models.ContactOrganization.Types.Type type_ = global::com.norvitec.pmp.models.ContactOrganization.Types.Type.CO_WORK;
      public bool HasType {
        get { return hasType; }
      }
      public global::com.norvitec.pmp.models.ContactOrganization.Types.Type Type {
        get { return type_; }
      }

      public const int LabelFieldNumber = 4;
      private bool hasLabel;
      private string label_;
      public bool HasLabel {
        get { return hasLabel; }
      }
      public string Label {
        get { return label_; }
      }

      public const int TitleFieldNumber = 5;
      private bool hasTitle;
      private string title_;
      public bool HasTitle {
        get { return hasTitle; }
      }
      public string Title {
        get { return title_; }
      }

      public const int DepartmentFieldNumber = 6;
      private bool hasDepartment;
      private string department_;
      public bool HasDepartment {
        get { return hasDepartment; }
      }
      public string Department {
        get { return department_; }
      }

      public const int JobDescriptionFieldNumber = 7;
      private bool hasJobDescription;
      private string jobDescription_;
      public bool HasJobDescription {
        get { return hasJobDescription; }
      }
      public string JobDescription {
        get { return jobDescription_; }
      }

      public const int SymbolFieldNumber = 8;
      private bool hasSymbol;
      private string symbol_;
      public bool HasSymbol {
        get { return hasSymbol; }
      }
      public string Symbol {
        get { return symbol_; }
      }

      public const int PhoneticNameFieldNumber = 9;
      private bool hasPhoneticName;
      private string phoneticName_;
      public bool HasPhoneticName {
        get { return hasPhoneticName; }
      }
      public string PhoneticName {
        get { return phoneticName_; }
      }

      public const int OfficeLocationFieldNumber = 10;
      private bool hasOfficeLocation;
      private string officeLocation_;
      public bool HasOfficeLocation {
        get { return hasOfficeLocation; }
      }
      public string OfficeLocation {
        get { return officeLocation_; }
      }

      public const int IsPrimaryFieldNumber = 11;
      private bool hasIsPrimary;
      /// <summary>
      /// Stored and sent as an int32 rather than a bool, so any integer is kept as given; a
      /// negative value such as -1 costs ten bytes plus the tag on the wire, because int32 varints
      /// are sign-extended to 64 bits.
      /// </summary>
      private int isPrimary_ = 0;
      public bool HasIsPrimary {
        get { return hasIsPrimary; }
      }
      public int IsPrimary {
        get { return isPrimary_; }
      }
      
      /// <summary>
      /// Returns true because no field is required; a message with nothing set still counts as
      /// complete.
      /// </summary>
      public override bool IsInitialized {
        get {
          return true;
        }
      }
      
      /// <summary>
      /// Writes present fields in ascending field-number order, each with its own tag. A field set
      /// to its default, for example Company set to "", is still written because only the has flag
      /// is checked; unset fields produce no bytes, so an empty message serializes to zero bytes.
      /// </summary>
      public override void WriteTo(pb::CodedOutputStream output) {
        // Reading SerializedSize here computes and stores memoizedSerializedSize before any bytes
        // are written.
        int size = SerializedSize;
        if (HasId) {
          output.WriteInt64(1, Id);
        }
        if (HasCompany) {
          output.WriteString(2, Company);
        }
        if (HasType) {
          output.WriteEnum(3, (int) Type);
        }
        if (HasLabel) {
          output.WriteString(4, Label);
        }
        if (HasTitle) {
          output.WriteString(5, Title);
        }
        if (HasDepartment) {
          output.WriteString(6, Department);
        }
        if (HasJobDescription) {
          output.WriteString(7, JobDescription);
        }
        if (HasSymbol) {
          output.WriteString(8, Symbol);
        }
        if (HasPhoneticName) {
          output.WriteString(9, PhoneticName);
        }
        if (HasOfficeLocation) {
          output.WriteString(10, OfficeLocation);
        }
        if (HasIsPrimary) {
          output.WriteInt32(11, IsPrimary);
        }
      }
      
      /// <summary>
      /// -1 marks the size as not yet computed. Nothing resets it, so the first read fixes the size
      /// for the life of this object; it must only be read once the builder has finished setting
      /// fields.
      /// </summary>
      private int memoizedSerializedSize = -1;
      public override int SerializedSize {
        get {
          int size = memoizedSerializedSize;
          if (size != -1) return size;
          
          // Sums tag plus payload for each present field. Example: Id 300 adds ComputeInt64Size(1,
          // 300) = 1 tag byte + 2 varint bytes = 3, and Company "abcd" adds 1 tag byte + 1 length
          // byte + 4 = 6, for 9 in total.
          size = 0;
          if (HasId) {
            size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
          }
          if (HasCompany) {
            size += pb::CodedOutputStream.ComputeStringSize(2, Company);
          }
          if (HasType) {
            size += pb::CodedOutputStream.ComputeEnumSize(3, (int) Type);
          }
          if (HasLabel) {
            size += pb::CodedOutputStream.ComputeStringSize(4, Label);
          }
          if (HasTitle) {
            size += pb::CodedOutputStream.ComputeStringSize(5, Title);
          }
          if (HasDepartment) {
            size += pb::CodedOutputStream.ComputeStringSize(6, Department);
          }
          if (HasJobDescription) {
            size += pb::CodedOutputStream.ComputeStringSize(7, JobDescription);
          }
          if (HasSymbol) {
            size += pb::CodedOutputStream.ComputeStringSize(8, Symbol);
          }
          if (HasPhoneticName) {
            size += pb::CodedOutputStream.ComputeStringSize(9, PhoneticName);
          }
          if (HasOfficeLocation) {
            size += pb::CodedOutputStream.ComputeStringSize(10, OfficeLocation);
          }
          if (HasIsPrimary) {
            size += pb::CodedOutputStream.ComputeInt32Size(11, IsPrimary);
          }
          memoizedSerializedSize = size;
          return size;
        }
      }
      
      public override int GetHashCode() {
        // Starts from the runtime type's hash and XORs in the hash of each present field only,
        // matching Equals, which ignores the values of absent fields; two equal messages therefore
        // get equal hashes.
        int hash = GetType().GetHashCode();
        if (hasId) hash ^= id_.GetHashCode();
        if (hasCompany) hash ^= company_.GetHashCode();
        if (hasType) hash ^= type_.GetHashCode();
        if (hasLabel) hash ^= label_.GetHashCode();
        if (hasTitle) hash ^= title_.GetHashCode();
        if (hasDepartment) hash ^= department_.GetHashCode();
        if (hasJobDescription) hash ^= jobDescription_.GetHashCode();
        if (hasSymbol) hash ^= symbol_.GetHashCode();
        if (hasPhoneticName) hash ^= phoneticName_.GetHashCode();
        if (hasOfficeLocation) hash ^= officeLocation_.GetHashCode();
        if (hasIsPrimary) hash ^= isPrimary_.GetHashCode();
        return hash;
      }
      
      /// <summary>
      /// Two messages are equal only if every field has the same presence flag and, where present,
      /// the same value. So a message with Company explicitly set to "" is not equal to one where
      /// Company is unset, although both return "" from Company.
      /// </summary>
      public override bool Equals(object obj) {
        ContactOrganization other = obj as ContactOrganization;
        if (other == null) return false;
        if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
        if (hasCompany != other.hasCompany || (hasCompany && !company_.Equals(other.company_))) return false;
        if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
        if (hasLabel != other.hasLabel || (hasLabel && !label_.Equals(other.label_))) return false;
        if (hasTitle != other.hasTitle || (hasTitle && !title_.Equals(other.title_))) return false;
        if (hasDepartment != other.hasDepartment || (hasDepartment && !department_.Equals(other.department_))) return false;
        if (hasJobDescription != other.hasJobDescription || (hasJobDescription && !jobDescription_.Equals(other.jobDescription_))) return false;
        if (hasSymbol != other.hasSymbol || (hasSymbol && !symbol_.Equals(other.symbol_))) return false;
        if (hasPhoneticName != other.hasPhoneticName || (hasPhoneticName && !phoneticName_.Equals(other.phoneticName_))) return false;
        if (hasOfficeLocation != other.hasOfficeLocation || (hasOfficeLocation && !officeLocation_.Equals(other.officeLocation_))) return false;
        if (hasIsPrimary != other.hasIsPrimary || (hasIsPrimary && !isPrimary_.Equals(other.isPrimary_))) return false;
        return true;
      }
      
      /// <summary>
      /// Passes each field with its snake_case proto name and presence flag to the base PrintField,
      /// in field-number order.
      /// </summary>
      public override void PrintTo(global::System.IO.TextWriter writer) {
        PrintField("id", hasId, id_, writer);
        PrintField("company", hasCompany, company_, writer);
        PrintField("type", hasType, type_, writer);
        PrintField("label", hasLabel, label_, writer);
        PrintField("title", hasTitle, title_, writer);
        PrintField("department", hasDepartment, department_, writer);
        PrintField("job_description", hasJobDescription, jobDescription_, writer);
        PrintField("symbol", hasSymbol, symbol_, writer);
        PrintField("phonetic_name", hasPhoneticName, phoneticName_, writer);
        PrintField("office_location", hasOfficeLocation, officeLocation_, writer);
        PrintField("is_primary", hasIsPrimary, isPrimary_, writer);
      }

      #region MessageLite methods
      
      /// <summary>
      /// Each ParseFrom and ParseDelimitedFrom overload makes a fresh Builder, merges the input
      /// into it and finishes with BuildParsed; the overloads differ only in input type and whether
      /// an ExtensionRegistry is passed.
      /// </summary>
      public static ContactOrganization ParseFrom(pb::ByteString data) {
        return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      public static ContactOrganization ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      public static ContactOrganization ParseFrom(byte[] data) {
        return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
      }
      public static ContactOrganization ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
      }
      public static ContactOrganization ParseFrom(global::System.IO.Stream input) {
        return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static ContactOrganization ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      /// <summary>
      /// Reads a varint length prefix first and then only that many bytes, so several messages can
      /// be read one after another from the same stream.
      /// </summary>
      public static ContactOrganization ParseDelimitedFrom(global::System.IO.Stream input) {
        return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
      }
      public static ContactOrganization ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
      }
      public static ContactOrganization ParseFrom(pb::CodedInputStream input) {
        return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
      }
      public static ContactOrganization ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
      }
      public static Builder CreateBuilder() { return new Builder(); }
      public override Builder ToBuilder() { return CreateBuilder(this); }
      public override Builder CreateBuilderForType() { return new Builder(); }
      /// <summary>
      /// The new builder copies only the prototype's present fields into its own message, so edits
      /// made through ToBuilder never change the prototype.
      /// </summary>
      public static Builder CreateBuilder(ContactOrganization prototype) {
        return new Builder().MergeFrom(prototype);
      }
      
      #endregion
      
      /// <summary>
      /// Collects field values in result until BuildPartial. After that result is null: a second
      /// BuildPartial throws InvalidOperationException and setters would fail dereferencing result,
      /// until Clear installs a new message.
      /// </summary>
      public sealed class Builder : pb::GeneratedBuilderLite<ContactOrganization, Builder> {
        private ContactOrganization result;

        public Builder() {
          result = new ContactOrganization();
        }
        
        protected override Builder ThisBuilder {
          get { return this; }
        }
        protected override ContactOrganization MessageBeingBuilt {
          get { return result; }
        }
        
        /// <summary>
        /// Replaces result instead of clearing flags, so a builder that has already been built
        /// becomes usable again.
        /// </summary>
        public override Builder Clear() {
          result = new ContactOrganization();
          return this;
        }
        
        /// <summary>
        /// Copies only the present fields of result into a new builder; the clone has its own
        /// message, so later edits on either side stay separate.
        /// </summary>
        public override Builder Clone() {
          return new Builder().MergeFrom(result);
        }

        public override ContactOrganization DefaultInstanceForType {
          get { return global::com.norvitec.pmp.models.ContactOrganization.DefaultInstance; }
        }
        
        /// <summary>
        /// Hands out the message without copying and drops the builder's reference, so the returned
        /// object can no longer be changed through this builder.
        /// </summary>
        public override ContactOrganization BuildPartial() {
          if (result == null) {
            throw new global::System.InvalidOperationException("build() has already been called on this Builder");
          }
          ContactOrganization returnMe = result;
          result = null;
          return returnMe;
        }
        
        /// <summary>
        /// Takes the typed path when other is a ContactOrganization; any other message type goes to
        /// the base class.
        /// </summary>
        public override Builder MergeFrom(pb::IMessageLite other) {
          if (other is ContactOrganization) {
            return MergeFrom((ContactOrganization) other);
          } else {
            base.MergeFrom(other);
            return this;
          }
        }
        
        /// <summary>
        /// Copies each present field of other over the builder's value and leaves the rest alone.
        /// Example: the builder has Company "a" and other has only Title "b" set; the result has
        /// Company "a" and Title "b". The reference check skips the shared default instance, which
        /// has no field set.
        /// </summary>
        public override Builder MergeFrom(ContactOrganization other) {
          if (other == global::com.norvitec.pmp.models.ContactOrganization.DefaultInstance) return this;
          if (other.HasId) {
            Id = other.Id;
          }
          if (other.HasCompany) {
            Company = other.Company;
          }
          if (other.HasType) {
            Type = other.Type;
          }
          if (other.HasLabel) {
            Label = other.Label;
          }
          if (other.HasTitle) {
            Title = other.Title;
          }
          if (other.HasDepartment) {
            Department = other.Department;
          }
          if (other.HasJobDescription) {
            JobDescription = other.JobDescription;
          }
          if (other.HasSymbol) {
            Symbol = other.Symbol;
          }
          if (other.HasPhoneticName) {
            PhoneticName = other.PhoneticName;
          }
          if (other.HasOfficeLocation) {
            OfficeLocation = other.OfficeLocation;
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
        /// Reads tags until the input ends (tag 0) or an end-group tag appears, the latter
        /// returning control to an enclosing group parse. A tag is the field number shifted left
        /// three bits OR the wire type, so 8 is field 1 varint, 18 is (2 &lt;&lt; 3) | 2 for the
        /// length-delimited Company string, and 88 is (11 &lt;&lt; 3) | 0 for IsPrimary. A field
        /// that appears twice keeps its last value because each setter overwrites.
        /// </summary>
        public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
          while (true) {
            uint tag = input.ReadTag();
            switch (tag) {
              case 0: {
                return this;
              }
              // Any tag not listed, including a known field number with an unexpected wire type
              // such as 16 for Company, is handed to ParseUnknownField.
              default: {
                if (pb::WireFormat.IsEndGroupTag(tag)) {
                  return this;
                }
                ParseUnknownField(input, extensionRegistry, tag);
                break;
              }
              case 8: {
                Id = input.ReadInt64();
                break;
              }
              case 18: {
                Company = input.ReadString();
                break;
              }
              case 24: {
                int rawValue = input.ReadEnum();
                // A number outside 0..2, say 7, is dropped: Type keeps whatever it held before and
                // nothing is recorded for it.
                if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.ContactOrganization.Types.Type), rawValue)) {
                  break;
                }
                Type = (global::com.norvitec.pmp.models.ContactOrganization.Types.Type) rawValue;

                break;
              }
              case 34: {
                Label = input.ReadString();
                break;
              }
              case 42: {
                Title = input.ReadString();
                break;
              }
              case 50: {
                Department = input.ReadString();
                break;
              }
              case 58: {
                JobDescription = input.ReadString();
                break;
              }
              case 66: {
                Symbol = input.ReadString();
                break;
              }
              case 74: {
                PhoneticName = input.ReadString();
                break;
              }
              case 82: {
                OfficeLocation = input.ReadString();
                break;
              }
              case 88: {
                IsPrimary = input.ReadInt32();
                break;
              }
            }
          }
        }
        
        /// <summary>
        /// Builder accessors read through to result; each Set method marks the field present and
        /// stores the value, each Clear method marks it absent and restores the constructor
        /// default, and all return this so calls can be chained.
        /// </summary>
        public bool HasId {
          get { return result.HasId; }
        }
        public long Id {
          get { return result.Id; }
          set { SetId(value); }
        }
        /// <summary>
        /// A long needs no null check; setting 0 still makes HasId true, so the zero is written on
        /// the wire.
        /// </summary>
        public Builder SetId(long value) {
          result.hasId = true;
          result.id_ = value;
          return this;
        }
        public Builder ClearId() {
          result.hasId = false;
          result.id_ = 0L;
          return this;
        }
        
        public bool HasCompany {
          get { return result.HasCompany; }
        }
        public string Company {
          get { return result.Company; }
          set { SetCompany(value); }
        }
        public Builder SetCompany(string value) {
          // Null is rejected before any state changes, so a failed call leaves both hasCompany and
          // company_ as they were.
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasCompany = true;
          result.company_ = value;
          return this;
        }
        public Builder ClearCompany() {
          result.hasCompany = false;
          result.company_ = "";
          return this;
        }
        
        public bool HasType {
          get { return result.HasType; }
        }
        public global::com.norvitec.pmp.models.ContactOrganization.Types.Type Type {
          get { return result.Type; }
          set { SetType(value); }
        }
        public Builder SetType(global::com.norvitec.pmp.models.ContactOrganization.Types.Type value) {
          result.hasType = true;
          result.type_ = value;
          return this;
        }
        /// <summary>
        /// Resets to CO_WORK, the same default the message constructor uses, not to the zero value
        /// CO_CUSTOM.
        /// </summary>
        public Builder ClearType() {
          result.hasType = false;
          result.type_ = global::com.norvitec.pmp.models.ContactOrganization.Types.Type.CO_WORK;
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
        /// Same null check and flag handling as SetCompany; "" is accepted and still counts as
        /// present.
        /// </summary>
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
        
        public bool HasTitle {
          get { return result.HasTitle; }
        }
        public string Title {
          get { return result.Title; }
          set { SetTitle(value); }
        }
        public Builder SetTitle(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasTitle = true;
          result.title_ = value;
          return this;
        }
        public Builder ClearTitle() {
          result.hasTitle = false;
          result.title_ = "";
          return this;
        }
        
        public bool HasDepartment {
          get { return result.HasDepartment; }
        }
        public string Department {
          get { return result.Department; }
          set { SetDepartment(value); }
        }
        public Builder SetDepartment(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasDepartment = true;
          result.department_ = value;
          return this;
        }
        public Builder ClearDepartment() {
          result.hasDepartment = false;
          result.department_ = "";
          return this;
        }
        
        public bool HasJobDescription {
          get { return result.HasJobDescription; }
        }
        public string JobDescription {
          get { return result.JobDescription; }
          set { SetJobDescription(value); }
        }
        public Builder SetJobDescription(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasJobDescription = true;
          result.jobDescription_ = value;
          return this;
        }
        public Builder ClearJobDescription() {
          result.hasJobDescription = false;
          result.jobDescription_ = "";
          return this;
        }
        
        public bool HasSymbol {
          get { return result.HasSymbol; }
        }
        public string Symbol {
          get { return result.Symbol; }
          set { SetSymbol(value); }
        }
        public Builder SetSymbol(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasSymbol = true;
          result.symbol_ = value;
          return this;
        }
        public Builder ClearSymbol() {
          result.hasSymbol = false;
          result.symbol_ = "";
          return this;
        }
        
        public bool HasPhoneticName {
          get { return result.HasPhoneticName; }
        }
        public string PhoneticName {
          get { return result.PhoneticName; }
          set { SetPhoneticName(value); }
        }
        public Builder SetPhoneticName(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasPhoneticName = true;
          result.phoneticName_ = value;
          return this;
        }
        public Builder ClearPhoneticName() {
          result.hasPhoneticName = false;
          result.phoneticName_ = "";
          return this;
        }
        
        public bool HasOfficeLocation {
          get { return result.HasOfficeLocation; }
        }
        public string OfficeLocation {
          get { return result.OfficeLocation; }
          set { SetOfficeLocation(value); }
        }
        public Builder SetOfficeLocation(string value) {
          pb::ThrowHelper.ThrowIfNull(value, "value");
          result.hasOfficeLocation = true;
          result.officeLocation_ = value;
          return this;
        }
        public Builder ClearOfficeLocation() {
          result.hasOfficeLocation = false;
          result.officeLocation_ = "";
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
        /// Accepts any int without a range check, writing through to result like SetId.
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
    }
    
      }
    }
  }
}
