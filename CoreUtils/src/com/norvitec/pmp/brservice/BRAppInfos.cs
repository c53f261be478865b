/*
 * Holds a list of BRAppInfo entries as the single repeated field number 1 of a protocol-buffers
 * lite message, together with the nested Builder that assembles it. The Builder fills a private
 * BRAppInfos instance, and BuildPartial then freezes that instance's list and hands it out.
 * BuildPartial also clears the builder's reference, so a builder yields one message until Clear is
 * called. Every parse entry point creates a builder, merges input from a ByteString, byte array,
 * stream or coded stream, and finishes with BuildParsed. On the wire each entry is a
 * length-prefixed nested message, and the computed size is cached because a built list cannot
 * change.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
#region Designer generated code

namespace com.norvitec.pmp.brservice {
    
    #region Messages
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.555")]
    public sealed class BRAppInfos : pb::GeneratedMessageLite<BRAppInfos, BRAppInfos.Builder> {
        /// <summary>
        /// Gives each instance its own list, so builders never share entries storage with another
        /// message.
        /// </summary>
        public BRAppInfos() { appInfo_ = new pbc::PopsicleList<global::com.norvitec.pmp.brservice.BRAppInfo>();
         }
        
        /// <summary>
        /// Built through BuildPartial, so the shared empty instance has a read-only list and can be
        /// compared by reference in MergeFrom.
        /// </summary>
        private static readonly BRAppInfos defaultInstance = new Builder().BuildPartial();
        
        public static BRAppInfos DefaultInstance {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            get { return defaultInstance; }
        }
        
        public override BRAppInfos DefaultInstanceForType {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
            get { return DefaultInstance; }
        }
        
        protected override BRAppInfos ThisMessage {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get { return this; }
        }
        
        public const int AppInfoFieldNumber = 1;
        /// <summary>
        /// -1 means the size has not been computed yet; any other value is the cached byte count
        /// returned by SerializedSize.
        /// </summary>
        private int memoizedSerializedSize = -1;

        private pbc::PopsicleList<global::com.norvitec.pmp.brservice.BRAppInfo> appInfo_ = new pbc::PopsicleList<global::com.norvitec.pmp.brservice.BRAppInfo>();
        /// <summary>
        /// Returns the live list; once BuildPartial has made it read-only, a built message's
        /// entries cannot be changed through it.
        /// </summary>
        public scg::IList<global::com.norvitec.pmp.brservice.BRAppInfo> AppInfoList {
            get { return appInfo_; }
        }
        public int AppInfoCount {
            get { return appInfo_.Count; }
        }
        public global::com.norvitec.pmp.brservice.BRAppInfo GetAppInfo(int index) {
            return appInfo_[index];
        }
        
        public override bool IsInitialized {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                // The message counts as initialized only if every entry is; an empty list is
                // initialized.
                foreach (global::com.norvitec.pmp.brservice.BRAppInfo element in AppInfoList) {
                    if (!element.IsInitialized) return false;
                }
                return true;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void WriteTo(pb::CodedOutputStream output) {
            int size = SerializedSize;
            // Entries are written in list order, each as field 1 with a length prefix, so the
            // parser rebuilds the same order.
            foreach (global::com.norvitec.pmp.brservice.BRAppInfo element in AppInfoList) {
                output.WriteMessage(1, element);
            }
        }
        
        public override int SerializedSize {
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            get {
                // The cache is only filled after the message is built and its list frozen, so it
                // does not go stale.
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                foreach (global::com.norvitec.pmp.brservice.BRAppInfo element in AppInfoList) {
                    // Includes the tag byte, the length prefix and the body; an entry with a
                    // 3-byte body adds 1 + 1 + 3 = 5 bytes.
                    size += pb::CodedOutputStream.ComputeMessageSize(1, element);
                }
                memoizedSerializedSize = size;
                return size;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override int GetHashCode() {
            // XOR makes the hash ignore order, and equal entries cancel out, so [a, a] hashes like
            // an empty list; Equals stays stricter and compares in order.
            int hash = GetType().GetHashCode();
            foreach (global::com.norvitec.pmp.brservice.BRAppInfo i in appInfo_)
                hash ^= i.GetHashCode();
            return hash;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override bool Equals(object obj) {
            BRAppInfos other = obj as BRAppInfos;
            if (other == null) return false;
            // Lists must match in length and then entry by entry at the same index, so the same
            // entries in another order are not equal.
            if (appInfo_.Count != other.appInfo_.Count) return false;
            for (int ix=0; ix < appInfo_.Count; ix++)
              if (!appInfo_[ix].Equals(other.appInfo_[ix])) return false;
            return true;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override void PrintTo(global::System.IO.TextWriter writer) {
            // Prints the entries under the name app_info.
            PrintField("app_info", appInfo_, writer);
        }
        
        public static BRAppInfos ParseFrom(pb::ByteString data) {
            return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static BRAppInfos ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static BRAppInfos ParseFrom(byte[] data) {
            return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static BRAppInfos ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static BRAppInfos ParseFrom(global::System.IO.Stream input) {
            return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static BRAppInfos ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// Reads a length prefix before the message body, so several messages written one after
        /// another can be read from one stream in turn.
        /// </summary>
        public static BRAppInfos ParseDelimitedFrom(global::System.IO.Stream input) {
            return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static BRAppInfos ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static BRAppInfos ParseFrom(pb::CodedInputStream input) {
            return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static BRAppInfos ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static Builder CreateBuilder() { return new Builder(); }
        /// <summary>
        /// The new builder starts from an empty message and appends this message's entries, so
        /// editing it leaves this frozen message unchanged.
        /// </summary>
        public override Builder ToBuilder() { return CreateBuilder(this); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public override Builder CreateBuilderForType() { return new Builder(); }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static Builder CreateBuilder(BRAppInfos prototype) {
            return new Builder().MergeFrom(prototype);
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.555")]
        public sealed class Builder : pb::GeneratedBuilderLite<BRAppInfos, Builder> {
            /// <summary>
            /// Set to null by BuildPartial; Clear assigns a fresh instance and makes the builder
            /// usable again.
            /// </summary>
            private BRAppInfos result;
            
            protected override Builder ThisBuilder {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
                get { return this; }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Builder() {
              result = new BRAppInfos();
            }
            
            protected override BRAppInfos MessageBeingBuilt {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                get { return result; }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override Builder Clear() {
                result = new BRAppInfos();
                return this;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override Builder Clone() {
                // Copies the entries gathered so far into a new, independent builder.
                return new Builder().MergeFrom(result);
            }
            
            public override global::com.norvitec.pmp.brservice.BRAppInfos DefaultInstanceForType {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                get { return global::com.norvitec.pmp.brservice.BRAppInfos.DefaultInstance; }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override BRAppInfos BuildPartial() {
                // A second build without Clear fails here instead of handing out the same object
                // twice.
                if (result == null) {
                    throw new global::System.InvalidOperationException("build() has already been called on this Builder");
                }
                // Freezing the list is what lets the built message cache its size and keeps later
                // builder calls from changing it.
                result.appInfo_.MakeReadOnly();
                global::com.norvitec.pmp.brservice.BRAppInfos returnMe = result;
                result = null;
                return returnMe;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is BRAppInfos) {
                    return MergeFrom((BRAppInfos) other);
                } else {
                    base.MergeFrom(other);
                    return this;
                }
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override Builder MergeFrom(BRAppInfos other) {
                // Merging the empty default adds nothing, so it is skipped by a reference check.
                if (other == global::com.norvitec.pmp.brservice.BRAppInfos.DefaultInstance) return this;
                if (other.appInfo_.Count != 0) {
                    // Appends rather than replaces: a builder holding [x] merged with [y, z] ends
                    // with [x, y, z].
                    base.AddRange(other.appInfo_, result.appInfo_);
                }
                return this;
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override Builder MergeFrom(pb::CodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
            }
            
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                // Reads tags until the input or the enclosing group ends, so repeated occurrences
                // of field 1 keep appending.
                while (true) {
                    uint tag = input.ReadTag();
                    switch (tag) {
                        // Tag 0 signals the end of the input.
                        case 0: {
                            return this;
                        }
                        default: {
                            // An end-group tag ends this message's part of the input, and control
                            // returns to the reader of the enclosing group.
                            if (pb::WireFormat.IsEndGroupTag(tag)) {
                                return this;
                            }
                            // Fields other than number 1 are handed to the base parser instead of
                            // failing the parse.
                            ParseUnknownField(input, extensionRegistry, tag);
                            break;
                        }
                        // Tag 10 is field 1, wire type 2 (1 << 3 | 2), the length-delimited form
                        // used for a nested message.
                        case 10: {
                            global::com.norvitec.pmp.brservice.BRAppInfo.Builder subBuilder = global::com.norvitec.pmp.brservice.BRAppInfo.CreateBuilder();
                            input.ReadMessage(subBuilder, extensionRegistry);
                            // BuildPartial skips the required-field check for the entry, so an
                            // incomplete entry is kept here and is reported later by
                            // IsInitialized.
                            AddAppInfo(subBuilder.BuildPartial());
                            break;
                        }
                    }
                }
            }
            
            
            /// <summary>
            /// Gives direct access to the list being built, so changes through it go straight into
            /// the message.
            /// </summary>
            public pbc::IPopsicleList<global::com.norvitec.pmp.brservice.BRAppInfo> AppInfoList {
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                get { return result.appInfo_; }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public int AppInfoCount {
                get { return result.AppInfoCount; }
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::com.norvitec.pmp.brservice.BRAppInfo GetAppInfo(int index) {
                return result.GetAppInfo(index);
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Builder SetAppInfo(int index, global::com.norvitec.pmp.brservice.BRAppInfo value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                // The index must already exist in the list; this replaces an entry and never grows
                // the list.
                result.appInfo_[index] = value;
                return this;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Builder SetAppInfo(int index, global::com.norvitec.pmp.brservice.BRAppInfo.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                // The entry is built at the time of this call and stored as a finished message.
                result.appInfo_[index] = builderForValue.Build();
                return this;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Builder AddAppInfo(global::com.norvitec.pmp.brservice.BRAppInfo value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                result.appInfo_.Add(value);
                return this;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Builder AddAppInfo(global::com.norvitec.pmp.brservice.BRAppInfo.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                // The entry is built at the time of this call and appended to the end of the list.
                result.appInfo_.Add(builderForValue.Build());
                return this;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Builder AddRangeAppInfo(scg::IEnumerable<global::com.norvitec.pmp.brservice.BRAppInfo> values) {
                base.AddRange(values, result.appInfo_);
                return this;
            }
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public Builder ClearAppInfo() {
                result.appInfo_.Clear();
                return this;
            }
        }
        /// <summary>
        /// Reading Brservice.Descriptor runs that class's static initialization before this type is
        /// first used; the comparison result is discarded.
        /// </summary>
        static BRAppInfos() {
            object.ReferenceEquals(global::com.norvitec.pmp.brservice.Brservice.Descriptor, null);
        }
    }
    
    #endregion
    
}
#endregion Designer generated code
