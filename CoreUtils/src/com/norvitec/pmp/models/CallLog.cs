/*
 * Holds one call record as a protocol-buffer lite message of ten optional fields, with a nested
 * Builder that does all the field setting. A Builder writes straight into a private CallLog it
 * owns. BuildPartial hands that instance out and drops the builder's reference, so each builder
 * yields one message unless Clear is called first. Parsing runs the same path: the static
 * ParseFrom methods create a builder, feed bytes through MergeFrom, which turns each tag into a
 * setter call, and return the built message. Every field keeps a has-flag beside its value, and
 * serialization, equality, hashing and printing all consult those flags.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp.models {
  /// <summary>
  /// The message exposes only getters. Once BuildPartial has handed an instance out, no method
  /// shown here changes its fields; to alter one, call ToBuilder, which copies the set fields into
  /// a fresh instance.
  /// </summary>
  public sealed class CallLog : Google.ProtocolBuffers.GeneratedMessageLite<CallLog, CallLog.Builder> {
    // constants

    public const int IdFieldNumber = 1;
    /// <summary>
    /// Each field number also fixes the wire tag used by WriteTo and the parse switch: the tag is
    /// the number shifted left three bits plus a wire type, so field 2 (varint) becomes tag 16 and
    /// field 3 (length-delimited string) becomes tag 26.
    /// </summary>
    public const int TypeFieldNumber = 2;
    public const int NumberFieldNumber = 3;
    public const int DateFieldNumber = 4;
    public const int DurationFieldNumber = 5;
    public const int NewFieldNumber = 6;
    public const int NameFieldNumber = 7;
    public const int NumberTypeFieldNumber = 8;
    public const int NumberLabelFieldNumber = 9;
    public const int ContactIdFieldNumber = 10;

    // static fields

    private static readonly CallLog defaultInstance;

    // fields

    private bool hasId;
    /// <summary>
    /// Each value field pairs with the has-flag declared just before it. The flag alone records
    /// whether the field was set, because a field set to 0 and an unset field hold the same value.
    /// </summary>
    private long id_;
    private bool hasType;
    /// <summary>
    /// The constructor starts this at CL_INCOMING because the enum has no member with value 0, so a
    /// zero-initialized field would hold an undefined value.
    /// </summary>
    private CallLog.Types.Type type_;
    private bool hasNumber;
    private string number_;
    private bool hasDate;
    private long date_;
    private bool hasDuration;
    private long duration_;
    private bool hasNew;
    private int new_;
    private bool hasName;
    private string name_;
    private bool hasNumberType;
    private int numberType_;
    private bool hasNumberLabel;
    private string numberLabel_;
    private bool hasContactId;
    private long contactId_;
    /// <summary>
    /// A value of -1 means the size has not been computed yet. SerializedSize stores its first
    /// result here and returns that stored value on every later call.
    /// </summary>
    private int memoizedSerializedSize;

    /// <summary>
    /// Runs once, before the type is first used, so DefaultInstance is ready before any builder or
    /// parser compares against it.
    /// </summary>
    static CallLog() {
      // An untouched builder yields a message with every has-flag false, which becomes the shared
      // empty default.
      defaultInstance = new Builder().BuildPartial();
      // Reading Proto.CallLog.Descriptor makes that class's static initialization run now. The
      // comparison's result is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.CallLog.Descriptor, null);
    }

    /// <summary>
    /// Numeric fields and has-flags keep their zero and false defaults. Strings start as "" rather
    /// than null, so getters never return null for an unset string.
    /// </summary>
    public CallLog() {
      type_ = CallLog.Types.Type.CL_INCOMING;
      number_ = "";
      name_ = "";
      numberLabel_ = "";
      memoizedSerializedSize = -1;
    }
    
    /// <summary>
    /// Every field of the shared empty instance is unset, so it serializes to zero bytes and Equals
    /// returns true against any other CallLog that has no fields set.
    /// </summary>
    public static CallLog DefaultInstance {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return defaultInstance; }
    }
    
    /// <summary>
    /// Returns the same shared instance as DefaultInstance, reached through the base class's
    /// instance-level contract.
    /// </summary>
    public override CallLog DefaultInstanceForType {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return defaultInstance; }
    }
    
    /// <summary>
    /// Gives the generic base class a typed reference to this message without a cast.
    /// </summary>
    protected override CallLog ThisMessage {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return this; }
    }

    public bool HasId {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return hasId; }
    }
    /// <summary>
    /// Returns the stored value whether or not the field was set; an unset Id reads as 0, so check
    /// HasId to tell the two apart.
    /// </summary>
    public long Id {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return id_; }
    }

    public bool HasType {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return hasType; }
    }
    /// <summary>
    /// Reads CL_INCOMING when the field is unset, which looks the same as an explicit incoming call
    /// unless HasType is checked.
    /// </summary>
    public CallLog.Types.Type Type {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return type_; }
    }

    public bool HasNumber {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return hasNumber; }
    }
    /// <summary>
    /// Never null: the constructor and ClearNumber store "", and SetNumber rejects null.
    /// </summary>
    public string Number {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return number_; }
    }

    public bool HasDate {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return hasDate; }
    }
    /// <summary>
    /// Reads 0 when unset; HasDate separates that from a stored 0.
    /// </summary>
    public long Date {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return date_; }
    }

    public bool HasDuration {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return hasDuration; }
    }
    /// <summary>
    /// Reads 0 when unset; HasDuration separates that from a stored 0.
    /// </summary>
    public long Duration {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return duration_; }
    }

    public bool HasNew {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return hasNew; }
    }
    /// <summary>
    /// A plain int with no range check anywhere in this class; any value a builder or parser
    /// supplies is kept as is.
    /// </summary>
    public int New {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return new_; }
    }

    public bool HasName {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return hasName; }
    }
    /// <summary>
    /// Never null, for the same reasons as Number; "" when unset.
    /// </summary>
    public string Name {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return name_; }
    }

    public bool HasNumberType {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return hasNumberType; }
    }
    /// <summary>
    /// Stored as a plain int, not an enum, so parsing keeps any value, unlike Type.
    /// </summary>
    public int NumberType {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return numberType_; }
    }

    public bool HasNumberLabel {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return hasNumberLabel; }
    }
    /// <summary>
    /// Never null; "" when unset.
    /// </summary>
    public string NumberLabel {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return numberLabel_; }
    }

    public bool HasContactId {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return hasContactId; }
    }
    /// <summary>
    /// Reads 0 when unset; HasContactId separates that from a stored 0.
    /// </summary>
    public long ContactId {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get { return contactId_; }
    }

    /// <summary>
    /// No field is required, so every instance counts as initialized, including one with nothing
    /// set.
    /// </summary>
    public override bool IsInitialized {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes only the set fields, in ascending field-number order, each as a tag followed by its
    /// encoded value. The byte count matches SerializedSize because both test the same flags with
    /// the same encodings.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills the memoized size before any bytes are written.
      int size = SerializedSize;
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasType) {
        // The enum goes out as its integer value, so CL_MISSED is written as 3.
        output.WriteEnum(2, (int) Type);
      }
      if (HasNumber) {
        // Strings are written as a length prefix followed by their UTF-8 bytes, so the byte count
        // can exceed the character count.
        output.WriteString(3, Number);
      }
      if (HasDate) {
        output.WriteInt64(4, Date);
      }
      if (HasDuration) {
        output.WriteInt64(5, Duration);
      }
      if (HasNew) {
        // Written as int32 varint; a negative value is sign-extended and takes ten bytes.
        output.WriteInt32(6, New);
      }
      if (HasName) {
        output.WriteString(7, Name);
      }
      if (HasNumberType) {
        output.WriteInt32(8, NumberType);
      }
      if (HasNumberLabel) {
        output.WriteString(9, NumberLabel);
      }
      if (HasContactId) {
        output.WriteInt64(10, ContactId);
      }
    }
    
    /// <summary>
    /// Adds up the encoded size of each set field. Each field costs one tag byte (all field numbers
    /// here are below 16) plus its varint or length-prefixed payload. The total is cached in
    /// memoizedSerializedSize on the first call.
    /// </summary>
    public override int SerializedSize {
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      get {
        int size = memoizedSerializedSize;
        // A cached value is returned as is; it stays correct only while no field changes after the
        // first computation.
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          // For example, Id = 300 costs one tag byte plus a two-byte varint, giving 3; Id = 1
          // gives 2.
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasType) {
          size += pb::CodedOutputStream.ComputeEnumSize(2, (int) Type);
        }
        if (HasNumber) {
          // Costs tag plus length varint plus UTF-8 bytes: "abc" gives 1 + 1 + 3 = 5.
          size += pb::CodedOutputStream.ComputeStringSize(3, Number);
        }
        if (HasDate) {
          size += pb::CodedOutputStream.ComputeInt64Size(4, Date);
        }
        if (HasDuration) {
          size += pb::CodedOutputStream.ComputeInt64Size(5, Duration);
        }
        if (HasNew) {
          // A negative New, such as -1, costs 1 + 10 = 11 bytes because int32 varints sign-extend
          // to 64 bits.
          size += pb::CodedOutputStream.ComputeInt32Size(6, New);
        }
        if (HasName) {
          size += pb::CodedOutputStream.ComputeStringSize(7, Name);
        }
        if (HasNumberType) {
          size += pb::CodedOutputStream.ComputeInt32Size(8, NumberType);
        }
        if (HasNumberLabel) {
          size += pb::CodedOutputStream.ComputeStringSize(9, NumberLabel);
        }
        if (HasContactId) {
          size += pb::CodedOutputStream.ComputeInt64Size(10, ContactId);
        }
        // Stored so that WriteTo and later size queries skip the recomputation.
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    
    /// <summary>
    /// Starts from the runtime type's hash and XORs in the hash of each set field, so equal
    /// messages, which by Equals have the same flags and values, always hash alike.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // Because XOR cancels, two set fields with equal hashes erase each other: Id = 5 together
      // with Date = 5 hashes the same as a message with neither set.
      if (hasId) hash ^= id_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasNumber) hash ^= number_.GetHashCode();
      if (hasDate) hash ^= date_.GetHashCode();
      if (hasDuration) hash ^= duration_.GetHashCode();
      if (hasNew) hash ^= new_.GetHashCode();
      if (hasName) hash ^= name_.GetHashCode();
      if (hasNumberType) hash ^= numberType_.GetHashCode();
      if (hasNumberLabel) hash ^= numberLabel_.GetHashCode();
      if (hasContactId) hash ^= contactId_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two messages are equal only when every has-flag matches and every set value matches. Values
    /// of unset fields are ignored.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public override bool Equals(object obj) {
      // Null, or any object that is not a CallLog, gives false.
      CallLog other = obj as CallLog;
      if (other == null) return false;
      // A flag mismatch decides the result by itself: a message with Id explicitly set to 0
      // differs from one where Id was never set, even though both read Id as 0.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      // String.Equals compares ordinally, so "A" and "a" count as different numbers.
      if (hasNumber != other.hasNumber || (hasNumber && !number_.Equals(other.number_))) return false;
      if (hasDate != other.hasDate || (hasDate && !date_.Equals(other.date_))) return false;
      if (hasDuration != other.hasDuration || (hasDuration && !duration_.Equals(other.duration_))) return false;
      if (hasNew != other.hasNew || (hasNew && !new_.Equals(other.new_))) return false;
      if (hasName != other.hasName || (hasName && !name_.Equals(other.name_))) return false;
      if (hasNumberType != other.hasNumberType || (hasNumberType && !numberType_.Equals(other.numberType_))) return false;
      if (hasNumberLabel != other.hasNumberLabel || (hasNumberLabel && !numberLabel_.Equals(other.numberLabel_))) return false;
      if (hasContactId != other.hasContactId || (hasContactId && !contactId_.Equals(other.contactId_))) return false;
      return true;
    }
    
    /// <summary>
    /// Hands each field's wire name, has-flag and value to the base class's PrintField, in
    /// field-number order, leaving formatting to that helper.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("number", hasNumber, number_, writer);
      PrintField("date", hasDate, date_, writer);
      PrintField("duration", hasDuration, duration_, writer);
      PrintField("new", hasNew, new_, writer);
      PrintField("name", hasName, name_, writer);
      PrintField("number_type", hasNumberType, numberType_, writer);
      PrintField("number_label", hasNumberLabel, numberLabel_, writer);
      PrintField("contact_id", hasContactId, contactId_, writer);
    }

    #pragma warning disable 1591
    
    /// <summary>
    /// Each ParseFrom overload builds on a fresh builder, merges the input into it and returns
    /// BuildParsed's message. The overloads differ only in where the bytes come from and whether an
    /// extension registry is passed.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog ParseFrom(pb::ByteString data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Delimited parsing first reads a varint length prefix and then only that many bytes. This
    /// lets several messages be read one after another from a single stream.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog ParseDelimitedFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// A new builder starts from an empty message with every flag false.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog.Builder CreateBuilder() { return new CallLog.Builder(); }
    /// <summary>
    /// The returned builder owns a separate copy, so setters on it never alter this message.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public override CallLog.Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public override CallLog.Builder CreateBuilderForType() { return new CallLog.Builder(); }
    /// <summary>
    /// Copies only the prototype's set fields; unset fields stay unset in the new builder.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
    public static CallLog.Builder CreateBuilder(CallLog prototype) {
      return new CallLog.Builder().MergeFrom(prototype);
    }
    #pragma warning restore 1591
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification="Generated code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification="Generated code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification="Generated code")]
    public static class Types {
      /// <summary>
      /// Defined values run from 1 to 3. The parser drops any other number it reads for field 2
      /// instead of storing it.
      /// </summary>
      public enum Type {
        CL_INCOMING = 1,
        CL_OUTGOING = 2,
        CL_MISSED = 3,
      }

    }
    
    /// <summary>
    /// Collects field values in one mutable CallLog and releases it once. After BuildPartial every
    /// getter, setter and Clone fails on the null result until Clear installs a new one.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification="Generated code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification="Generated code")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification="Generated code")]
    public sealed class Builder : pb::GeneratedBuilderLite<CallLog, Builder> {
      /// <summary>
      /// The message under construction; it is null after BuildPartial has handed it out.
      /// </summary>
      private CallLog result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      //constructors
      
      public Builder() {
        // Starts from the same defaults as any new CallLog: no fields set, strings "", type
        // CL_INCOMING.
        result = new CallLog();
      }

      /// <summary>
      /// Lets the base builder read the in-progress message; it returns null after BuildPartial.
      /// </summary>
      protected override CallLog MessageBeingBuilt {
        get { return result; }
      }
      
      /// <summary>
      /// Drops every set field by replacing the whole message. This also makes a builder usable
      /// again after BuildPartial.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public override Builder Clear() {
        result = new CallLog();
        return this;
      }
      
      /// <summary>
      /// Copies only the set fields into a new builder, so later changes on either builder do not
      /// affect the other.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      /// <summary>
      /// Points at the message's shared empty instance, which the typed MergeFrom also uses for its
      /// shortcut.
      /// </summary>
      public override CallLog DefaultInstanceForType {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return global::com.norvitec.pmp.models.CallLog.DefaultInstance; }
      }
      
      /// <summary>
      /// Gives away the message without any further checks and clears result, so the caller becomes
      /// the only holder of it.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public override CallLog BuildPartial() {
        // A second call finds result null and throws instead of handing out the same instance
        // twice.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        CallLog returnMe = result;
        // Clearing the reference keeps later setter calls from changing a message that has already
        // been handed out.
        result = null;
        return returnMe;
      }
      
      /// <summary>
      /// Takes the typed path when the source is a CallLog; any other message type goes to the base
      /// builder's merge.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is CallLog) {
          return MergeFrom((CallLog) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Overwrites only the fields that are set in other and leaves the rest as they are. A
      /// builder holding Id = 7 and Name = "A", merged with a message that sets only Name = "B",
      /// ends with Id = 7 and Name = "B".
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public override Builder MergeFrom(CallLog other) {
        // A reference check against the shared empty instance. An empty message that is a
        // different object still goes through every test below, with the same no-op result.
        if (other == global::com.norvitec.pmp.models.CallLog.DefaultInstance) return this;
        if (other.HasId) {
          // Goes through the property setter, so the builder's has-flag is set along with the
          // value.
          Id = other.Id;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasNumber) {
          Number = other.Number;
        }
        if (other.HasDate) {
          Date = other.Date;
        }
        if (other.HasDuration) {
          Duration = other.Duration;
        }
        if (other.HasNew) {
          New = other.New;
        }
        if (other.HasName) {
          Name = other.Name;
        }
        if (other.HasNumberType) {
          NumberType = other.NumberType;
        }
        if (other.HasNumberLabel) {
          NumberLabel = other.NumberLabel;
        }
        if (other.HasContactId) {
          ContactId = other.ContactId;
        }
        return this;
      }
      
      /// <summary>
      /// Merges from the stream with an empty extension registry.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tags until the input ends or an end-group tag appears, turning each known tag into a
      /// setter call. A field that repeats in the input overwrites its earlier value, so the last
      /// occurrence wins.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Unreachable code is generated for some messages.")]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // Each tag packs the field number and wire type; 26 means field 3 with wire type 2 (3 ×
          // 8 + 2).
          uint tag = input.ReadTag();
          switch (tag) {
            // ReadTag returns 0 once the input is exhausted, which ends a normal top-level merge.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag ends the merge without being stored, handing control back to
              // whoever is reading the enclosing group.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Any tag not listed below, including a known field number with an unexpected wire
              // type, is passed to ParseUnknownField and then the loop reads the next tag.
              ParseUnknownField(input, extensionRegistry, tag);
              continue;
            }
            // Tag 8 is field 1 with varint encoding; each case below follows the same number × 8 +
            // wire-type rule.
            case 8: {
              Id = input.ReadInt64();
              continue;
            }
            case 16: {
              // The raw number is read first so that it can be checked before being cast into the
              // enum.
              int rawValue = input.ReadEnum();
              // A number outside 1 to 3 is consumed and discarded; Type and HasType keep whatever
              // they held before.
              if (!System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.CallLog.Types.Type), rawValue)) {
                continue;
              }
              Type = (global::com.norvitec.pmp.models.CallLog.Types.Type) rawValue;
              continue;
            }
            case 26: {
              // Tag 26 reads a length-prefixed UTF-8 string for field 3.
              Number = input.ReadString();
              continue;
            }
            case 32: {
              Date = input.ReadInt64();
              continue;
            }
            case 40: {
              Duration = input.ReadInt64();
              continue;
            }
            case 48: {
              // Tag 48 reads field 6 as an int32 varint, with no range check.
              New = input.ReadInt32();
              continue;
            }
            // Tag 58 is field 7 as a length-delimited string (7 × 8 + 2).
            case 58: {
              Name = input.ReadString();
              continue;
            }
            case 64: {
              // Tag 64 is field 8; any int is stored, unlike the enum check on field 2.
              NumberType = input.ReadInt32();
              continue;
            }
            case 74: {
              // Tag 74 is field 9 as a length-delimited string (9 × 8 + 2).
              NumberLabel = input.ReadString();
              continue;
            }
            case 80: {
              // Tag 80 is field 10 as an int64 varint.
              ContactId = input.ReadInt64();
              continue;
            }
          }
        }
        
      }
      

      /// <summary>
      /// The builder's getters read through to result, so they show the values as they stand and
      /// fail once result is null.
      /// </summary>
      public bool HasId {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.HasId; }
      }
      public long Id {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.Id; }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        set { SetId(value); }
      }
      /// <summary>
      /// Each setter marks the field present and stores the value, then returns the builder so
      /// calls can be chained. Setting 0 still counts as present and is written on output.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// Each Clear method resets the flag and the value together, so the field reads exactly as in
      /// a new message.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }

      public bool HasType {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.HasType; }
      }
      public global::com.norvitec.pmp.models.CallLog.Types.Type Type {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.Type; }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        set { SetType(value); }
      }
      /// <summary>
      /// Takes any value of the enum type, including a cast number outside 1 to 3, since no check
      /// is made here.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder SetType(global::com.norvitec.pmp.models.CallLog.Types.Type value) {
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      /// <summary>
      /// Restores CL_INCOMING, the same starting value the constructor uses.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder ClearType() {
        result.hasType = false;
        result.type_ = global::com.norvitec.pmp.models.CallLog.Types.Type.CL_INCOMING;
        return this;
      }

      public bool HasNumber {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.HasNumber; }
      }
      public string Number {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.Number; }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        set { SetNumber(value); }
      }
      /// <summary>
      /// Rejects null before touching result, so a failed call leaves the builder unchanged. An
      /// empty string is accepted and marks the field present.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder SetNumber(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasNumber = true;
        result.number_ = value;
        return this;
      }
      /// <summary>
      /// Restores "" so the getter keeps returning a non-null string.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder ClearNumber() {
        result.hasNumber = false;
        result.number_ = "";
        return this;
      }

      public bool HasDate {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.HasDate; }
      }
      public long Date {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.Date; }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        set { SetDate(value); }
      }
      /// <summary>
      /// Any long is accepted; no range or sign check is made.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder SetDate(long value) {
        result.hasDate = true;
        result.date_ = value;
        return this;
      }
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder ClearDate() {
        result.hasDate = false;
        result.date_ = 0L;
        return this;
      }

      public bool HasDuration {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.HasDuration; }
      }
      public long Duration {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.Duration; }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        set { SetDuration(value); }
      }
      /// <summary>
      /// Any long is accepted, negative values included; a negative one costs ten varint bytes when
      /// written.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder SetDuration(long value) {
        result.hasDuration = true;
        result.duration_ = value;
        return this;
      }
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder ClearDuration() {
        result.hasDuration = false;
        result.duration_ = 0L;
        return this;
      }

      public bool HasNew {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.HasNew; }
      }
      public int New {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.New; }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        set { SetNew(value); }
      }
      /// <summary>
      /// Any int is accepted; a negative value takes ten bytes on the wire.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder SetNew(int value) {
        result.hasNew = true;
        result.new_ = value;
        return this;
      }
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder ClearNew() {
        result.hasNew = false;
        result.new_ = 0;
        return this;
      }

      public bool HasName {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.HasName; }
      }
      public string Name {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.Name; }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        set { SetName(value); }
      }
      /// <summary>
      /// Same null rule as SetNumber: null throws, and "" marks the field present.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder SetName(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasName = true;
        result.name_ = value;
        return this;
      }
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder ClearName() {
        result.hasName = false;
        result.name_ = "";
        return this;
      }

      public bool HasNumberType {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.HasNumberType; }
      }
      public int NumberType {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.NumberType; }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        set { SetNumberType(value); }
      }
      /// <summary>
      /// Accepts any int, with nothing tying it to a fixed set of values.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder SetNumberType(int value) {
        result.hasNumberType = true;
        result.numberType_ = value;
        return this;
      }
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder ClearNumberType() {
        result.hasNumberType = false;
        result.numberType_ = 0;
        return this;
      }

      public bool HasNumberLabel {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.HasNumberLabel; }
      }
      public string NumberLabel {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.NumberLabel; }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        set { SetNumberLabel(value); }
      }
      /// <summary>
      /// Same null rule as the other string setters.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder SetNumberLabel(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasNumberLabel = true;
        result.numberLabel_ = value;
        return this;
      }
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder ClearNumberLabel() {
        result.hasNumberLabel = false;
        result.numberLabel_ = "";
        return this;
      }

      public bool HasContactId {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.HasContactId; }
      }
      public long ContactId {
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        get { return result.ContactId; }
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
        set { SetContactId(value); }
      }
      /// <summary>
      /// Any long is accepted; the value is stored as given.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder SetContactId(long value) {
        result.hasContactId = true;
        result.contactId_ = value;
        return this;
      }
      /// <summary>
      /// The last Clear method; like the others it leaves the builder usable for further chained
      /// calls.
      /// </summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification="Referenced by generated code.")]
      public Builder ClearContactId() {
        result.hasContactId = false;
        result.contactId_ = 0L;
        return this;
      }
    }
  }
  
}
