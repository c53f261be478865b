/*
 * A Protocol Buffers lite message that carries an error report: a required error code plus an
 * optional message and an optional stack trace, each tracked by its own has-flag. A message is
 * built through the nested Builder, which writes straight into a private message object and hands
 * that object over in BuildPartial, after which the builder holds null. The static ParseFrom and
 * ParseDelimitedFrom overloads create a builder, merge the input into it and finish with
 * BuildParsed. Serialization writes only fields whose has-flag is set, and the encoded size is
 * computed once and cached.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp {
  #region Messages

  /// <summary>
  /// Derives from GeneratedMessageLite, not System.Exception, so it cannot be thrown. Inside this
  /// namespace the bare name Exception refers to this class.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGenerated()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
  public sealed class Exception : pb::GeneratedMessageLite<Exception, Exception.Builder> {
    /// <summary>
    /// Built with BuildPartial and no fields set, so HasErrorCode is false and IsInitialized is
    /// false for the default instance.
    /// </summary>
    private static readonly Exception defaultInstance = new Builder().BuildPartial();

    public const int ErrorCodeFieldNumber = 1;
    private bool hasErrorCode;
    /// <summary>
    /// The getter returns OK whether the code was set to OK or never set; only HasErrorCode tells
    /// the two apart.
    /// </summary>
    private global::com.norvitec.pmp.Exception.Types.ErrorCode errorCode_ = global::com.norvitec.pmp.Exception.Types.ErrorCode.OK;

    public const int ErrorMessageFieldNumber = 2;
    private bool hasErrorMessage;
    private string errorMessage_ = "";

    public const int StackTraceFieldNumber = 3;
    private bool hasStackTrace;
    private string stackTrace_ = "";

    /// <summary>
    /// A value of -1 means not yet computed. Caching is sound because a built message's fields no
    /// longer change.
    /// </summary>
    private int memoizedSerializedSize = -1;

    public static Exception DefaultInstance {
      get { return defaultInstance; }
    }
    public override Exception DefaultInstanceForType {
      get { return defaultInstance; }
    }

    protected override Exception ThisMessage {
      get { return this; }
    }

    #region Nested types
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static class Types {
      /// <summary>
      /// These numbers are what goes on the wire, so renumbering a member changes how already
      /// encoded data is read.
      /// </summary>
      public enum ErrorCode {
        OK = 0,
        FILE_NOT_FOUND = 1,
        FILE_IO_ERROR = 2,
        METHOD_NOT_FOUND = 3,
        PARAMETER_NOT_FOUND = 4,
        PARAMETER_FORMAT_NOT_SUPPORTED = 5,
        PARAMETER_FORMAT_ERROR = 6,
        UNKNOWN_ERROR = 9999,
        FILE_FORMAT_ERROR = 10001,
        TASK_ALREADY_RUNNING = 10002,
        NO_TASK_RUNNING = 10003,
        NO_TASK_PAUSED = 10004,
        NO_TASK_STOPPABLE = 10005,
        NO_TASK_ONGOING = 10006,
        NO_TASK_INTERRUPTED = 10007,
      }
    }
    #endregion

    public bool HasErrorCode {
      get { return hasErrorCode; }
    }
    public global::com.norvitec.pmp.Exception.Types.ErrorCode ErrorCode {
      get { return errorCode_; }
    }

    public bool HasErrorMessage {
      get { return hasErrorMessage; }
    }
    public string ErrorMessage {
      get { return errorMessage_; }
    }

    public bool HasStackTrace {
      get { return hasStackTrace; }
    }
    public string StackTrace {
      get { return stackTrace_; }
    }

    public override bool IsInitialized {
      get {
        // Only error_code is required; a message holding just strings fails this check.
        if (!hasErrorCode) return false;
        return true;
      }
    }
    
    public override void WriteTo(pb::CodedOutputStream output) {
      int size = SerializedSize;
      // Fields are written in field-number order, each only when its has-flag is set.
      if (hasErrorCode) {
        output.WriteEnum(1, (int) ErrorCode);
      }
      if (hasErrorMessage) {
        output.WriteString(2, ErrorMessage);
      }
      if (hasStackTrace) {
        output.WriteString(3, StackTrace);
      }
    }

    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        // The first call computes the size and stores it, and later calls return the stored value.
        if (size != -1) return size;

        size = 0;
        if (hasErrorCode) {
          size += pb::CodedOutputStream.ComputeEnumSize(1, (int) ErrorCode);
        }
        if (hasErrorMessage) {
          size += pb::CodedOutputStream.ComputeStringSize(2, ErrorMessage);
        }
        if (hasStackTrace) {
          size += pb::CodedOutputStream.ComputeStringSize(3, StackTrace);
        }
        memoizedSerializedSize = size;
        return size;
      }
    }

    public override int GetHashCode() {
      int hash = GetType().GetHashCode();
      // Each set field is XORed into the type's hash, which covers the same fields Equals
      // compares, so equal messages hash alike.
      if (hasErrorCode) hash ^= errorCode_.GetHashCode();
      if (hasErrorMessage) hash ^= errorMessage_.GetHashCode();
      if (hasStackTrace) hash ^= stackTrace_.GetHashCode();
      return hash;
    }

    public override bool Equals(object obj) {
      Exception other = obj as Exception;
      if (other == null) return false;
      // Has-flags are compared first, so an explicitly set OK differs from an unset code even
      // though both getters return OK.
      if (hasErrorCode != other.hasErrorCode || (hasErrorCode && !errorCode_.Equals(other.errorCode_))) return false;
      if (hasErrorMessage != other.hasErrorMessage || (hasErrorMessage && !errorMessage_.Equals(other.errorMessage_))) return false;
      if (hasStackTrace != other.hasStackTrace || (hasStackTrace && !stackTrace_.Equals(other.stackTrace_))) return false;
      return true;
    }

    public override void PrintTo(global::System.IO.TextWriter writer) {
      PrintField("error_code", hasErrorCode, errorCode_, writer);
      PrintField("error_message", hasErrorMessage, errorMessage_, writer);
      PrintField("stack_trace", hasStackTrace, stackTrace_, writer);
    }

    #region MessageLite methods
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Exception ParseFrom(pb::ByteString data) {
      // MergeFrom returns the base builder type, hence the cast back to Builder before
      // BuildParsed.
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Exception ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Exception ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Exception ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Exception ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Exception ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Exception ParseDelimitedFrom(global::System.IO.Stream input) {
      // The delimited form first reads a varint length prefix and then parses only that many
      // bytes, which lets several messages share one stream.
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Exception ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Exception ParseFrom(pb::CodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Exception ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Builder CreateBuilder() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public override Builder ToBuilder() { return CreateBuilder(this); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public override Builder CreateBuilderForType() { return new Builder(); }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public static Builder CreateBuilder(Exception prototype) {
      // Copies only the fields that are set in the prototype into a fresh builder.
      return new Builder().MergeFrom(prototype);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGenerated()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.477")]
    public sealed class Builder : pb::GeneratedBuilderLite<Exception, Builder> {
      /// <summary>
      /// The message being filled. It is null after BuildPartial, so setters need a Clear first,
      /// which installs a fresh message.
      /// </summary>
      private Exception result;

      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() { result = new Exception(); }

      protected override Exception MessageBeingBuilt {
        get { return result; }
      }

      public override Builder Clear() {
        result = new Exception();
        return this;
      }

      public override Builder Clone() {
        // Copies the current fields into a separate builder, so later edits to either builder do
        // not affect the other.
        return new Builder().MergeFrom(result);
      }

      public override Exception DefaultInstanceForType {
        get { return global::com.norvitec.pmp.Exception.DefaultInstance; }
      }

      /// <summary>
      /// Hands over the very object the builder filled, with no copy. Nulling the field keeps later
      /// builder calls from changing the returned message.
      /// </summary>
      public override Exception BuildPartial() {
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        Exception returnMe = result;
        result = null;
        return returnMe;
      }

      public override Builder MergeFrom(pb::IMessageLite other) {
        // Other lite message types go to the base class merge.
        if (other is Exception) {
          return MergeFrom((Exception) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }

      public override Builder MergeFrom(Exception other) {
        // The default instance has no fields set, so merging it changes nothing. Otherwise each
        // set field of other overwrites this one; strings are replaced, not joined.
        if (other == global::com.norvitec.pmp.Exception.DefaultInstance) return this;
        if (other.HasErrorCode) {
          ErrorCode = other.ErrorCode;
        }
        if (other.HasErrorMessage) {
          ErrorMessage = other.ErrorMessage;
        }
        if (other.HasStackTrace) {
          StackTrace = other.StackTrace;
        }
        return this;
      }

      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }

      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Reads tags until 0 (end of input) or an end-group tag. Unknown tags are passed to
        // ParseUnknownField so their data is consumed and parsing continues.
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
              continue;
            }
            // Each tag is the field number shifted left three bits plus the wire type: 1<<3|0 = 8
            // for the varint enum, and 2<<3|2 = 18 and 3<<3|2 = 26 for the length-delimited
            // strings.
            case 8: {
              int unknownValue = input.ReadEnum();
              // A number outside ErrorCode (for example 7) is read and dropped, and the field
              // keeps its previous state.
              if (!global::System.Enum.IsDefined(typeof(global::com.norvitec.pmp.Exception.Types.ErrorCode), unknownValue)) {
                continue;
              }
              ErrorCode = (global::com.norvitec.pmp.Exception.Types.ErrorCode) unknownValue;
              continue;
            }
            case 18: {
              ErrorMessage = input.ReadString();
              continue;
            }
            case 26: {
              StackTrace = input.ReadString();
              continue;
            }
          }
        }
      }

      public bool HasErrorCode {
        get { return result.HasErrorCode; }
      }
      public global::com.norvitec.pmp.Exception.Types.ErrorCode ErrorCode {
        get { return result.ErrorCode; }
        set { SetErrorCode(value); }
      }
      /// <summary>
      /// Setting marks the field present. ClearErrorCode resets both the flag and the value to OK.
      /// </summary>
      public Builder SetErrorCode(global::com.norvitec.pmp.Exception.Types.ErrorCode value) {
        result.hasErrorCode = true;
        result.errorCode_ = value;
        return this;
      }
      public Builder ClearErrorCode() {
        result.hasErrorCode = false;
        result.errorCode_ = global::com.norvitec.pmp.Exception.Types.ErrorCode.OK;
        return this;
      }

      public bool HasErrorMessage {
        get { return result.HasErrorMessage; }
      }
      public string ErrorMessage {
        get { return result.ErrorMessage; }
        set { SetErrorMessage(value); }
      }
      public Builder SetErrorMessage(string value) {
        // Null is rejected; use ClearErrorMessage to unset the field.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasErrorMessage = true;
        result.errorMessage_ = value;
        return this;
      }
      public Builder ClearErrorMessage() {
        result.hasErrorMessage = false;
        result.errorMessage_ = "";
        return this;
      }

      public bool HasStackTrace {
        get { return result.HasStackTrace; }
      }
      public string StackTrace {
        get { return result.StackTrace; }
        set { SetStackTrace(value); }
      }
      public Builder SetStackTrace(string value) {
        // Null is rejected here too; ClearStackTrace restores the unset state with an empty
        // string.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasStackTrace = true;
        result.stackTrace_ = value;
        return this;
      }
      public Builder ClearStackTrace() {
        result.hasStackTrace = false;
        result.stackTrace_ = "";
        return this;
      }
    }
    #endregion
    static Exception() {
      // Reading ProtocolV1.Descriptor makes that type's static initialization run before this type
      // is used. The comparison result itself is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.ProtocolV1.Descriptor, null);
    }
  }
  #endregion
  
}

#endregion Designer generated code
