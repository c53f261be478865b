/*
 * Defines an address record carried as a protocol buffers lite message, plus a nested Builder that
 * writes its private fields. Each of the eleven fields pairs a value with a has-flag, and that
 * flag, not the value, decides whether a field is written, sized, hashed, compared, printed or
 * merged. Data goes into a Builder through setters, through MergeFrom of another message, or
 * through MergeFrom of a CodedInputStream, and comes out through BuildPartial, which hands over
 * the instance and detaches it. The static ParseFrom overloads chain a fresh Builder, a MergeFrom
 * and BuildParsed, while WriteTo and SerializedSize walk the set fields in field-number order.
 */
using pb = global::Google.ProtocolBuffers;
using com.norvitec.pmp.models.Proto;

namespace com.norvitec.pmp.models {
  /// <summary>
  /// Instances are not changed once a Builder has released them: every field is private and only
  /// Builder writes to it, and only while it still holds the instance.
  /// </summary>
  public sealed class ContactAddress : pb::GeneratedMessageLite<ContactAddress, ContactAddress.Builder> {
    /// <summary>
    /// Shared instance with every has-flag false; Builder.MergeFrom compares against it by
    /// reference to skip merging it.
    /// </summary>
    private static readonly ContactAddress defaultInstance = new ContactAddress();
    public static ContactAddress DefaultInstance {
      get { return defaultInstance; }
    }

    public override ContactAddress DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    protected override ContactAddress ThisMessage {
      get { return this; }
    }

    #region Nested types
    public static class Types {
      /// <summary>
      /// The enum values are also the numbers read and written on the wire, so the parser checks an
      /// incoming number against this list.
      /// </summary>
      public enum Type {
        CA_CUSTOM = 0,
        CA_HOME = 1,
        CA_WORK = 2,
        CA_OTHER = 3,
      }
    }
    #endregion
    
    public const int IdFieldNumber = 1;
    private bool hasId;
    private long id_;
    public bool HasId {
      get { return hasId; }
    }
    public long Id {
      get { return id_; }
    }
    
    public const int FormattedAddressFieldNumber = 2;
    private bool hasFormattedAddress;
    private string formattedAddress_ = "";
    public bool HasFormattedAddress {
      get { return hasFormattedAddress; }
    }
    public string FormattedAddress {
      get { return formattedAddress_; }
    }
    
    public const int TypeFieldNumber = 3;
    private bool hasType;
    /// <summary>
    /// An unset Type reads as CA_HOME (1), not as CA_CUSTOM (0), and ClearType restores the same
    /// value.
    /// </summary>
    private global::com.norvitec.pmp.models.ContactAddress.Types.Type type_ = global::com.norvitec.pmp.models.ContactAddress.Types.Type.CA_HOME;
    public bool HasType {
      get { return hasType; }
    }
    public global::com.norvitec.pmp.models.ContactAddress.Types.Type Type {
      get { return type_; }
    }
    
    public const int LabelFieldNumber = 4;
    private bool hasLabel;
    private string label_ = "";
    public bool HasLabel {
      get { return hasLabel; }
    }
    public string Label {
      get { return label_; }
    }
    
    public const int StreetFieldNumber = 5;
    private bool hasStreet;
    private string street_ = "";
    public bool HasStreet {
      get { return hasStreet; }
    }
    public string Street {
      get { return street_; }
    }
    
    public const int PoboxFieldNumber = 6;
    private bool hasPobox;
    private string pobox_ = "";
    public bool HasPobox {
      get { return hasPobox; }
    }
    public string Pobox {
      get { return pobox_; }
    }
    
    public const int NeighborhoodFieldNumber = 7;
    private bool hasNeighborhood;
    private string neighborhood_ = "";
    public bool HasNeighborhood {
      get { return hasNeighborhood; }
    }
    public string Neighborhood {
      get { return neighborhood_; }
    }
    
    public const int CityFieldNumber = 8;
    private bool hasCity;
    private string city_ = "";
    public bool HasCity {
      get { return hasCity; }
    }
    public string City {
      get { return city_; }
    }
    
    public const int RegionFieldNumber = 9;
    private bool hasRegion;
    private string region_ = "";
    public bool HasRegion {
      get { return hasRegion; }
    }
    public string Region {
      get { return region_; }
    }
    
    public const int PostCodeFieldNumber = 10;
    private bool hasPostCode;
    private string postCode_ = "";
    public bool HasPostCode {
      get { return hasPostCode; }
    }
    public string PostCode {
      get { return postCode_; }
    }
    
    public const int CountryFieldNumber = 11;
    private bool hasCountry;
    private string country_ = "";
    public bool HasCountry {
      get { return hasCountry; }
    }
    public string Country {
      get { return country_; }
    }
    
    /// <summary>
    /// No field is required, so any message counts as complete and BuildParsed has nothing to
    /// reject.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Reading SerializedSize first fills memoizedSerializedSize before any field is written. Only
    /// fields whose flag is set are emitted, so a string set to "" is still written (tag plus a
    /// zero length) while an unset one produces no bytes.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasFormattedAddress) {
        output.WriteString(2, FormattedAddress);
      }
      if (HasType) {
        output.WriteEnum(3, (int) Type);
      }
      if (HasLabel) {
        output.WriteString(4, Label);
      }
      if (HasStreet) {
        output.WriteString(5, Street);
      }
      if (HasPobox) {
        output.WriteString(6, Pobox);
      }
      if (HasNeighborhood) {
        output.WriteString(7, Neighborhood);
      }
      if (HasCity) {
        output.WriteString(8, City);
      }
      if (HasRegion) {
        output.WriteString(9, Region);
      }
      if (HasPostCode) {
        output.WriteString(10, PostCode);
      }
      if (HasCountry) {
        output.WriteString(11, Country);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed; once computed, the value is reused on every later
    /// read.
    /// </summary>
    private int memoizedSerializedSize = -1;
    /// <summary>
    /// Sums each set field's tag and payload size. For example Id = 300 costs 1 tag byte plus a
    /// 2-byte varint = 3, and City = "Oslo" costs 1 tag byte, 1 length byte and 4 bytes = 6, giving
    /// 9. A negative Id takes a 10-byte varint.
    /// </summary>
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (HasId) {
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasFormattedAddress) {
          size += pb::CodedOutputStream.ComputeStringSize(2, FormattedAddress);
        }
        if (HasType) {
          size += pb::CodedOutputStream.ComputeEnumSize(3, (int) Type);
        }
        if (HasLabel) {
          size += pb::CodedOutputStream.ComputeStringSize(4, Label);
        }
        if (HasStreet) {
          size += pb::CodedOutputStream.ComputeStringSize(5, Street);
        }
        if (HasPobox) {
          size += pb::CodedOutputStream.ComputeStringSize(6, Pobox);
        }
        if (HasNeighborhood) {
          size += pb::CodedOutputStream.ComputeStringSize(7, Neighborhood);
        }
        if (HasCity) {
          size += pb::CodedOutputStream.ComputeStringSize(8, City);
        }
        if (HasRegion) {
          size += pb::CodedOutputStream.ComputeStringSize(9, Region);
        }
        if (HasPostCode) {
          size += pb::CodedOutputStream.ComputeStringSize(10, PostCode);
        }
        if (HasCountry) {
          size += pb::CodedOutputStream.ComputeStringSize(11, Country);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Starts from the hash of the runtime type and XORs in the hash of each set field. Unset
    /// fields add nothing, which matches Equals ignoring the value of unset fields, so equal
    /// messages give equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasFormattedAddress) hash ^= formattedAddress_.GetHashCode();
      if (hasType) hash ^= type_.GetHashCode();
      if (hasLabel) hash ^= label_.GetHashCode();
      if (hasStreet) hash ^= street_.GetHashCode();
      if (hasPobox) hash ^= pobox_.GetHashCode();
      if (hasNeighborhood) hash ^= neighborhood_.GetHashCode();
      if (hasCity) hash ^= city_.GetHashCode();
      if (hasRegion) hash ^= region_.GetHashCode();
      if (hasPostCode) hash ^= postCode_.GetHashCode();
      if (hasCountry) hash ^= country_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two messages are equal only if each field has the same has-flag and, where set, the same
    /// value. A Label explicitly set to "" is therefore not equal to an unset Label, even though
    /// both getters return "".
    /// </summary>
    public override bool Equals(object obj) {
      ContactAddress other = obj as ContactAddress;
      if (other == null) return false;
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasFormattedAddress != other.hasFormattedAddress || (hasFormattedAddress && !formattedAddress_.Equals(other.formattedAddress_))) return false;
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      if (hasLabel != other.hasLabel || (hasLabel && !label_.Equals(other.label_))) return false;
      if (hasStreet != other.hasStreet || (hasStreet && !street_.Equals(other.street_))) return false;
      if (hasPobox != other.hasPobox || (hasPobox && !pobox_.Equals(other.pobox_))) return false;
      if (hasNeighborhood != other.hasNeighborhood || (hasNeighborhood && !neighborhood_.Equals(other.neighborhood_))) return false;
      if (hasCity != other.hasCity || (hasCity && !city_.Equals(other.city_))) return false;
      if (hasRegion != other.hasRegion || (hasRegion && !region_.Equals(other.region_))) return false;
      if (hasPostCode != other.hasPostCode || (hasPostCode && !postCode_.Equals(other.postCode_))) return false;
      if (hasCountry != other.hasCountry || (hasCountry && !country_.Equals(other.country_))) return false;
      return true;
    }
    
    /// <summary>
    /// The printed names are the wire field names rather than the C# property names, and the
    /// has-flag is passed so unset fields can be left out.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("formatted_address", hasFormattedAddress, formattedAddress_, writer);
      PrintField("type", hasType, type_, writer);
      PrintField("label", hasLabel, label_, writer);
      PrintField("street", hasStreet, street_, writer);
      PrintField("pobox", hasPobox, pobox_, writer);
      PrintField("neighborhood", hasNeighborhood, neighborhood_, writer);
      PrintField("city", hasCity, city_, writer);
      PrintField("region", hasRegion, region_, writer);
      PrintField("post_code", hasPostCode, postCode_, writer);
      PrintField("country", hasCountry, country_, writer);
    }

    /// <summary>
    /// Every ParseFrom overload below builds on a fresh Builder, so the result holds only what the
    /// input contains, with all other fields unset.
    /// </summary>
    public static ContactAddress ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    /// <summary>
    /// The registry is passed on to MergeFrom, where it reaches ParseUnknownField for tags that
    /// match no field of this message.
    /// </summary>
    public static ContactAddress ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ContactAddress ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static ContactAddress ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static ContactAddress ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static ContactAddress ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix first and then exactly that many bytes, so several messages can
    /// follow one another on one stream.
    /// </summary>
    public static ContactAddress ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
    }
    public static ContactAddress ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static ContactAddress ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static ContactAddress ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// Returns a Builder holding a new instance with this message's set fields copied in, so edits
    /// on it leave this message untouched.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    /// <summary>
    /// Copies only fields whose has-flag is set in the prototype; all other fields of the new
    /// Builder stay unset.
    /// </summary>
    public static Builder CreateBuilder(ContactAddress prototype) {
      return new Builder().MergeFrom(prototype);
    }

    /// <summary>
    /// Reading Contact.Descriptor makes the Contact type run its own static initialization before
    /// ContactAddress is used; the comparison result itself is discarded.
    /// </summary>
    static ContactAddress() {
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
    }
    
    /// <summary>
    /// Fills one ContactAddress in place through the message's private fields; after BuildPartial
    /// hands it over, this Builder holds nothing until Clear gives it a new instance.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<ContactAddress, Builder> {
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = new ContactAddress();
      }

      /// <summary>
      /// The instance being filled; it becomes null after BuildPartial, after which getters,
      /// setters and merges that read it cannot work.
      /// </summary>
      private ContactAddress result;

      protected override ContactAddress MessageBeingBuilt {
        get { return result; }
      }

      /// <summary>
      /// Replaces the instance rather than resetting its fields, so a message already built is
      /// never changed, and a Builder used up by BuildPartial becomes usable again.
      /// </summary>
      public override Builder Clear() {
        result = new ContactAddress();
        return this;
      }

      /// <summary>
      /// The copy gets its own instance with the set fields merged in, so the two builders change
      /// independently.
      /// </summary>
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }

      public override ContactAddress DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.ContactAddress.DefaultInstance; }
      }

      /// <summary>
      /// Returns the filled instance itself, not a copy, and drops the reference so this Builder
      /// can no longer change the returned message. A second call without Clear throws.
      /// </summary>
      public override ContactAddress BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ContactAddress returnMe = result;
        result = null;
        return returnMe;
      }

      /// <summary>
      /// A ContactAddress takes the typed merge below; any other message type is handed to the base
      /// class.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        if (other is ContactAddress) {
          return MergeFrom((ContactAddress) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      /// <summary>
      /// Fields set in other overwrite this builder's values; fields unset in other keep what the
      /// builder has. For example, with City = "Bergen" in the builder and only Street set in
      /// other, both Street and City are present afterwards. The default instance is skipped
      /// because it has no set fields.
      /// </summary>
      public override Builder MergeFrom(ContactAddress other) {
        if (other == global::com.norvitec.pmp.models.ContactAddress.DefaultInstance) return this;
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasFormattedAddress) {
          FormattedAddress = other.FormattedAddress;
        }
        if (other.HasType) {
          Type = other.Type;
        }
        if (other.HasLabel) {
          Label = other.Label;
        }
        if (other.HasStreet) {
          Street = other.Street;
        }
        if (other.HasPobox) {
          Pobox = other.Pobox;
        }
        if (other.HasNeighborhood) {
          Neighborhood = other.Neighborhood;
        }
        if (other.HasCity) {
          City = other.City;
        }
        if (other.HasRegion) {
          Region = other.Region;
        }
        if (other.HasPostCode) {
          PostCode = other.PostCode;
        }
        if (other.HasCountry) {
          Country = other.Country;
        }
        return this;
      }

      /// <summary>
      /// Parsing without an extension registry uses the empty one.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      /// <summary>
      /// Reads tags until the input ends or an end-group tag appears. Each tag is the field number
      /// shifted left by three, OR'd with the wire type, so 8 is field 1 as a varint, 24 is field 3
      /// as a varint, and 18 up to 90 (11 &lt;&lt; 3 | 2) are fields 2 to 11 as length-delimited
      /// strings. If a field repeats, the last value wins because each setter overwrites.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // ReadTag gives 0 when no more input remains, which ends the message.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag closes the group this message was read from, so control returns
              // to the caller that opened the group without consuming more.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // A tag that matches no field goes to ParseUnknownField, and the loop then goes on
              // to the next tag.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              Id = input.ReadInt64();
              break;
            }
            case 18: {
              FormattedAddress = input.ReadString();
              break;
            }
            case 24: {
              // A number with no matching enum value, such as 7, is read and dropped, so Type and
              // HasType keep whatever they held before.
              int rawValue = input.ReadEnum();
              if (global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.models.ContactAddress.Types.Type), rawValue)) {
                Type = (global::com.norvitec.pmp.models.ContactAddress.Types.Type) rawValue;
              }
              break;
            }
            case 34: {
              Label = input.ReadString();
              break;
            }
            case 42: {
              Street = input.ReadString();
              break;
            }
            case 50: {
              Pobox = input.ReadString();
              break;
            }
            case 58: {
              Neighborhood = input.ReadString();
              break;
            }
            case 66: {
              City = input.ReadString();
              break;
            }
            case 74: {
              Region = input.ReadString();
              break;
            }
            case 82: {
              PostCode = input.ReadString();
              break;
            }
            case 90: {
              Country = input.ReadString();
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
      /// Sets the has-flag along with the value, so even 0 counts as present and is written; being
      /// a value type, it needs no null check.
      /// </summary>
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      /// <summary>
      /// Clears the flag and restores 0, so the field is no longer written, hashed or compared.
      /// </summary>
      public Builder ClearId() {
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }
      
      public bool HasFormattedAddress {
        get { return result.HasFormattedAddress; }
      }
      public string FormattedAddress {
        get { return result.FormattedAddress; }
        set { SetFormattedAddress(value); }
      }
      /// <summary>
      /// A null string is rejected before anything changes, so a present string field is never
      /// null; use ClearFormattedAddress to unset it instead.
      /// </summary>
      public Builder SetFormattedAddress(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasFormattedAddress = true;
        result.formattedAddress_ = value;
        return this;
      }
      /// <summary>
      /// Restores "" along with the cleared flag, so the getter never returns null.
      /// </summary>
      public Builder ClearFormattedAddress() {
        result.hasFormattedAddress = false;
        result.formattedAddress_ = "";
        return this;
      }
      
      public bool HasType {
        get { return result.HasType; }
      }
      public global::com.norvitec.pmp.models.ContactAddress.Types.Type Type {
        get { return result.Type; }
        set { SetType(value); }
      }
      /// <summary>
      /// No range check is made here, so a value cast from an undefined number is stored; only the
      /// parser filters unknown numbers.
      /// </summary>
      public Builder SetType(global::com.norvitec.pmp.models.ContactAddress.Types.Type value) {
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      /// <summary>
      /// Restores CA_HOME, the same value an unset Type reads as.
      /// </summary>
      public Builder ClearType() {
        result.hasType = false;
        result.type_ = global::com.norvitec.pmp.models.ContactAddress.Types.Type.CA_HOME;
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
      /// As with the other string setters, null throws and leaves the builder unchanged.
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
      
      public bool HasStreet {
        get { return result.HasStreet; }
      }
      public string Street {
        get { return result.Street; }
        set { SetStreet(value); }
      }
      /// <summary>
      /// Sets the flag even for "", so an empty street is still written and still counts in Equals.
      /// </summary>
      public Builder SetStreet(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasStreet = true;
        result.street_ = value;
        return this;
      }
      public Builder ClearStreet() {
        result.hasStreet = false;
        result.street_ = "";
        return this;
      }
      
      public bool HasPobox {
        get { return result.HasPobox; }
      }
      public string Pobox {
        get { return result.Pobox; }
        set { SetPobox(value); }
      }
      /// <summary>
      /// Null is rejected; any other string, including "", marks the field present.
      /// </summary>
      public Builder SetPobox(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPobox = true;
        result.pobox_ = value;
        return this;
      }
      public Builder ClearPobox() {
        result.hasPobox = false;
        result.pobox_ = "";
        return this;
      }
      
      public bool HasNeighborhood {
        get { return result.HasNeighborhood; }
      }
      public string Neighborhood {
        get { return result.Neighborhood; }
        set { SetNeighborhood(value); }
      }
      /// <summary>
      /// Null is rejected before the flag changes, so a failed call leaves the field as it was.
      /// </summary>
      public Builder SetNeighborhood(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasNeighborhood = true;
        result.neighborhood_ = value;
        return this;
      }
      public Builder ClearNeighborhood() {
        result.hasNeighborhood = false;
        result.neighborhood_ = "";
        return this;
      }
      
      public bool HasCity {
        get { return result.HasCity; }
      }
      public string City {
        get { return result.City; }
        set { SetCity(value); }
      }
      /// <summary>
      /// Null is rejected; the stored string is the same one passed in, which is fine because
      /// strings are immutable.
      /// </summary>
      public Builder SetCity(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasCity = true;
        result.city_ = value;
        return this;
      }
      public Builder ClearCity() {
        result.hasCity = false;
        result.city_ = "";
        return this;
      }
      
      public bool HasRegion {
        get { return result.HasRegion; }
      }
      public string Region {
        get { return result.Region; }
        set { SetRegion(value); }
      }
      /// <summary>
      /// Null is rejected; the flag is set before the value, and both change only after the check
      /// passes.
      /// </summary>
      public Builder SetRegion(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasRegion = true;
        result.region_ = value;
        return this;
      }
      public Builder ClearRegion() {
        result.hasRegion = false;
        result.region_ = "";
        return this;
      }
      
      public bool HasPostCode {
        get { return result.HasPostCode; }
      }
      public string PostCode {
        get { return result.PostCode; }
        set { SetPostCode(value); }
      }
      /// <summary>
      /// Null is rejected; any string, including "", is stored and later written as field 10.
      /// </summary>
      public Builder SetPostCode(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasPostCode = true;
        result.postCode_ = value;
        return this;
      }
      public Builder ClearPostCode() {
        result.hasPostCode = false;
        result.postCode_ = "";
        return this;
      }
      
      public bool HasCountry {
        get { return result.HasCountry; }
      }
      public string Country {
        get { return result.Country; }
        set { SetCountry(value); }
      }
      /// <summary>
      /// Null is rejected; the value is written as field 11, the last one WriteTo emits.
      /// </summary>
      public Builder SetCountry(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasCountry = true;
        result.country_ = value;
        return this;
      }
      /// <summary>
      /// Unsets the field and restores "", so the getter still returns a string.
      /// </summary>
      public Builder ClearCountry() {
        result.hasCountry = false;
        result.country_ = "";
        return this;
      }
    }
  }

}
