/*
 * Holds a contact note as an immutable message with two optional fields, a long id and a note
 * string, each with a presence flag. A Builder fills one private instance from setters, from
 * another message or from a CodedInputStream, and BuildPartial hands that instance out once.
 * SerializedSize is computed once and cached, and WriteTo emits only the fields that are set.
 * Equality and hashing also look only at set fields, so whether a field is present matters as much
 * as its value.
 */
namespace com.norvitec.pmp.models {
  /// <summary>
  /// A note row of a contact (Contact field 18, Diff fields 30-32). Laid out like ContactPhoto and
  /// ContactWebsite: the row id first, then the value.
  /// </summary>
  public sealed class ContactNote : global::Google.ProtocolBuffers.GeneratedMessageLite<ContactNote, ContactNote.Builder> {
    /// <summary>
    /// A new message has both flags false. note_ starts empty so that Note never reads null, and -1
    /// marks the size as not yet computed.
    /// </summary>
    public ContactNote() {
      note_ = "";
      memoizedSerializedSize = -1;
    }

    private static readonly ContactNote defaultInstance;
    /// <summary>
    /// The default is built here, so it exists before any DefaultInstance read. It has no field
    /// set, and MergeFrom matches it by reference.
    /// </summary>
    static ContactNote() {
      defaultInstance = new ContactNote.Builder().BuildPartial();
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
    }

    /// <summary>Field number for the "id" field.</summary>
    public const int IdFieldNumber = 1;
    private bool hasId;
    private long id_;
    public bool HasId {
      get { return hasId; }
    }
    public long Id {
      get { return id_; }
    }

    /// <summary>Field number for the "note" field.</summary>
    public const int NoteFieldNumber = 2;
    private bool hasNote;
    private string note_;
    public bool HasNote {
      get { return hasNote; }
    }
    public string Note {
      get { return note_; }
    }

    public override bool IsInitialized {
      get {
        return true;
      }
    }

    public override void WriteTo(global::Google.ProtocolBuffers.CodedOutputStream output) {
      // Reading the size first fills the cache. The Has checks below must match the ones in
      // SerializedSize, or the cached size and the written bytes differ.
      int size = SerializedSize;
      if (HasId) {
        output.WriteInt64(1, Id);
      }
      if (HasNote) {
        output.WriteString(2, Note);
      }
    }

    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        // The cache is only valid once the message is built, because Builder setters write to the
        // same instance. For example, Id 300 takes 1 tag byte plus 2 varint bytes, and Note "hi"
        // takes 1 tag byte, 1 length byte and 2 bytes, so 7 is cached.
        int size = memoizedSerializedSize;
        if (size != -1) return size;

        size = 0;
        if (HasId) {
          size += global::Google.ProtocolBuffers.CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (HasNote) {
          size += global::Google.ProtocolBuffers.CodedOutputStream.ComputeStringSize(2, Note);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      // Only set fields are mixed in, which keeps messages that are equal under Equals hashing the
      // same.
      int hash = GetType().GetHashCode();
      if (hasId) hash ^= id_.GetHashCode();
      if (hasNote) hash ^= note_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      ContactNote other = obj as ContactNote;
      if (other == null) return false;
      // An unset Id and an Id set to 0 both read 0, yet they count as different here.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasNote != other.hasNote || (hasNote && !note_.Equals(other.note_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("id", hasId, id_, writer);
      PrintField("note", hasNote, note_, writer);
    }

    public static Builder CreateBuilder() { return new Builder(); }
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(ContactNote prototype) {
      return new Builder().MergeFrom(prototype);
    }

    protected override ContactNote ThisMessage {
      get { return this; }
    }

    public override ContactNote DefaultInstanceForType {
      get { return defaultInstance; }
    }

    public static ContactNote DefaultInstance {
      get { return defaultInstance; }
    }

    public sealed class Builder : global::Google.ProtocolBuffers.GeneratedBuilderLite<ContactNote, Builder> {
      private ContactNote result;

      public Builder() {
        result = new ContactNote();
      }

      protected override Builder ThisBuilder {
        get { return this; }
      }

      protected override ContactNote MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new ContactNote();
        return this;
      }

      public override Builder Clone() {
        // Only set fields are copied. Once BuildPartial has run, result is null, so this fails.
        return new Builder().MergeFrom(result);
      }

      public override ContactNote DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.ContactNote.DefaultInstance; }
      }

      public override ContactNote BuildPartial() {
        // Each builder gives out its instance once. Until Clear() supplies a new one, every
        // accessor and setter fails.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        ContactNote returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(global::Google.ProtocolBuffers.IMessageLite other) {
        if (other is ContactNote) {
          return MergeFrom((ContactNote) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(ContactNote other) {
        // This compares references only, so an empty message that is a different instance still
        // runs the checks below and changes nothing.
        if (other == global::com.norvitec.pmp.models.ContactNote.DefaultInstance) return this;
        // Fields that are unset on other never clear values that are already here.
        if (other.HasId) {
          Id = other.Id;
        }
        if (other.HasNote) {
          Note = other.Note;
        }
        return this;
      }

      public override Builder MergeFrom(global::Google.ProtocolBuffers.CodedInputStream input) {
        return MergeFrom(input, global::Google.ProtocolBuffers.ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(global::Google.ProtocolBuffers.CodedInputStream input, global::Google.ProtocolBuffers.ExtensionRegistry extensionRegistry) {
        // The loop ends only on a zero tag (end of input) or an end-group tag. A break leaves just
        // the switch, so reading goes on, and a field that appears twice keeps its last value.
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            case 0: {
              return this;
            }
            default: {
              if (global::Google.ProtocolBuffers.WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Unrecognised tags go to the base parser. A new field needs its own case above, or
              // it ends up here.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // 8 is field 1 as a varint, 18 is field 2 length-delimited.
            case 8: {
              Id = input.ReadInt64();
              break;
            }
            case 18: {
              Note = input.ReadString();
              break;
            }
          }
        }
      }

      public long Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      public Builder SetId(long value) {
        result.hasId = true;
        result.id_ = value;
        return this;
      }

      public string Note {
        get { return result.Note; }
        set { SetNote(value); }
      }
      public Builder SetNote(string value) {
        // Null is rejected because Equals and GetHashCode call methods on note_ without checking
        // it.
        global::Google.ProtocolBuffers.ThrowHelper.ThrowIfNull(value, "value");
        result.hasNote = true;
        result.note_ = value;
        return this;
      }
    }
  }

}
