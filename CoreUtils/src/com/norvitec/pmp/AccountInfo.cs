/*
 * Immutable protobuf-lite message with two optional embedded fields, numbered 1 and 2, each
 * holding a Strs value, together with the nested Builder that creates and mutates it. Each field
 * pairs a value with a has-flag, and the flags decide what WriteTo, SerializedSize, Equals,
 * GetHashCode and PrintTo take into account. Parsing always runs the same path: a fresh Builder,
 * MergeFrom reads tags until the input ends, then BuildParsed. The Builder writes directly into
 * its private AccountInfo and hands that same object over on BuildPartial, after which it no
 * longer holds a message.
 */
using pb = global::Google.ProtocolBuffers;

namespace com.norvitec.pmp {
    public sealed class AccountInfo : Google.ProtocolBuffers.GeneratedMessageLite<AccountInfo, AccountInfo.Builder> {
        /// <summary>
        /// Unset fields start as Strs.DefaultInstance, so the getters return that instance rather
        /// than an unassigned reference.
        /// </summary>
        public AccountInfo() {
            newAccount_ = Strs.DefaultInstance;
            localAccount_ = Strs.DefaultInstance;
        }
        
        public const int NewAccountFieldNumber = 1;
        public const int LocalAccountFieldNumber = 2;

        /// <summary>
        /// Built from an empty Builder: both has-flags are false and both fields are
        /// Strs.DefaultInstance.
        /// </summary>
        private static readonly AccountInfo defaultInstance = new Builder().BuildPartial();
        public static AccountInfo DefaultInstance {
            get { return defaultInstance; }
        }
        
        public override AccountInfo DefaultInstanceForType {
            get { return defaultInstance; }
        }
        
        protected override AccountInfo ThisMessage {
            get { return this; }
        }
        
        private bool hasNewAccount;
        private Strs newAccount_;
        public bool HasNewAccount {
            get { return hasNewAccount; }
        }
        public Strs NewAccount {
            get { return newAccount_; }
        }
        
        private bool hasLocalAccount;
        private Strs localAccount_;
        public bool HasLocalAccount {
            get { return hasLocalAccount; }
        }
        public Strs LocalAccount {
            get { return localAccount_; }
        }
        
        /// <summary>
        /// Returns true without inspecting either sub-message.
        /// </summary>
        public override bool IsInitialized {
            get {
                return true;
            }
        }
        
        public override void WriteTo(pb::CodedOutputStream output) {
            // Reading SerializedSize here also stores the computed size in memoizedSerializedSize.
            int size = SerializedSize;
            if (HasNewAccount) {
                output.WriteMessage(1, NewAccount);
            }
            if (HasLocalAccount) {
                output.WriteMessage(2, LocalAccount);
            }
        }
        
        /// <summary>
        /// A value of -1 means not yet computed. The first read stores the sum, and later reads
        /// return it without recomputing.
        /// </summary>
        private int memoizedSerializedSize = -1;
        public override int SerializedSize {
            get {
                int size = memoizedSerializedSize;
                if (size != -1) return size;
                
                size = 0;
                if (HasNewAccount) {
                    size += pb::CodedOutputStream.ComputeMessageSize(1, NewAccount);
                }
                if (HasLocalAccount) {
                    size += pb::CodedOutputStream.ComputeMessageSize(2, LocalAccount);
                }
                memoizedSerializedSize = size;
                return size;
            }
        }

        /// <summary>
        /// Only present fields are mixed into the hash, matching Equals, which ignores the values
        /// of unset fields.
        /// </summary>
        public override int GetHashCode() {
            int hash = GetType().GetHashCode();
            if (hasNewAccount) hash ^= NewAccount.GetHashCode();
            if (hasLocalAccount) hash ^= LocalAccount.GetHashCode();
            return hash;
        }
        
        /// <summary>
        /// The has-flags must agree first. Values are compared only when a field is present, so two
        /// messages with both fields unset are equal whatever the stored defaults are.
        /// </summary>
        public override bool Equals(object obj) {
            AccountInfo other = obj as AccountInfo;
            if (other == null)
                return false;
            if (hasNewAccount != other.hasNewAccount || (hasNewAccount && !newAccount_.Equals(other.newAccount_))) return false;
            if (hasLocalAccount != other.hasLocalAccount || (hasLocalAccount && !localAccount_.Equals(other.localAccount_))) return false;
            return true;
        }
        
        public override void PrintTo(global::System.IO.TextWriter writer) {
            PrintField("new_account", hasNewAccount, newAccount_, writer);
            PrintField("local_account", hasLocalAccount, localAccount_, writer);
        }
        
        /// <summary>
        /// Each overload starts a new Builder, merges the input into it, and finishes with
        /// BuildParsed.
        /// </summary>
        public static AccountInfo ParseFrom(pb::ByteString data) {
            return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static AccountInfo ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static AccountInfo ParseFrom(byte[] data) {
            return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
        }
        public static AccountInfo ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
        }
        public static AccountInfo ParseFrom(global::System.IO.Stream input) {
            return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static AccountInfo ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        /// <summary>
        /// The delimited form expects the message to be preceded by its length, so several messages
        /// can follow one another in one stream.
        /// </summary>
        public static AccountInfo ParseDelimitedFrom(global::System.IO.Stream input) {
            return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
        }
        public static AccountInfo ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
        }
        public static AccountInfo ParseFrom(pb::CodedInputStream input) {
            return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
        }
        public static AccountInfo ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
            return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
        }
        
        public static Builder CreateBuilder() { return new Builder(); }
        public override Builder ToBuilder() { return CreateBuilder(this); }
        public override Builder CreateBuilderForType() { return new Builder(); }
        /// <summary>
        /// Starting from a prototype copies its present fields through MergeFrom(AccountInfo).
        /// </summary>
        public static Builder CreateBuilder(AccountInfo prototype) {
            return new Builder().MergeFrom(prototype);
        }
        
        public sealed class Builder : Google.ProtocolBuffers.GeneratedBuilderLite<AccountInfo, Builder> {
            protected override Builder ThisBuilder {
                get { return this; }
            }
            
            public Builder() {
                result = new AccountInfo();
            }
            
            /// <summary>
            /// Holds the message under construction. BuildPartial sets it to null.
            /// </summary>
            AccountInfo result;
            
            protected override AccountInfo MessageBeingBuilt {
                get { return result; }
            }
            
            public override Builder Clear() {
                result = new AccountInfo();
                return this;
            }
            
            /// <summary>
            /// The clone gets its own AccountInfo, so later Set or Clear calls on either builder
            /// leave the other one unchanged.
            /// </summary>
            public override Builder Clone() {
                return new Builder().MergeFrom(result);
            }
            
            public override AccountInfo DefaultInstanceForType {
                get { return AccountInfo.DefaultInstance; }
            }
            
            /// <summary>
            /// Returns the same object the builder was mutating and then drops it, so each builder
            /// yields exactly one message. A second call throws InvalidOperationException.
            /// </summary>
            public override AccountInfo BuildPartial() {
                if (result == null) {
                    throw new global::System.InvalidOperationException("build() has already been called on this Builder");
                }
                AccountInfo returnMe = result;
                result = null;
                return returnMe;
            }
            
            /// <summary>
            /// Any other message type is passed to the base class's MergeFrom.
            /// </summary>
            public override Builder MergeFrom(pb::IMessageLite other) {
                if (other is AccountInfo) {
                    return MergeFrom((AccountInfo) other);
                } else {
                    base.MergeFrom(other);
                    return this;
                }
            }
            
            public override Builder MergeFrom(AccountInfo other) {
                // Merging the shared default instance changes nothing, so this reference check
                // skips the work.
                if (other == AccountInfo.DefaultInstance) return this;
                if (other.HasNewAccount) {
                    MergeNewAccount(other.NewAccount);
                }
                if (other.HasLocalAccount) {
                    MergeLocalAccount(other.LocalAccount);
                }
                return this;
            }
            
            public override Builder MergeFrom(pb::CodedInputStream input) {
                return MergeFrom(input, pb::ExtensionRegistry.Empty);
            }
            
            /// <summary>
            /// Each loop pass reads one tag. Known field tags are merged, and anything else goes to
            /// ParseUnknownField.
            /// </summary>
            public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
                while (true) {
                    uint tag = input.ReadTag();
                    switch (tag) {
                        // A tag of 0 means there is no more input, so the builder is returned with
                        // what it has merged so far.
                        case 0: {
                            return this;
                        }
                        default: {
                            // An end-group tag stops this message so that an enclosing group can
                            // continue.
                            if (pb::WireFormat.IsEndGroupTag(tag)) {
                                return this;
                            }
                            ParseUnknownField(input, extensionRegistry, tag);
                            break;
                        }
                        // 10 is field 1 shifted left three bits and combined with wire type 2 for
                        // length-delimited data: (1 << 3) | 2.
                        case 10: {
                            Strs.Builder subBuilder = Strs.CreateBuilder();
                            // A field that appears again is merged into the value already held
                            // rather than replacing it.
                            if (HasNewAccount) {
                                subBuilder.MergeFrom(NewAccount);
                            }
                            input.ReadMessage(subBuilder, extensionRegistry);
                            NewAccount = subBuilder.BuildPartial();
                            break;
                        }
                        // 18 is field 2 with wire type 2: (2 << 3) | 2.
                        case 18: {
                            Strs.Builder subBuilder = Strs.CreateBuilder();
                            if (HasLocalAccount) {
                                subBuilder.MergeFrom(LocalAccount);
                            }
                            input.ReadMessage(subBuilder, extensionRegistry);
                            LocalAccount = subBuilder.BuildPartial();
                            break;
                        }
                    }
                }
            }
            
            
            public bool HasNewAccount {
                get { return result.HasNewAccount; }
            }
            public Strs NewAccount {
                get { return result.NewAccount; }
                set { SetNewAccount(value); }
            }
            /// <summary>
            /// Sets the value and its has-flag together after rejecting null through
            /// ThrowHelper.ThrowIfNull.
            /// </summary>
            public Builder SetNewAccount(Strs value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                result.hasNewAccount = true;
                result.newAccount_ = value;
                return this;
            }
            /// <summary>
            /// Builds the supplied builder now and stores the resulting message.
            /// </summary>
            public Builder SetNewAccount(Strs.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                result.hasNewAccount = true;
                result.newAccount_ = builderForValue.Build();
                return this;
            }
            /// <summary>
            /// Merges field by field only when a real value is already present. If the field is
            /// unset or holds the shared default, the incoming value simply replaces it.
            /// </summary>
            public Builder MergeNewAccount(Strs value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                if (result.HasNewAccount &&
                    result.newAccount_ != Strs.DefaultInstance) {
                    result.newAccount_ =
                      Strs.CreateBuilder(result.newAccount_).MergeFrom(value).BuildPartial();
                } else {
                    result.newAccount_ = value;
                }
                result.hasNewAccount = true;
                return this;
            }
            /// <summary>
            /// Both the flag and the value are reset, so the field reads as unset and the getter
            /// again returns Strs.DefaultInstance.
            /// </summary>
            public Builder ClearNewAccount() {
                result.hasNewAccount = false;
                result.newAccount_ = Strs.DefaultInstance;
                return this;
            }
            
            public bool HasLocalAccount {
                get { return result.HasLocalAccount; }
            }
            public Strs LocalAccount {
                get { return result.LocalAccount; }
                set { SetLocalAccount(value); }
            }
            public Builder SetLocalAccount(Strs value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                result.hasLocalAccount = true;
                result.localAccount_ = value;
                return this;
            }
            public Builder SetLocalAccount(Strs.Builder builderForValue) {
                pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
                result.hasLocalAccount = true;
                result.localAccount_ = builderForValue.Build();
                return this;
            }
            /// <summary>
            /// Follows the same merge-or-replace rule as MergeNewAccount, applied to field 2.
            /// </summary>
            public Builder MergeLocalAccount(Strs value) {
                pb::ThrowHelper.ThrowIfNull(value, "value");
                if (result.HasLocalAccount &&
                    result.localAccount_ != Strs.DefaultInstance) {
                    result.localAccount_ =
                      Strs.CreateBuilder(result.localAccount_).MergeFrom(value).BuildPartial();
                } else {
                    result.localAccount_ = value;
                }
                result.hasLocalAccount = true;
                return this;
            }
            public Builder ClearLocalAccount() {
                result.hasLocalAccount = false;
                result.localAccount_ = Strs.DefaultInstance;
                return this;
            }
        }
        /// <summary>
        /// Reading ProtocolV1.Descriptor forces ProtocolV1's static initialization to run before
        /// AccountInfo is first used.
        /// </summary>
        static AccountInfo() {
            object.ReferenceEquals(ProtocolV1.Descriptor, null);
        }
    }
    
}
