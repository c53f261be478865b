/*
 * Represents a message whose only content is a repeated list of Contact messages stored as field
 * 1, read and written in the protocol buffer lite wire format. Instances are meant to be
 * immutable: changes go through the nested Builder, which fills a private Contacts object and
 * hands it out from BuildPartial after freezing its list. The static ParseFrom and
 * ParseDelimitedFrom methods each create a fresh builder, merge the input through the tag loop in
 * MergeFrom, and finish with BuildParsed. Writing goes through SerializedSize, which caches its
 * sum, and WriteTo, which emits each contact in list order.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models
{
  public sealed class Contacts : pb::GeneratedMessageLite<Contacts, Contacts.Builder> {
    public const int ContactFieldNumber = 1;
    /// <summary>
    /// Shared empty message returned by DefaultInstance; the builder's MergeFrom compares against
    /// it by reference to skip merging.
    /// </summary>
    private static readonly Contacts defaultInstance = new Contacts.Builder().BuildPartial();

    public static Contacts DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }

    public override Contacts DefaultInstanceForType {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return defaultInstance; }
    }

    protected override Contacts ThisMessage {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return this; }
    }

    /// <summary>
    /// Backing list that the Builder edits in place while building; BuildPartial makes it
    /// read-only, so a finished message's contacts can't change.
    /// </summary>
    private pbc::PopsicleList<global::com.norvitec.pmp.models.Contact> contact_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.Contact>();
    public scg::IList<global::com.norvitec.pmp.models.Contact> ContactList {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get { return contact_; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int ContactCount {
      get { return contact_.Count; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::com.norvitec.pmp.models.Contact GetContact(int index) {
      return contact_[index];
    }

    /// <summary>
    /// No required fields exist at this level, so this reports true without inspecting the
    /// contained contacts.
    /// </summary>
    public override bool IsInitialized {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        return true;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // Each contact is written as a length-delimited field 1, in list order, which is the order
      // MergeFrom reads them back in.
      foreach (global::com.norvitec.pmp.models.Contact element in ContactList) {
        output.WriteMessage(1, element);
      }
    }
    
    /// <summary>
    /// -1 marks the size as not yet computed; any other value is returned as is, which stays
    /// correct because the list is read-only once built.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        foreach (global::com.norvitec.pmp.models.Contact element in ContactList) {
          // Each element adds its tag, length prefix and body, e.g. a contact with a 20-byte body
          // adds 1 (tag 10) + 1 (length 20) + 20 = 22 bytes.
          size += pb::CodedOutputStream.ComputeMessageSize(1, element); 
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // XOR combines the element hashes without regard to order, so [a, b] and [b, a] hash the
      // same; this stays consistent with Equals, which reports true only for equal lists in the
      // same order.
      int hash = GetType().GetHashCode();
      foreach(global::com.norvitec.pmp.models.Contact i in contact_)
        hash ^= i.GetHashCode();
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object obj) {
      // Anything that is not a Contacts, including null, is unequal; lists must then match in
      // length and elementwise in order.
      Contacts other = obj as Contacts;
      if (other == null) return false;
      if(contact_.Count != other.contact_.Count) return false;
      for(int ix=0;ix<contact_.Count; ix++)
        if(!contact_[ix].Equals(other.contact_[ix])) return false;
      return true;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("contact", contact_, writer);
    }
    #region MessageLite methods
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Contacts ParseFrom(pb::ByteString data) {
      // Each parse overload uses a new builder of its own, so the returned message shares no state
      // with any caller's builder.
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Contacts ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Contacts ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Contacts ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Contacts ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Contacts ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Contacts ParseDelimitedFrom(global::System.IO.Stream input) {
      // Reads a length prefix first, so several messages can follow one another on the same
      // stream.
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Contacts ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Contacts ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Contacts ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Builder CreateBuilder() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static Builder CreateBuilder(Contacts prototype) {
      // Copies by appending the prototype's contacts into an empty builder; passing
      // DefaultInstance leaves it empty.
      return new Builder().MergeFrom(prototype);
    }
    #endregion

    
    /// <summary>
    /// Builds one Contacts at a time: every mutator writes straight into result, and BuildPartial
    /// gives that same object away and nulls the field, so a second build throws until Clear
    /// supplies a new object.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<Contacts, Builder> {
      private Contacts result;

      protected override Builder ThisBuilder {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return this; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder() {
        result = new Contacts();
      }

      protected override Contacts MessageBeingBuilt {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return result; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder Clear() {
        // Replacing rather than emptying the object leaves a message already returned by
        // BuildPartial unchanged and makes the builder usable again after a build.
        result = new Contacts();
        return this;
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder Clone() {
        return new Builder().MergeFrom(result);
      }
      
      public override Contacts DefaultInstanceForType {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        get { return global::com.norvitec.pmp.models.Contacts.DefaultInstance; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Contacts BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing before handing over is what makes the returned message immutable; nulling
        // result stops this builder from changing it afterwards.
        result.contact_.MakeReadOnly();
        Contacts returnMe = result;
        result = null;
        return returnMe;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Routes a Contacts to the typed overload so its contacts are appended; other message
        // types go to the base handling.
        if (other is Contacts) {
          return MergeFrom((Contacts) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(Contacts other) {
        // The reference check against the shared empty instance skips needless work; merging
        // appends, so a builder holding 2 contacts merged with a message of 3 ends with 5.
        if (other == global::com.norvitec.pmp.models.Contacts.DefaultInstance) return this;
        if (other.contact_.Count != 0) {
          AddRange(other.contact_, result.contact_);
        }
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Reads tags until 0, which signals end of input, or an end-group tag, which ends this
        // message when it is nested as a group; unrecognised tags go to ParseUnknownField so the
        // loop can move past them.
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
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // Tag 10 is field 1 with wire type 2 (1 << 3 | 2), a length-delimited sub-message; it
            // is parsed through its own builder and appended, so repeated occurrences accumulate
            // in wire order.
            case 10: {
              global::com.norvitec.pmp.models.Contact.Builder subBuilder = global::com.norvitec.pmp.models.Contact.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              AddContact(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      
      /// <summary>
      /// Returns the live list, so edits made through it land directly in the message being built.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.Contact> ContactList {
        get { return result.contact_; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public int ContactCount {
        get { return result.ContactCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public global::com.norvitec.pmp.models.Contact GetContact(int index) {
        return result.GetContact(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetContact(int index, global::com.norvitec.pmp.models.Contact value) {
        // Null elements are rejected up front, so every list entry is an actual message.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.contact_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder SetContact(int index, global::com.norvitec.pmp.models.Contact.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // Build() is called here, so the stored element is a finished message rather than the
        // builder itself.
        result.contact_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddContact(global::com.norvitec.pmp.models.Contact value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.contact_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddContact(global::com.norvitec.pmp.models.Contact.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.contact_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder AddRangeContact(scg::IEnumerable<global::com.norvitec.pmp.models.Contact> values) {
        // Appends all values after the existing contacts, using the base AddRange helper.
        AddRange(values, result.contact_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
      public Builder ClearContact() {
        // Empties the list in place; this is the same object that BuildPartial later returns.
        result.contact_.Clear();
        return this;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    static Contacts() {
      // Reading the static Descriptor field makes the runtime initialize the type that declares it
      // before Contacts is first used; the comparison's result is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Proto.Contact.Descriptor, null);
    }
  }
}


#endregion Designer Generated Code
