/*
 * Defines an immutable protocol buffer message that holds a required service type enum and a
 * repeated list of item messages, along with a mutable Builder that assembles it. Data comes in
 * either through Builder setters or through MergeFrom(CodedInputStream), which decodes field 1 as
 * the enum and field 2 as nested items. Every ParseFrom overload creates a Builder, merges the
 * input and finishes with BuildParsed. BuildPartial hands the builder's single BRSpec to the
 * caller, freezes its item list and nulls the builder's reference, so a builder yields one message
 * unless Clear is called. Serialization goes the other way, through SerializedSize, which caches
 * its result, and then WriteTo.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.brservice {

  #region Messages

  /// <summary>
  /// Fields are private and have getters only; Builder writes them directly, so an instance stops
  /// changing once BuildPartial detaches it from its builder.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGenerated()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.555")]
  public sealed class BRSpec : pb::GeneratedMessageLite<BRSpec, BRSpec.Builder> {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public BRSpec() { }
    /// <summary>
    /// Shared empty message with no Type and no items, so HasType is false, ItemCount is 0 and
    /// IsInitialized is false; MergeFrom compares against this exact reference to skip work.
    /// </summary>
    private static readonly BRSpec defaultInstance = new Builder().BuildPartial();

    public static BRSpec DefaultInstance {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      get {
        return defaultInstance; 
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override BRSpec DefaultInstanceForType {
      get { return defaultInstance; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    protected override BRSpec ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Field number 1 with varint wire type 0 gives tag (1 &lt;&lt; 3) | 0 = 8, the case the parser
    /// matches below.
    /// </summary>
    public const int TypeFieldNumber = 1;
    /// <summary>
    /// This presence flag, not the value, decides whether Type is written, hashed, compared or
    /// counted as initialized.
    /// </summary>
    private bool hasType;
    /// <summary>
    /// Reads as BACKUP while unset, so an unset Type and an explicit BACKUP differ only in HasType.
    /// </summary>
    private global::com.norvitec.pmp.brservice.BRServiceType type_ = global::com.norvitec.pmp.brservice.BRServiceType.BACKUP;
    [global::System.Diagnostics.DebuggerNonUserCode()]
    public bool HasType {
      get { return hasType; }
    }
    /// <summary>
    /// 备份类型
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCode()]
    public global::com.norvitec.pmp.brservice.BRServiceType Type {
      get { return type_; }
    }
    
    /// <summary>
    /// Field number 2 as a length-delimited message (wire type 2) gives tag (2 &lt;&lt; 3) | 2 =
    /// 18.
    /// </summary>
    public const int ItemFieldNumber = 2;
    /// <summary>
    /// Items stay in insertion order; Builder mutates this list until BuildPartial makes it
    /// read-only.
    /// </summary>
    private pbc::PopsicleList<global::com.norvitec.pmp.brservice.BRSpecItem> item_ = new pbc::PopsicleList<global::com.norvitec.pmp.brservice.BRSpecItem>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public scg::IList<global::com.norvitec.pmp.brservice.BRSpecItem> ItemList {
      // Returns the list itself rather than a view, so after building it rejects changes.
      get { return item_; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public int ItemCount {
      get { return item_.Count; }
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public global::com.norvitec.pmp.brservice.BRSpecItem GetItem(int index) {
      return item_[index];
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool IsInitialized {
      get {
        // Type is the required field: a message without it fails this check, which makes
        // BuildParsed reject input lacking field 1.
        if (!hasType) return false;
        // Each nested item must pass its own check too, so one incomplete item makes the whole
        // message uninitialized.
        foreach (global::com.norvitec.pmp.brservice.BRSpecItem element in ItemList) {
          if (!element.IsInitialized) return false;
        }
        return true;
      }
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills memoizedSerializedSize before any field is written.
      int size = SerializedSize;
      if (HasType) {
        // Writes tag 8 and then the enum's integer value as a varint; when Type is unset the field
        // is left out of the output entirely rather than written as a default.
        output.WriteEnum(1, (int) Type);
      }
      // Each item is written as its own field-2 record in list order, and parsing re-adds them in
      // that same order.
      foreach (global::com.norvitec.pmp.brservice.BRSpecItem element in ItemList) {
        output.WriteMessage(2, element);
      }
    }
    
    /// <summary>
    /// -1 marks a size not yet computed; a real size is never negative, so 0 for an empty message
    /// is cached like any other value.
    /// </summary>
    private int memoizedSerializedSize = -1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (HasType) {
          // Tag byte plus varint value: an enum value below 128 costs 1 + 1 = 2 bytes.
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) Type);
        }
        foreach (global::com.norvitec.pmp.brservice.BRSpecItem element in ItemList) {
          // Tag, length prefix and body: an item whose body is 5 bytes adds 1 + 1 + 5 = 7.
          size += pb::CodedOutputStream.ComputeMessageSize(2, element);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override int GetHashCode() {
      // Seeds the hash with the runtime type's hash before folding in the fields.
      int hash = GetType().GetHashCode();
      if (hasType) {
        hash ^= type_.GetHashCode();
      }
      // XOR ignores order and cancels equal pairs, so items [a, a] hash like no items; equal
      // messages still hash equally, which is all Equals needs.
      foreach (BRSpecItem e in item_)
        hash ^= e.GetHashCode();
      return hash;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override bool Equals(object obj) {
      BRSpec other = obj as BRSpec; if (other == null) return false;
      // Matches only when both lack Type or both hold the same value; an unset Type never matches
      // a set BACKUP.
      if (hasType != other.hasType || (hasType && !type_.Equals(other.type_))) return false;
      if (item_.Count != other.item_.Count) return false;
      // Order matters here: the same items in a different order are not equal.
      for (int ix = 0; ix < item_.Count; ix++)
        if (!item_[ix].Equals(other.item_[ix])) return false;
      return true;
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("type", hasType, type_, writer);
      PrintField("item", item_, writer);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static BRSpec ParseFrom(pb::ByteString data) {
      // Every parse overload follows this pattern: a fresh Builder merges the input and
      // BuildParsed applies IsInitialized, so data lacking field 1 is rejected.
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    /// <summary>
    //// Parse a message of type "BRSpec" from the supplied buffer.
    /// </summary>
    /// <exception cref="pb::InvalidProtocolBufferException">Buffer does not contain a valid message, required fields are missing or an unexpected error occured while parsing.</exception>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static BRSpec ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    /// <summary>
    //// Parse a message of type "BRSpec" from the supplied buffer.
    /// </summary>
    /// <exception cref="pb::InvalidProtocolBufferException">Buffer does not contain a valid message, required fields are missing or an unexpected error occured while parsing.</exception>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static BRSpec ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    /// <summary>
    //// Parse a message of type "BRSpec" from the supplied buffer.
    /// </summary>
    /// <exception cref="pb::InvalidProtocolBufferException">Buffer does not contain a valid message, required fields are missing or an unexpected error occured while parsing.</exception>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static BRSpec ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    /// <summary>
    //// Parse a message of type "BRSpec" from the supplied buffer.
    /// </summary>
    /// <exception cref="pb::InvalidProtocolBufferException">Buffer does not contain a valid message, required fields are missing or an unexpected error occured while parsing.</exception>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static BRSpec ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    /// <summary>
    //// Parse a message of type "BRSpec" from the supplied buffer.
    /// </summary>
    /// <exception cref="pb::InvalidProtocolBufferException">Buffer does not contain a valid message, required fields are missing or an unexpected error occured while parsing.</exception>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static BRSpec ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    //// Parse a message of type "BRSpec" from the supplied buffer.
    /// </summary>
    /// <exception cref="pb::InvalidProtocolBufferException">Buffer does not contain a valid message, required fields are missing or an unexpected error occured while parsing.</exception>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static BRSpec ParseDelimitedFrom(global::System.IO.Stream input) {
      // Expects a varint length prefix before the message bytes, so several messages can follow
      // one another in one stream.
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
    }
    /// <summary>
    //// Parse a message of type "BRSpec" from the supplied buffer.
    /// </summary>
    /// <exception cref="pb::InvalidProtocolBufferException">Buffer does not contain a valid message, required fields are missing or an unexpected error occured while parsing.</exception>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static BRSpec ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    //// Parse a message of type "BRSpec" from the supplied buffer.
    /// </summary>
    /// <exception cref="pb::InvalidProtocolBufferException">Buffer does not contain a valid message, required fields are missing or an unexpected error occured while parsing.</exception>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static BRSpec ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    /// <summary>
    //// Parse a message of type "BRSpec" from the supplied buffer.
    /// </summary>
    /// <exception cref="pb::InvalidProtocolBufferException">Buffer does not contain a valid message, required fields are missing or an unexpected error occured while parsing.</exception>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static BRSpec ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public static Builder CreateBuilder(BRSpec prototype) {
      // Merges the prototype into an empty builder; passing DefaultInstance gives an empty
      // builder.
      return new Builder().MergeFrom(prototype);
    }
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.555")]
    public sealed class Builder : pb::GeneratedBuilderLite<BRSpec, Builder> {
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder() {
        // Each builder owns one BRSpec and mutates it in place until BuildPartial.
        result = new BRSpec();
      }

      /// <summary>
      /// Null after BuildPartial; from then on BuildPartial throws and the setters dereference null
      /// until Clear runs.
      /// </summary>
      private BRSpec result;

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      protected override Builder ThisBuilder {
        get { return this; }
      }

      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      protected override BRSpec MessageBeingBuilt {
        get { return result; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clear() {
        // Replacing result also revives a builder whose message was already built.
        result = new BRSpec();
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder Clone() {
        // The copy gets its own BRSpec, so later edits on either builder stay separate.
        return new Builder().MergeFrom(result);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override BRSpec DefaultInstanceForType {
        get { return global::com.norvitec.pmp.brservice.BRSpec.DefaultInstance; }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override BRSpec BuildPartial() {
        // Guards against a second build, since the first one gave result away.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezes the items before the message is handed out, so callers see a list that cannot
        // change.
        result.item_.MakeReadOnly();
        global::com.norvitec.pmp.brservice.BRSpec returnMe = result;
        // Detaching result means this builder cannot alter the message it just returned.
        result = null;
        return returnMe;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::IMessageLite other) {
        // Messages of other types fall through to the base class merge.
        if (other is BRSpec) {
          return MergeFrom((BRSpec) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(BRSpec other) {
        // Reference check only: a different empty message still runs the steps below, with no
        // effect.
        if (other == global::com.norvitec.pmp.brservice.BRSpec.DefaultInstance) return this;
        if (other.HasType) {
          // A set Type overwrites ours; an unset one leaves ours alone.
          Type = other.Type;
        }
        if (other.item_.Count != 0) {
          // Items are appended, not replaced: a builder with 1 item merging a message with 2 ends
          // with 3.
          base.AddRange(other.item_, result.item_);
        }
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::CodedInputStream input) {
        // With an empty extension registry only the fields known here are decoded; others go
        // through ParseUnknownField.
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        while (true) {
          // Tag 0 means the input is used up, which ends the message.
          uint tag = input.ReadTag();
          if (tag == 0) {
            return this;
          }
          switch (tag) {
            default: {
              // An end-group tag ends this message when it is read as a group inside an outer one,
              // returning control to the outer parser.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Unrecognized tags land here, including fields 1 or 2 sent with another wire type,
              // such as tag 10 for field 1 as length-delimited.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            case 8: {
              int rawValue = input.ReadEnum();
              // Numbers not defined in BRServiceType are dropped: Type and HasType keep their
              // previous state, so a message whose only field 1 is unknown fails IsInitialized.
              if (global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.brservice.BRServiceType), rawValue)) {
                Type = (global::com.norvitec.pmp.brservice.BRServiceType) rawValue;
              }
              break;
            }
            case 18: {
              // Each field-2 record parses into a fresh sub-builder and is appended, so 3 records
              // give 3 items.
              global::com.norvitec.pmp.brservice.BRSpecItem.Builder subBuilder = global::com.norvitec.pmp.brservice.BRSpecItem.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial skips the item's own initialization check here; the outer
              // IsInitialized walk catches incomplete items at BuildParsed.
              AddItem(subBuilder.BuildPartial());
              break;
            }
          }
        }
      }
      
      
      #region Properties
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public bool HasType {
        get { return result.HasType; }
      }
      /// <summary>
      /// 备份类型
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public global::com.norvitec.pmp.brservice.BRServiceType Type {
        get { return result.Type; }
        // Routing through SetType records presence as well as the value.
        set { SetType(value); }
      }
      /// <summary>
      /// 备份类型
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetType(global::com.norvitec.pmp.brservice.BRServiceType value) {
        // Setting the flag makes an explicit BACKUP distinguishable from the unset default.
        result.hasType = true;
        result.type_ = value;
        return this;
      }
      /// <summary>
      /// 备份类型
      /// </summary>
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearType() {
        result.hasType = false;
        // Restores the value the field starts with, so a cleared Type matches a fresh builder.
        result.type_ = global::com.norvitec.pmp.brservice.BRServiceType.BACKUP;
        return this;
      }
      
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public pbc::IPopsicleList<global::com.norvitec.pmp.brservice.BRSpecItem> ItemList {
        // Live list: edits through it change the message being built directly.
        get { return result.item_; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public int ItemCount {
        get { return result.ItemCount; }
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public global::com.norvitec.pmp.brservice.BRSpecItem GetItem(int index) {
        return result.GetItem(index);
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetItem(int index, global::com.norvitec.pmp.brservice.BRSpecItem value) {
        // Null items are refused before storage; an index outside 0 to ItemCount - 1 throws from
        // the list.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.item_[index] = value;
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder SetItem(int index, global::com.norvitec.pmp.brservice.BRSpecItem.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // Stores the built item, not the builder, so later edits to that builder do not reach this
        // list.
        result.item_[index] = builderForValue.Build();
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddItem(global::com.norvitec.pmp.brservice.BRSpecItem value) {
        // Keeping nulls out matters because WriteTo, Equals and GetHashCode dereference every
        // element.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.item_.Add(value);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddItem(global::com.norvitec.pmp.brservice.BRSpecItem.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.item_.Add(builderForValue.Build());
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder AddRangeItem(scg::IEnumerable<global::com.norvitec.pmp.brservice.BRSpecItem> values) {
        // Appends in enumeration order after any existing items.
        base.AddRange(values, result.item_);
        return this;
      }
      [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
      public Builder ClearItem() {
        // Empties the list in place; Type is unaffected.
        result.item_.Clear();
        return this;
      }
      #endregion
    }
    /// <summary>
    /// Runs once, before the first use of BRSpec.
    /// </summary>
    static BRSpec() {
      // The comparison result is discarded; reading Brservice.Descriptor only forces that class's
      // static initialization to run first.
      object.ReferenceEquals(com.norvitec.pmp.brservice.Brservice.Descriptor, null);
    }
  }
  
  #endregion
  
}

#endregion Designer generated code
