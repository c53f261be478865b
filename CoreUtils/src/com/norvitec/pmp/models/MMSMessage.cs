/*
 * Holds one MMS record as 38 numbered fields (long, int and string scalars plus two repeated lists
 * of nested MMSAddr and MMSPart records) and converts it to and from the protocol buffer wire
 * format. Incoming bytes go through ParseFrom or ParseDelimitedFrom into a fresh Builder. The
 * Builder's MergeFrom loop matches each tag to a setter or appends a nested record, and
 * BuildParsed hands out the finished record. On the way out, WriteTo emits the set fields in
 * field-number order, and SerializedSize computes the byte count once and caches it. The Builder
 * owns its record until BuildPartial freezes the lists and gives it away, so every change must
 * happen before building.
 */
#pragma warning disable 1591, 0612

#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace com.norvitec.pmp.models {
  
  /// <summary>
  /// One message record in the Lite protocol buffer runtime. Every scalar field has a has-flag
  /// beside its value, so "set to 0 or empty" and "never set" stay different through writing,
  /// parsing, merging, equality and hashing. Build instances through Builder; a built instance is
  /// treated as immutable.
  /// </summary>
  public sealed class MMS : pb::GeneratedMessageLite<MMS, MMS.Builder> {
    /// <summary>
    /// Built once when the type loads and shared by every DefaultInstance caller. Because
    /// BuildPartial freezes both lists, this shared empty record cannot be changed through
    /// AddrsList or PartsList.
    /// </summary>
    private static readonly MMS defaultInstance = new Builder().BuildPartial();
    
        /// <summary>
        /// Each scalar field is stored as a pair: a has-flag, and a backing value that keeps its
        /// zero or empty default while the flag is false. In the code shown, only the Builder's Set
        /// and Clear methods change either part, whether called directly or through parsing and
        /// merging. They always change both parts together.
        /// </summary>
        private bool hasId;
        private long id_;
        private bool hasThreadId;
        private long threadId_;
        /// <summary>
        /// Repeated field 3 has no has-flag: an empty list means the field is absent. The list
        /// starts writable so the Builder can add to it in place, and BuildPartial later makes it
        /// read-only.
        /// </summary>
        private pbc::PopsicleList<global::com.norvitec.pmp.models.MMSAddr> addrs_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.MMSAddr>();
        /// <summary>
        /// Repeated field 4 is handled exactly like addrs_. Parsing, merging and AddParts append to
        /// it, BuildPartial freezes it, and it is written, hashed and compared entry by entry.
        /// </summary>
        private pbc::PopsicleList<global::com.norvitec.pmp.models.MMSPart> parts_ = new pbc::PopsicleList<global::com.norvitec.pmp.models.MMSPart>();
        private bool hasDate;
        private long date_;
        private bool hasMsgBox;
        private int msgBox_;
        private bool hasRead;
        private int read_;
        private bool hasMId;
        private long mId_;
        private bool hasSub;
        /// <summary>
        /// String fields start as the empty string rather than null, and every string setter
        /// refuses null. The getters, Equals and GetHashCode can therefore call methods on these
        /// values without a null check.
        /// </summary>
        private string sub_ = "";
        private bool hasSubCs;
        private int subCs_;
        private bool hasCtT;
        private string ctT_ = "";
        private bool hasCtL;
        private string ctL_ = "";
        private bool hasExp;
        private string exp_ = "";
        private bool hasMCls;
        private string mCls_ = "";
        private bool hasMType;
        private int mType_;
        private bool hasV;
        private int v_;
        private bool hasMSize;
        private int mSize_;
        private bool hasPri;
        private int pri_;
        private bool hasRr;
        private int rr_;
        private bool hasRptA;
        private string rptA_ = "";
        private bool hasRespSt;
        private string respSt_ = "";
        private bool hasSt;
        private string st_ = "";
        private bool hasTrId;
        private long trId_;
        private bool hasRetrSt;
        private string retrSt_ = "";
        private bool hasRetrTxt;
        private string retrTxt_ = "";
        private bool hasRetrTxtCs;
        private string retrTxtCs_ = "";
        private bool hasReadStatus;
        private string readStatus_ = "";
        private bool hasCtCls;
        private string ctCls_ = "";
        private bool hasRespTxt;
        private string respTxt_ = "";
        private bool hasDTm;
        private string dTm_ = "";
        private bool hasDRpt;
        private string dRpt_ = "";
        private bool hasLocked;
        private int locked_;
        private bool hasSeen;
        private int seen_;
        private bool hasRDate;
        private long rDate_;
        private bool hasSVis;
        private string sVis_ = "";
        private bool hasIsRr;
        private int isRr_;
        private bool hasIsSrr;
        private int isSrr_;
        private bool hasOtrAtt;
        private int otrAtt_;
        /// <summary>
        /// -1 means "not computed yet". SerializedSize fills this on first use and returns the
        /// cached value afterwards. That is only correct because a built MMS is never changed
        /// again; the Builder works on its own instance until BuildPartial hands it over.
        /// </summary>
        private int memoizedSerializedSize = -1;
    /// <summary>
    /// Every call returns the same object, with all has-flags false and both lists empty and
    /// frozen. Builder.MergeFrom recognises this object and returns without doing any work.
    /// </summary>
    public static MMS DefaultInstance {
      get { return defaultInstance; }
    }
    
    /// <summary>
    /// Instance-level route to the same shared default record, so code holding any MMS can reach
    /// the empty record without naming the type.
    /// </summary>
    public override MMS DefaultInstanceForType {
      get { return defaultInstance; }
    }
    
    /// <summary>
    /// Returns this record typed as MMS, so code written against the generic base can use the
    /// concrete type without a cast.
    /// </summary>
    protected override MMS ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Field numbers identify fields on the wire. The tag is the number shifted left by 3 with the
    /// wire type in the low bits, so Id as a varint has tag 1 &lt;&lt; 3 | 0 = 8, matching case 8
    /// in the parser. WriteTo uses literals for fields 1 to 9 and the parser uses computed tag
    /// values, so changing a constant here alone would not move the field.
    /// </summary>
    public const int IdFieldNumber = 1;
    /// <summary>
    /// False both for a field never set and for one cleared with ClearId. Since the getter returns
    /// 0 in both cases, this is the only way to tell a set Id = 0 from an absent Id.
    /// </summary>
    public bool HasId {
      get { return hasId; }
    }
    /// <summary>
    /// Returns 0 when unset; check HasId first whenever absence matters.
    /// </summary>
    public long Id {
      get { return id_; }
    }
    
    /// <summary>
    /// Field 2, an int64 varint with tag 2 &lt;&lt; 3 | 0 = 16. The same has-flag rules as for Id
    /// apply.
    /// </summary>
    public const int ThreadIdFieldNumber = 2;
    public bool HasThreadId {
      get { return hasThreadId; }
    }
    public long ThreadId {
      get { return threadId_; }
    }
    
    /// <summary>
    /// Repeated nested field. Each entry goes on the wire under tag 3 &lt;&lt; 3 | 2 = 26, with its
    /// own length prefix, once per entry.
    /// </summary>
    public const int AddrsFieldNumber = 3;
    /// <summary>
    /// Returns the record's own list, not a copy. On a built record that list is frozen, so Add,
    /// Clear or an indexed set through this property fails.
    /// </summary>
    public scg::IList<global::com.norvitec.pmp.models.MMSAddr> AddrsList {
      get { return addrs_; }
    }
    /// <summary>
    /// Zero for a record with no addresses, including DefaultInstance.
    /// </summary>
    public int AddrsCount {
      get { return addrs_.Count; }
    }
    /// <summary>
    /// The index must lie in 0..AddrsCount-1; the list rejects any other value.
    /// </summary>
    public global::com.norvitec.pmp.models.MMSAddr GetAddrs(int index) {
      return addrs_[index];
    }
    
    /// <summary>
    /// Repeated nested field written under tag 4 &lt;&lt; 3 | 2 = 34, one length-delimited record
    /// per entry, in list order.
    /// </summary>
    public const int PartsFieldNumber = 4;
    /// <summary>
    /// Same ownership rules as AddrsList: this is the record's own list, and it is frozen once the
    /// record is built.
    /// </summary>
    public scg::IList<global::com.norvitec.pmp.models.MMSPart> PartsList {
      get { return parts_; }
    }
    public int PartsCount {
      get { return parts_.Count; }
    }
    /// <summary>
    /// Same index rule as GetAddrs, over 0..PartsCount-1.
    /// </summary>
    public global::com.norvitec.pmp.models.MMSPart GetParts(int index) {
      return parts_[index];
    }
    
    /// <summary>
    /// Field 5, an int64 varint with tag 5 &lt;&lt; 3 | 0 = 40.
    /// </summary>
    public const int DateFieldNumber = 5;
    public bool HasDate {
      get { return hasDate; }
    }
    public long Date {
      get { return date_; }
    }
    
    /// <summary>
    /// Field 6, an int32 varint with tag 6 &lt;&lt; 3 | 0 = 48.
    /// </summary>
    public const int MsgBoxFieldNumber = 6;
    public bool HasMsgBox {
      get { return hasMsgBox; }
    }
    public int MsgBox {
      get { return msgBox_; }
    }
    
    /// <summary>
    /// Field 7, an int32 varint with tag 7 &lt;&lt; 3 | 0 = 56.
    /// </summary>
    public const int ReadFieldNumber = 7;
    public bool HasRead {
      get { return hasRead; }
    }
    public int Read {
      get { return read_; }
    }
    
    /// <summary>
    /// Field 8, an int64 varint with tag 8 &lt;&lt; 3 | 0 = 64.
    /// </summary>
    public const int MIdFieldNumber = 8;
    public bool HasMId {
      get { return hasMId; }
    }
    public long MId {
      get { return mId_; }
    }
    
    /// <summary>
    /// Field 9, a string with wire type 2, so tag 9 &lt;&lt; 3 | 2 = 74. It is the last field that
    /// WriteTo and SerializedSize address by a literal number.
    /// </summary>
    public const int SubFieldNumber = 9;
    public bool HasSub {
      get { return hasSub; }
    }
    public string Sub {
      get { return sub_; }
    }
    
    /// <summary>
    /// Field 10, an int32 varint with tag 10 &lt;&lt; 3 | 0 = 80.
    /// </summary>
    public const int SubCsFieldNumber = 10;
    public bool HasSubCs {
      get { return hasSubCs; }
    }
    public int SubCs {
      get { return subCs_; }
    }
    
    /// <summary>
    /// Field 11, a string with tag 11 &lt;&lt; 3 | 2 = 90.
    /// </summary>
    public const int CtTFieldNumber = 11;
    public bool HasCtT {
      get { return hasCtT; }
    }
    public string CtT {
      get { return ctT_; }
    }
    
    /// <summary>
    /// Field 12, a string with tag 12 &lt;&lt; 3 | 2 = 98.
    /// </summary>
    public const int CtLFieldNumber = 12;
    public bool HasCtL {
      get { return hasCtL; }
    }
    public string CtL {
      get { return ctL_; }
    }
    
    /// <summary>
    /// Field 13, a string with tag 13 &lt;&lt; 3 | 2 = 106.
    /// </summary>
    public const int ExpFieldNumber = 13;
    public bool HasExp {
      get { return hasExp; }
    }
    public string Exp {
      get { return exp_; }
    }
    
    /// <summary>
    /// Field 14, a string with tag 14 &lt;&lt; 3 | 2 = 114.
    /// </summary>
    public const int MClsFieldNumber = 14;
    public bool HasMCls {
      get { return hasMCls; }
    }
    public string MCls {
      get { return mCls_; }
    }
    
    /// <summary>
    /// Field 15, an int32 with tag 15 &lt;&lt; 3 | 0 = 120. This is the highest tag that still fits
    /// in a single varint byte (at most 127).
    /// </summary>
    public const int MTypeFieldNumber = 15;
    public bool HasMType {
      get { return hasMType; }
    }
    public int MType {
      get { return mType_; }
    }
    
    /// <summary>
    /// Field 16, an int32 with tag 16 &lt;&lt; 3 | 0 = 128.
    /// </summary>
    public const int VFieldNumber = 16;
    public bool HasV {
      get { return hasV; }
    }
    public int V {
      get { return v_; }
    }
    
    /// <summary>
    /// Field 17, an int32 with tag 17 &lt;&lt; 3 | 0 = 136.
    /// </summary>
    public const int MSizeFieldNumber = 17;
    public bool HasMSize {
      get { return hasMSize; }
    }
    public int MSize {
      get { return mSize_; }
    }
    
    /// <summary>
    /// Field 18, an int32 with tag 18 &lt;&lt; 3 | 0 = 144.
    /// </summary>
    public const int PriFieldNumber = 18;
    public bool HasPri {
      get { return hasPri; }
    }
    public int Pri {
      get { return pri_; }
    }
    
    /// <summary>
    /// Field 19, an int32 with tag 19 &lt;&lt; 3 | 0 = 152.
    /// </summary>
    public const int RrFieldNumber = 19;
    public bool HasRr {
      get { return hasRr; }
    }
    public int Rr {
      get { return rr_; }
    }
    
    /// <summary>
    /// Field 20, a string with tag 20 &lt;&lt; 3 | 2 = 162.
    /// </summary>
    public const int RptAFieldNumber = 20;
    public bool HasRptA {
      get { return hasRptA; }
    }
    public string RptA {
      get { return rptA_; }
    }
    
    /// <summary>
    /// Field 21, a string with tag 21 &lt;&lt; 3 | 2 = 170.
    /// </summary>
    public const int RespStFieldNumber = 21;
    public bool HasRespSt {
      get { return hasRespSt; }
    }
    public string RespSt {
      get { return respSt_; }
    }
    
    /// <summary>
    /// Field 22, a string with tag 22 &lt;&lt; 3 | 2 = 178.
    /// </summary>
    public const int StFieldNumber = 22;
    public bool HasSt {
      get { return hasSt; }
    }
    public string St {
      get { return st_; }
    }
    
    /// <summary>
    /// Field 23, an int64 with tag 23 &lt;&lt; 3 | 0 = 184.
    /// </summary>
    public const int TrIdFieldNumber = 23;
    public bool HasTrId {
      get { return hasTrId; }
    }
    public long TrId {
      get { return trId_; }
    }
    
    /// <summary>
    /// Field 24, a string with tag 24 &lt;&lt; 3 | 2 = 194.
    /// </summary>
    public const int RetrStFieldNumber = 24;
    public bool HasRetrSt {
      get { return hasRetrSt; }
    }
    public string RetrSt {
      get { return retrSt_; }
    }
    
    /// <summary>
    /// Field 25, a string with tag 25 &lt;&lt; 3 | 2 = 202.
    /// </summary>
    public const int RetrTxtFieldNumber = 25;
    public bool HasRetrTxt {
      get { return hasRetrTxt; }
    }
    public string RetrTxt {
      get { return retrTxt_; }
    }
    
    /// <summary>
    /// Field 26, a string with tag 26 &lt;&lt; 3 | 2 = 210. It is stored as text even though the
    /// int field SubCs has a similar name.
    /// </summary>
    public const int RetrTxtCsFieldNumber = 26;
    public bool HasRetrTxtCs {
      get { return hasRetrTxtCs; }
    }
    public string RetrTxtCs {
      get { return retrTxtCs_; }
    }
    
    /// <summary>
    /// Field 27, a string with tag 27 &lt;&lt; 3 | 2 = 218.
    /// </summary>
    public const int ReadStatusFieldNumber = 27;
    public bool HasReadStatus {
      get { return hasReadStatus; }
    }
    public string ReadStatus {
      get { return readStatus_; }
    }
    
    /// <summary>
    /// Field 28, a string with tag 28 &lt;&lt; 3 | 2 = 226.
    /// </summary>
    public const int CtClsFieldNumber = 28;
    public bool HasCtCls {
      get { return hasCtCls; }
    }
    public string CtCls {
      get { return ctCls_; }
    }
    
    /// <summary>
    /// Field 29, a string with tag 29 &lt;&lt; 3 | 2 = 234.
    /// </summary>
    public const int RespTxtFieldNumber = 29;
    public bool HasRespTxt {
      get { return hasRespTxt; }
    }
    public string RespTxt {
      get { return respTxt_; }
    }
    
    /// <summary>
    /// Field 30, a string with tag 30 &lt;&lt; 3 | 2 = 242.
    /// </summary>
    public const int DTmFieldNumber = 30;
    public bool HasDTm {
      get { return hasDTm; }
    }
    public string DTm {
      get { return dTm_; }
    }
    
    /// <summary>
    /// Field 31, a string with tag 31 &lt;&lt; 3 | 2 = 250.
    /// </summary>
    public const int DRptFieldNumber = 31;
    public bool HasDRpt {
      get { return hasDRpt; }
    }
    public string DRpt {
      get { return dRpt_; }
    }
    
    /// <summary>
    /// Field 32, an int32 with tag 32 &lt;&lt; 3 | 0 = 256.
    /// </summary>
    public const int LockedFieldNumber = 32;
    public bool HasLocked {
      get { return hasLocked; }
    }
    public int Locked {
      get { return locked_; }
    }
    
    /// <summary>
    /// Field 33, an int32 with tag 33 &lt;&lt; 3 | 0 = 264.
    /// </summary>
    public const int SeenFieldNumber = 33;
    public bool HasSeen {
      get { return hasSeen; }
    }
    public int Seen {
      get { return seen_; }
    }
    
    /// <summary>
    /// Field 34, an int64 with tag 34 &lt;&lt; 3 | 0 = 272.
    /// </summary>
    public const int RDateFieldNumber = 34;
    public bool HasRDate {
      get { return hasRDate; }
    }
    public long RDate {
      get { return rDate_; }
    }
    
    /// <summary>
    /// Field 35, a string with tag 35 &lt;&lt; 3 | 2 = 282.
    /// </summary>
    public const int SVisFieldNumber = 35;
    public bool HasSVis {
      get { return hasSVis; }
    }
    public string SVis {
      get { return sVis_; }
    }
    
    /// <summary>
    /// Field 36, an int32 with tag 36 &lt;&lt; 3 | 0 = 288.
    /// </summary>
    public const int IsRrFieldNumber = 36;
    public bool HasIsRr {
      get { return hasIsRr; }
    }
    public int IsRr {
      get { return isRr_; }
    }
    
    /// <summary>
    /// Field 37, an int32 with tag 37 &lt;&lt; 3 | 0 = 296.
    /// </summary>
    public const int IsSrrFieldNumber = 37;
    public bool HasIsSrr {
      get { return hasIsSrr; }
    }
    public int IsSrr {
      get { return isSrr_; }
    }
    
    /// <summary>
    /// Field 38, an int32 with tag 38 &lt;&lt; 3 | 0 = 304.
    /// </summary>
    public const int OtrAttFieldNumber = 38;
    public bool HasOtrAtt {
      get { return hasOtrAtt; }
    }
    public int OtrAtt {
      get { return otrAtt_; }
    }
    
    /// <summary>
    /// No field is required, so every record counts as initialized, including one with nothing set
    /// such as DefaultInstance.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Writes only this record's own fields, with no outer length prefix; when the record is
    /// nested, the enclosing WriteMessage call writes the prefix. Call it only on a built record,
    /// because the size it caches assumes the fields no longer change.
    /// </summary>
    public override void WriteTo(pb::CodedOutputStream output) {
      // Reading SerializedSize here fills the size cache before any field is written. Later size
      // lookups for this record then reuse the cached number.
      int size = SerializedSize;
      // Fields are written in ascending field-number order, and only when their has-flag is set.
      // An unset field costs no bytes and reads back as unset.
      if (hasId) {
        // An int64 varint carries 7 bits per byte, so Id = 1 takes one value byte and any negative
        // Id takes ten.
        output.WriteInt64(1, Id);
      }
      if (hasThreadId) {
        output.WriteInt64(2, ThreadId);
      }
      // Each list entry is written as its own length-delimited record under field 3, in list
      // order. An empty list writes nothing.
      foreach (global::com.norvitec.pmp.models.MMSAddr element in AddrsList) {
        // WriteMessage writes the tag, then the entry's SerializedSize as a varint, then the
        // entry's own fields. Each nested entry's size is therefore worked out here as well.
        output.WriteMessage(3, element);
      }
      foreach (global::com.norvitec.pmp.models.MMSPart element in PartsList) {
        output.WriteMessage(4, element);
      }
      if (hasDate) {
        // Date uses the same int64 varint encoding as Id.
        output.WriteInt64(5, Date);
      }
      if (hasMsgBox) {
        output.WriteInt32(6, MsgBox);
      }
      if (hasRead) {
        output.WriteInt32(7, Read);
      }
      if (hasMId) {
        output.WriteInt64(8, MId);
      }
      if (hasSub) {
        // The string goes out as its UTF-8 byte count followed by the bytes. When HasSub is true,
        // an empty string still writes a tag and a zero length.
        output.WriteString(9, Sub);
      }
      if (hasSubCs) {
        // From here on the field-number constants are used instead of literals. The tag bytes on
        // the wire are the same either way.
        output.WriteInt32(SubCsFieldNumber, SubCs);
      }
      if (hasCtT) {
        output.WriteString(CtTFieldNumber, CtT);
      }
      if (hasCtL) {
        output.WriteString(CtLFieldNumber, CtL);
      }
      if (hasExp) {
        output.WriteString(ExpFieldNumber, Exp);
      }
      if (hasMCls) {
        output.WriteString(MClsFieldNumber, MCls);
      }
      if (hasMType) {
        output.WriteInt32(MTypeFieldNumber, MType);
      }
      if (hasV) {
        output.WriteInt32(VFieldNumber, V);
      }
      if (hasMSize) {
        output.WriteInt32(MSizeFieldNumber, MSize);
      }
      if (hasPri) {
        output.WriteInt32(PriFieldNumber, Pri);
      }
      if (hasRr) {
        output.WriteInt32(RrFieldNumber, Rr);
      }
      if (hasRptA) {
        output.WriteString(RptAFieldNumber, RptA);
      }
      if (hasRespSt) {
        output.WriteString(RespStFieldNumber, RespSt);
      }
      if (hasSt) {
        output.WriteString(StFieldNumber, St);
      }
      if (hasTrId) {
        // Field 23 uses the same int64 encoding as Id, but behind a two-byte tag.
        output.WriteInt64(TrIdFieldNumber, TrId);
      }
      if (hasRetrSt) {
        output.WriteString(RetrStFieldNumber, RetrSt);
      }
      if (hasRetrTxt) {
        output.WriteString(RetrTxtFieldNumber, RetrTxt);
      }
      if (hasRetrTxtCs) {
        output.WriteString(RetrTxtCsFieldNumber, RetrTxtCs);
      }
      if (hasReadStatus) {
        output.WriteString(ReadStatusFieldNumber, ReadStatus);
      }
      if (hasCtCls) {
        output.WriteString(CtClsFieldNumber, CtCls);
      }
      if (hasRespTxt) {
        output.WriteString(RespTxtFieldNumber, RespTxt);
      }
      if (hasDTm) {
        output.WriteString(DTmFieldNumber, DTm);
      }
      if (hasDRpt) {
        output.WriteString(DRptFieldNumber, DRpt);
      }
      if (hasLocked) {
        // Field numbers 16 and above need a two-byte tag. For example, field 32 as a varint gives
        // 32 << 3 = 256, encoded as 0x80 0x02.
        output.WriteInt32(LockedFieldNumber, Locked);
      }
      if (hasSeen) {
        output.WriteInt32(SeenFieldNumber, Seen);
      }
      if (hasRDate) {
        // RDate, field 34, is an int64 like Date.
        output.WriteInt64(RDateFieldNumber, RDate);
      }
      if (hasSVis) {
        output.WriteString(SVisFieldNumber, SVis);
      }
      if (hasIsRr) {
        output.WriteInt32(IsRrFieldNumber, IsRr);
      }
      if (hasIsSrr) {
        output.WriteInt32(IsSrrFieldNumber, IsSrr);
      }
      if (hasOtrAtt) {
        // Field 38 is the last write. A new field needs a matching entry here and in
        // SerializedSize, GetHashCode, Equals, PrintTo, Builder.MergeFrom and the parser switch,
        // or the record would no longer round-trip or compare correctly.
        output.WriteInt32(OtrAttFieldNumber, OtrAtt);
      }
    }
    
    /// <summary>
    /// The sum must follow exactly the same has-flag conditions as WriteTo. If they differ, the
    /// cached size would disagree with the bytes actually written.
    /// </summary>
    public override int SerializedSize {
      get {
        // -1 marks "not computed". An empty record has size 0, which is cached like any other
        // value, so it too is summed only once.
        int size = memoizedSerializedSize;
        // Once computed, the size is returned from the cache without another pass over the fields
        // or the nested lists.
        if (size != -1) return size;
        
        // The sum starts at zero, and a record with nothing set stays at 0 bytes.
        size = 0;
        if (hasId) {
          // For example, Id = 300 takes 1 tag byte plus a 2-byte varint (0xAC 0x02), adding 3 to
          // the size.
          size += pb::CodedOutputStream.ComputeInt64Size(1, Id);
        }
        if (hasThreadId) {
          size += pb::CodedOutputStream.ComputeInt64Size(2, ThreadId);
        }
        foreach (global::com.norvitec.pmp.models.MMSAddr element in AddrsList) {
          // ComputeMessageSize counts the tag, the length prefix and the entry's own size. For
          // example, an entry of 5 bytes costs 1 + 1 + 5 = 7 bytes under field 3.
          size += pb::CodedOutputStream.ComputeMessageSize(3, element);
        }
        foreach (global::com.norvitec.pmp.models.MMSPart element in PartsList) {
          size += pb::CodedOutputStream.ComputeMessageSize(4, element);
        }
        if (hasDate) {
          // A set field costs bytes even when its value is zero: Date = 0 costs 1 tag byte plus 1
          // value byte, 2 in all.
          size += pb::CodedOutputStream.ComputeInt64Size(5, Date);
        }
        if (hasMsgBox) {
          // A negative int32 is sign-extended to 64 bits on the wire and so takes a full 10-byte
          // varint. For example, MsgBox = -1 costs 1 tag byte + 10 value bytes = 11 bytes.
          size += pb::CodedOutputStream.ComputeInt32Size(6, MsgBox);
        }
        if (hasRead) {
          size += pb::CodedOutputStream.ComputeInt32Size(7, Read);
        }
        if (hasMId) {
          // For example, MId = 128 needs a 2-byte varint (0x80 0x01), so the field costs 1 + 2 = 3
          // bytes.
          size += pb::CodedOutputStream.ComputeInt64Size(8, MId);
        }
        if (hasSub) {
          // String size is tag + varint length + UTF-8 byte count. For example, Sub = "hi" costs 1
          // + 1 + 2 = 4 bytes.
          size += pb::CodedOutputStream.ComputeStringSize(9, Sub);
        }
        if (hasSubCs) {
          size += pb::CodedOutputStream.ComputeInt32Size(SubCsFieldNumber, SubCs);
        }
        if (hasCtT) {
          size += pb::CodedOutputStream.ComputeStringSize(CtTFieldNumber, CtT);
        }
        if (hasCtL) {
          size += pb::CodedOutputStream.ComputeStringSize(CtLFieldNumber, CtL);
        }
        if (hasExp) {
          size += pb::CodedOutputStream.ComputeStringSize(ExpFieldNumber, Exp);
        }
        if (hasMCls) {
          size += pb::CodedOutputStream.ComputeStringSize(MClsFieldNumber, MCls);
        }
        if (hasMType) {
          size += pb::CodedOutputStream.ComputeInt32Size(MTypeFieldNumber, MType);
        }
        if (hasV) {
          size += pb::CodedOutputStream.ComputeInt32Size(VFieldNumber, V);
        }
        if (hasMSize) {
          // Field 17 has a two-byte tag, so MSize = 1 costs 2 + 1 = 3 bytes.
          size += pb::CodedOutputStream.ComputeInt32Size(MSizeFieldNumber, MSize);
        }
        if (hasPri) {
          size += pb::CodedOutputStream.ComputeInt32Size(PriFieldNumber, Pri);
        }
        if (hasRr) {
          size += pb::CodedOutputStream.ComputeInt32Size(RrFieldNumber, Rr);
        }
        if (hasRptA) {
          size += pb::CodedOutputStream.ComputeStringSize(RptAFieldNumber, RptA);
        }
        if (hasRespSt) {
          size += pb::CodedOutputStream.ComputeStringSize(RespStFieldNumber, RespSt);
        }
        if (hasSt) {
          size += pb::CodedOutputStream.ComputeStringSize(StFieldNumber, St);
        }
        if (hasTrId) {
          // TrId is summed with the int64 rule, matching the WriteInt64 call in WriteTo.
          size += pb::CodedOutputStream.ComputeInt64Size(TrIdFieldNumber, TrId);
        }
        if (hasRetrSt) {
          size += pb::CodedOutputStream.ComputeStringSize(RetrStFieldNumber, RetrSt);
        }
        if (hasRetrTxt) {
          size += pb::CodedOutputStream.ComputeStringSize(RetrTxtFieldNumber, RetrTxt);
        }
        if (hasRetrTxtCs) {
          size += pb::CodedOutputStream.ComputeStringSize(RetrTxtCsFieldNumber, RetrTxtCs);
        }
        if (hasReadStatus) {
          size += pb::CodedOutputStream.ComputeStringSize(ReadStatusFieldNumber, ReadStatus);
        }
        if (hasCtCls) {
          size += pb::CodedOutputStream.ComputeStringSize(CtClsFieldNumber, CtCls);
        }
        if (hasRespTxt) {
          size += pb::CodedOutputStream.ComputeStringSize(RespTxtFieldNumber, RespTxt);
        }
        if (hasDTm) {
          size += pb::CodedOutputStream.ComputeStringSize(DTmFieldNumber, DTm);
        }
        if (hasDRpt) {
          size += pb::CodedOutputStream.ComputeStringSize(DRptFieldNumber, DRpt);
        }
        if (hasLocked) {
          // Locked = 0 still counts once the flag is set: 2 tag bytes plus 1 value byte gives 3
          // bytes.
          size += pb::CodedOutputStream.ComputeInt32Size(LockedFieldNumber, Locked);
        }
        if (hasSeen) {
          size += pb::CodedOutputStream.ComputeInt32Size(SeenFieldNumber, Seen);
        }
        if (hasRDate) {
          size += pb::CodedOutputStream.ComputeInt64Size(RDateFieldNumber, RDate);
        }
        if (hasSVis) {
          // SVis = "" with HasSVis true costs 2 tag bytes plus 1 zero-length byte, 3 in all. The
          // flag, not the content, decides whether the field is counted.
          size += pb::CodedOutputStream.ComputeStringSize(SVisFieldNumber, SVis);
        }
        if (hasIsRr) {
          size += pb::CodedOutputStream.ComputeInt32Size(IsRrFieldNumber, IsRr);
        }
        if (hasIsSrr) {
          size += pb::CodedOutputStream.ComputeInt32Size(IsSrrFieldNumber, IsSrr);
        }
        if (hasOtrAtt) {
          // Last term of the sum; it mirrors the final write in WriteTo.
          size += pb::CodedOutputStream.ComputeInt32Size(OtrAttFieldNumber, OtrAtt);
        }
        // The cache is stored only after the full sum is done, so a partial total is never
        // returned.
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    #region Lite runtime methods
    /// <summary>
    /// Equal records get equal hashes because this method and Equals look at exactly the same
    /// fields under the same has-flags. The value stays stable only because a built record no
    /// longer changes.
    /// </summary>
    public override int GetHashCode() {
      // Starts from the type's hash so that records of different types with equal field values
      // still tend to hash differently.
      int hash = GetType().GetHashCode();
      // Only fields whose has-flag is set are mixed in, which matches Equals ignoring the values
      // of unset fields.
      if (hasId) hash ^= id_.GetHashCode();
      // long.GetHashCode XORs the high and low 32 bits, so ThreadId = 1 and ThreadId = 1L << 32
      // contribute the same value.
      if (hasThreadId) hash ^= threadId_.GetHashCode();
      // XOR makes the list contribution ignore order, and two equal entries cancel each other out.
      // Equal records still always get equal hashes, but some unequal records collide.
      foreach(MMSAddr i in addrs_)
        hash ^= i.GetHashCode();
      foreach(MMSPart i in parts_)
        hash ^= i.GetHashCode();
      if (hasDate) hash ^= date_.GetHashCode();
      // An int hashes to its own value, so MsgBox = 3 XORs exactly 3 into the hash.
      if (hasMsgBox) hash ^= msgBox_.GetHashCode();
      if (hasRead) hash ^= read_.GetHashCode();
      if (hasMId) hash ^= mId_.GetHashCode();
      // String hashes come from the runtime's string hash, which can differ between processes.
      // These hashes are only meaningful within one run.
      if (hasSub) hash ^= sub_.GetHashCode();
      if (hasSubCs) hash ^= subCs_.GetHashCode();
      if (hasCtT) hash ^= ctT_.GetHashCode();
      if (hasCtL) hash ^= ctL_.GetHashCode();
      if (hasExp) hash ^= exp_.GetHashCode();
      if (hasMCls) hash ^= mCls_.GetHashCode();
      if (hasMType) hash ^= mType_.GetHashCode();
      if (hasV) hash ^= v_.GetHashCode();
      if (hasMSize) hash ^= mSize_.GetHashCode();
      if (hasPri) hash ^= pri_.GetHashCode();
      if (hasRr) hash ^= rr_.GetHashCode();
      if (hasRptA) hash ^= rptA_.GetHashCode();
      if (hasRespSt) hash ^= respSt_.GetHashCode();
      if (hasSt) hash ^= st_.GetHashCode();
      if (hasTrId) hash ^= trId_.GetHashCode();
      if (hasRetrSt) hash ^= retrSt_.GetHashCode();
      if (hasRetrTxt) hash ^= retrTxt_.GetHashCode();
      if (hasRetrTxtCs) hash ^= retrTxtCs_.GetHashCode();
      if (hasReadStatus) hash ^= readStatus_.GetHashCode();
      if (hasCtCls) hash ^= ctCls_.GetHashCode();
      if (hasRespTxt) hash ^= respTxt_.GetHashCode();
      if (hasDTm) hash ^= dTm_.GetHashCode();
      if (hasDRpt) hash ^= dRpt_.GetHashCode();
      if (hasLocked) hash ^= locked_.GetHashCode();
      // Because ints hash to themselves, Locked = 5 together with Seen = 5 contributes 5 ^ 5 = 0,
      // the same as leaving both unset.
      if (hasSeen) hash ^= seen_.GetHashCode();
      if (hasRDate) hash ^= rDate_.GetHashCode();
      if (hasSVis) hash ^= sVis_.GetHashCode();
      if (hasIsRr) hash ^= isRr_.GetHashCode();
      if (hasIsSrr) hash ^= isSrr_.GetHashCode();
      if (hasOtrAtt) hash ^= otrAtt_.GetHashCode();
      return hash;
    }
    
    /// <summary>
    /// Two records are equal when every has-flag matches and every set value matches. Unset values
    /// are never looked at, and any unknown fields met during parsing play no part.
    /// </summary>
    public override bool Equals(object obj) {
      // A null argument or any other type gives false.
      MMS other = obj as MMS;
      if (other == null) {
        return false;
      }
      // The has-flags must match before values are compared. A field explicitly set to 0 is
      // therefore not equal to the same field left unset.
      if (hasId != other.hasId || (hasId && !id_.Equals(other.id_))) return false;
      if (hasThreadId != other.hasThreadId || (hasThreadId && !threadId_.Equals(other.threadId_))) return false;
      // Lists are compared by count first, then entry by entry in order. The same addresses in a
      // different order make the records unequal.
      if (addrs_.Count != other.addrs_.Count) return false;
      // Each entry is compared with MMSAddr's own Equals, at the same index on both sides.
      for (int ix = 0; ix < addrs_.Count; ix++) {
        if (!addrs_[ix].Equals(other.addrs_[ix])) return false;
      }
      if (parts_.Count != other.parts_.Count) return false;
      // Parts follow the same count-then-index comparison as addresses.
      for (int ix = 0; ix < parts_.Count; ix++) {
        if (!parts_[ix].Equals(other.parts_[ix])) return false;
      }
      if (hasDate != other.hasDate || (hasDate && !date_.Equals(other.date_))) return false;
      if (hasMsgBox != other.hasMsgBox || (hasMsgBox && !msgBox_.Equals(other.msgBox_))) return false;
      if (hasRead != other.hasRead || (hasRead && !read_.Equals(other.read_))) return false;
      if (hasMId != other.hasMId || (hasMId && !mId_.Equals(other.mId_))) return false;
      // string.Equals on two strings is ordinal and case-sensitive, so "A" and "a" differ.
      if (hasSub != other.hasSub || (hasSub && !sub_.Equals(other.sub_))) return false;
      if (hasSubCs != other.hasSubCs || (hasSubCs && !subCs_.Equals(other.subCs_))) return false;
      if (hasCtT != other.hasCtT || (hasCtT && !ctT_.Equals(other.ctT_))) return false;
      if (hasCtL != other.hasCtL || (hasCtL && !ctL_.Equals(other.ctL_))) return false;
      if (hasExp != other.hasExp || (hasExp && !exp_.Equals(other.exp_))) return false;
      if (hasMCls != other.hasMCls || (hasMCls && !mCls_.Equals(other.mCls_))) return false;
      if (hasMType != other.hasMType || (hasMType && !mType_.Equals(other.mType_))) return false;
      if (hasV != other.hasV || (hasV && !v_.Equals(other.v_))) return false;
      if (hasMSize != other.hasMSize || (hasMSize && !mSize_.Equals(other.mSize_))) return false;
      if (hasPri != other.hasPri || (hasPri && !pri_.Equals(other.pri_))) return false;
      if (hasRr != other.hasRr || (hasRr && !rr_.Equals(other.rr_))) return false;
      if (hasRptA != other.hasRptA || (hasRptA && !rptA_.Equals(other.rptA_))) return false;
      if (hasRespSt != other.hasRespSt || (hasRespSt && !respSt_.Equals(other.respSt_))) return false;
      if (hasSt != other.hasSt || (hasSt && !st_.Equals(other.st_))) return false;
      if (hasTrId != other.hasTrId || (hasTrId && !trId_.Equals(other.trId_))) return false;
      if (hasRetrSt != other.hasRetrSt || (hasRetrSt && !retrSt_.Equals(other.retrSt_))) return false;
      if (hasRetrTxt != other.hasRetrTxt || (hasRetrTxt && !retrTxt_.Equals(other.retrTxt_))) return false;
      if (hasRetrTxtCs != other.hasRetrTxtCs || (hasRetrTxtCs && !retrTxtCs_.Equals(other.retrTxtCs_))) return false;
      if (hasReadStatus != other.hasReadStatus || (hasReadStatus && !readStatus_.Equals(other.readStatus_))) return false;
      if (hasCtCls != other.hasCtCls || (hasCtCls && !ctCls_.Equals(other.ctCls_))) return false;
      if (hasRespTxt != other.hasRespTxt || (hasRespTxt && !respTxt_.Equals(other.respTxt_))) return false;
      if (hasDTm != other.hasDTm || (hasDTm && !dTm_.Equals(other.dTm_))) return false;
      if (hasDRpt != other.hasDRpt || (hasDRpt && !dRpt_.Equals(other.dRpt_))) return false;
      if (hasLocked != other.hasLocked || (hasLocked && !locked_.Equals(other.locked_))) return false;
      if (hasSeen != other.hasSeen || (hasSeen && !seen_.Equals(other.seen_))) return false;
      if (hasRDate != other.hasRDate || (hasRDate && !rDate_.Equals(other.rDate_))) return false;
      if (hasSVis != other.hasSVis || (hasSVis && !sVis_.Equals(other.sVis_))) return false;
      if (hasIsRr != other.hasIsRr || (hasIsRr && !isRr_.Equals(other.isRr_))) return false;
      if (hasIsSrr != other.hasIsSrr || (hasIsSrr && !isSrr_.Equals(other.isSrr_))) return false;
      if (hasOtrAtt != other.hasOtrAtt || (hasOtrAtt && !otrAtt_.Equals(other.otrAtt_))) return false;
      // Reached only when all 38 fields have matched.
      return true;
    }
    
    /// <summary>
    /// Produces text for inspection only; none of the parse methods here read this text back.
    /// </summary>
    public override void PrintTo(global::System.IO.TextWriter writer) {
      // Names given here are the schema's snake_case field names. Unset scalar fields are passed
      // with their flag so that PrintField can leave them out.
      PrintField("id", hasId, id_, writer);
      PrintField("thread_id", hasThreadId, threadId_, writer);
      // List fields are passed without a flag, because an empty list is what marks them absent.
      PrintField("addrs", addrs_, writer);
      PrintField("parts", parts_, writer);
      PrintField("date", hasDate, date_, writer);
      PrintField("msg_box", hasMsgBox, msgBox_, writer);
      PrintField("read", hasRead, read_, writer);
      PrintField("m_id", hasMId, mId_, writer);
      PrintField("sub", hasSub, sub_, writer);
      PrintField("sub_cs", hasSubCs, subCs_, writer);
      PrintField("ct_t", hasCtT, ctT_, writer);
      PrintField("ct_l", hasCtL, ctL_, writer);
      PrintField("exp", hasExp, exp_, writer);
      PrintField("m_cls", hasMCls, mCls_, writer);
      PrintField("m_type", hasMType, mType_, writer);
      PrintField("v", hasV, v_, writer);
      PrintField("m_size", hasMSize, mSize_, writer);
      PrintField("pri", hasPri, pri_, writer);
      PrintField("rr", hasRr, rr_, writer);
      PrintField("rpt_a", hasRptA, rptA_, writer);
      PrintField("resp_st", hasRespSt, respSt_, writer);
      PrintField("st", hasSt, st_, writer);
      PrintField("tr_id", hasTrId, trId_, writer);
      PrintField("retr_st", hasRetrSt, retrSt_, writer);
      PrintField("retr_txt", hasRetrTxt, retrTxt_, writer);
      PrintField("retr_txt_cs", hasRetrTxtCs, retrTxtCs_, writer);
      PrintField("read_status", hasReadStatus, readStatus_, writer);
      PrintField("ct_cls", hasCtCls, ctCls_, writer);
      PrintField("resp_txt", hasRespTxt, respTxt_, writer);
      PrintField("d_tm", hasDTm, dTm_, writer);
      PrintField("d_rpt", hasDRpt, dRpt_, writer);
      PrintField("locked", hasLocked, locked_, writer);
      PrintField("seen", hasSeen, seen_, writer);
      PrintField("r_date", hasRDate, rDate_, writer);
      PrintField("s_vis", hasSVis, sVis_, writer);
      PrintField("is_rr", hasIsRr, isRr_, writer);
      PrintField("is_srr", hasIsSrr, isSrr_, writer);
      PrintField("otr_att", hasOtrAtt, otrAtt_, writer);
    }
    #endregion
    
    public static MMS ParseFrom(pb::ByteString data) {
      // All parse entry points start from a fresh Builder and merge into it. Repeated fields in
      // the input are appended; for a scalar seen twice, the last value wins.
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    /// <summary>
    /// The registry is passed on to nested reads and to ParseUnknownField. The known fields of this
    /// record do not use it.
    /// </summary>
    public static MMS ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// The whole array is read as one record; parsing stops only at the end of the data or at an
    /// end-group tag.
    /// </summary>
    public static MMS ParseFrom(byte[] data) {
      return CreateBuilder().MergeFrom(data).BuildParsed();
    }
    public static MMS ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads until the stream ends, so the stream must hold this one record only. For several
    /// records in one stream, use ParseDelimitedFrom.
    /// </summary>
    public static MMS ParseFrom(global::System.IO.Stream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static MMS ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    public static MMS ParseDelimitedFrom(global::System.IO.Stream input) {
      // Reads a varint byte-length prefix first, then exactly that many bytes as one record. This
      // lets several records follow one another in a single stream.
      return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
    }
    public static MMS ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Parses from the stream's current position until it reports end of input. For a nested read,
    /// that end is the end of the length-limited region.
    /// </summary>
    public static MMS ParseFrom(pb::CodedInputStream input) {
      return CreateBuilder().MergeFrom(input).BuildParsed();
    }
    public static MMS ParseFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
    }
    
    /// <summary>
    /// Each call returns a new, empty builder that shares nothing with other builders.
    /// </summary>
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The returned builder starts with this record's set fields and list entries. Changing it does
    /// not change this record, which stays frozen.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    /// <summary>
    /// Unlike ToBuilder, copies nothing from this record.
    /// </summary>
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(MMS prototype) {
      // Copies the prototype's set fields into a new builder. The prototype itself is not changed.
      return new Builder().MergeFrom(prototype);
    }
    
    static MMS() {
      // Reading Mms.Descriptor forces that class's static initialisation to run before this type
      // is used. The comparison result itself is discarded.
      object.ReferenceEquals(global::com.norvitec.pmp.models.Mms.Descriptor, null);
    }
    
    /// <summary>
    /// Mutable companion that edits one private MMS instance. BuildPartial hands that instance out,
    /// and after that this Builder cannot build again.
    /// </summary>
    public sealed class Builder : pb::GeneratedBuilderLite<MMS, Builder> {
      /// <summary>
      /// Returns this builder as its concrete type, so calls chained through the generic base keep
      /// the Builder type.
      /// </summary>
      protected override Builder ThisBuilder {
        get { return this; }
      }
      /// <summary>
      /// The record under construction, which every setter writes to directly. BuildPartial sets it
      /// to null; Clear assigns a fresh record, which makes the builder usable again after a build.
      /// </summary>
      private MMS result;
      
      /// <summary>
      /// Starts from a new record, not from DefaultInstance, so edits never touch the shared
      /// default.
      /// </summary>
      public Builder() {
        result = new MMS();
      }
      
      /// <summary>
      /// Null after BuildPartial until Clear runs.
      /// </summary>
      protected override MMS MessageBeingBuilt {
        get { return result; }
      }
      
      public override Builder Clear() {
        // Discards every set field and list entry by starting over with a new empty record.
        result = new MMS();
        return this;
      }
      /// <summary>
      /// Needs an unbuilt builder: after BuildPartial, result is null and merging from it throws.
      /// </summary>
      public override Builder Clone() {
        // The copy gets its own record, with the set fields and list entries merged in. Edits to
        // either builder afterwards do not reach the other.
        return new Builder().MergeFrom(result);
      }
      
      /// <summary>
      /// Points at the same shared empty record as MMS.DefaultInstance.
      /// </summary>
      public override MMS DefaultInstanceForType {
        get { return global::com.norvitec.pmp.models.MMS.DefaultInstance; }
      }
      
      /// <summary>
      /// Performs no initialization check of its own; for this type IsInitialized is always true in
      /// any case.
      /// </summary>
      public override MMS BuildPartial() {
        // result is null once BuildPartial has run, so a second build on the same Builder throws
        // instead of handing out a shared record.
        if (result == null) {
          throw new global::System.InvalidOperationException("build() has already been called on this Builder");
        }
        // Freezing the lists here is what makes the built record immutable. Any later Add or set
        // on these lists through the record fails.
        result.addrs_.MakeReadOnly();
        result.parts_.MakeReadOnly();
        MMS returnMe = result;
        // Dropping the reference stops this Builder from changing a record that has already been
        // handed out.
        result = null;
        return returnMe;
      }
      
      /// <summary>
      /// other is known only as IMessageLite here. The is-check picks the typed path whenever its
      /// runtime type is MMS.
      /// </summary>
      public override Builder MergeFrom(pb::IMessageLite other) {
        // An MMS takes the typed, field-by-field merge below. Any other message goes to the base
        // class's generic merge.
        if (other is MMS) {
          return MergeFrom((MMS) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// For example, with Id = 5 and Sub = "a" already set, merging a record that sets only Id = 7
      /// leaves Id = 7 and Sub = "a".
      /// </summary>
      public override Builder MergeFrom(MMS other) {
        // Merging the shared empty default would change nothing, so it returns early.
        if (other == global::com.norvitec.pmp.models.MMS.DefaultInstance) return this;
        // Only fields set in other are copied, and a copied value overwrites this builder's value.
        // Fields unset in other keep their current value here.
        if (other.HasId) {
          // Assigning through the property calls SetId, so the has-flag is set here too.
          Id = other.Id;
        }
        if (other.HasThreadId) {
          ThreadId = other.ThreadId;
        }
        // List entries from other are appended after the existing ones, not put in their place.
        // Merging the same record twice therefore duplicates its addresses and parts.
        if (other.addrs_.Count != 0) {
          // AddRange appends other's entries to this builder's own list and leaves other's list as
          // it is.
          base.AddRange(other.addrs_, result.addrs_);
        }
        if (other.parts_.Count != 0) {
          base.AddRange(other.parts_, result.parts_);
        }
        if (other.HasDate) {
          Date = other.Date;
        }
        if (other.HasMsgBox) {
          MsgBox = other.MsgBox;
        }
        if (other.HasRead) {
          Read = other.Read;
        }
        if (other.HasMId) {
          MId = other.MId;
        }
        if (other.HasSub) {
          Sub = other.Sub;
        }
        if (other.HasSubCs) {
          SubCs = other.SubCs;
        }
        if (other.HasCtT) {
          CtT = other.CtT;
        }
        if (other.HasCtL) {
          CtL = other.CtL;
        }
        if (other.HasExp) {
          Exp = other.Exp;
        }
        if (other.HasMCls) {
          MCls = other.MCls;
        }
        if (other.HasMType) {
          MType = other.MType;
        }
        if (other.HasV) {
          V = other.V;
        }
        if (other.HasMSize) {
          MSize = other.MSize;
        }
        if (other.HasPri) {
          Pri = other.Pri;
        }
        if (other.HasRr) {
          Rr = other.Rr;
        }
        if (other.HasRptA) {
          RptA = other.RptA;
        }
        if (other.HasRespSt) {
          RespSt = other.RespSt;
        }
        if (other.HasSt) {
          St = other.St;
        }
        if (other.HasTrId) {
          TrId = other.TrId;
        }
        if (other.HasRetrSt) {
          RetrSt = other.RetrSt;
        }
        if (other.HasRetrTxt) {
          RetrTxt = other.RetrTxt;
        }
        if (other.HasRetrTxtCs) {
          RetrTxtCs = other.RetrTxtCs;
        }
        if (other.HasReadStatus) {
          ReadStatus = other.ReadStatus;
        }
        if (other.HasCtCls) {
          CtCls = other.CtCls;
        }
        if (other.HasRespTxt) {
          RespTxt = other.RespTxt;
        }
        if (other.HasDTm) {
          DTm = other.DTm;
        }
        if (other.HasDRpt) {
          DRpt = other.DRpt;
        }
        if (other.HasLocked) {
          Locked = other.Locked;
        }
        if (other.HasSeen) {
          Seen = other.Seen;
        }
        if (other.HasRDate) {
          RDate = other.RDate;
        }
        if (other.HasSVis) {
          SVis = other.SVis;
        }
        if (other.HasIsRr) {
          IsRr = other.IsRr;
        }
        if (other.HasIsSrr) {
          IsSrr = other.IsSrr;
        }
        if (other.HasOtrAtt) {
          OtrAtt = other.OtrAtt;
        }
        // Returns this builder so merges and setters can be chained.
        return this;
      }
      
      /// <summary>
      /// Runs the same loop with an empty extension registry.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Repeated fields append and scalars overwrite. Parsing two encoded records one after the
      /// other into the same builder therefore gives the same result as merging the two parsed
      /// records.
      /// </summary>
      public override Builder MergeFrom(pb::CodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        // Reads tag by tag until the input ends or a group ends. Each tag is (field number << 3) |
        // wire type.
        while (true) {
          uint tag = input.ReadTag();
          switch (tag) {
            // A tag of 0 means the end of input has been reached.
            case 0: {
              return this;
            }
            default: {
              // An end-group tag ends this record when it is being read as part of an enclosing
              // group.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                return this;
              }
              // Tags for field numbers this type does not know are passed to ParseUnknownField and
              // do not stop the parse.
              ParseUnknownField(input, extensionRegistry, tag);
              break;
            }
            // 8 = field 1 << 3 | wire type 0 (varint).
            case 8: {
              // A second Id tag in the input overwrites the first value.
              Id = input.ReadInt64();
              break;
            }
            case 16: {
              // 16 = field 2 << 3 | 0.
              ThreadId = input.ReadInt64();
              break;
            }
            // 26 = field 3 << 3 | wire type 2 (length-delimited). Each occurrence adds one more
            // address.
            case 26: {
              // A fresh builder for each occurrence, so entries never share state.
              global::com.norvitec.pmp.models.MMSAddr.Builder subBuilder = global::com.norvitec.pmp.models.MMSAddr.CreateBuilder();
              // ReadMessage reads the length prefix and parses only that many bytes into
              // subBuilder.
              input.ReadMessage(subBuilder, extensionRegistry);
              // BuildPartial is used because the nested record is taken as read, without a
              // separate initialization check.
              AddAddrs(subBuilder.BuildPartial());
              break;
            }
            case 34: {
              // 34 = field 4 << 3 | 2, handled like an address entry.
              global::com.norvitec.pmp.models.MMSPart.Builder subBuilder = global::com.norvitec.pmp.models.MMSPart.CreateBuilder();
              input.ReadMessage(subBuilder, extensionRegistry);
              AddParts(subBuilder.BuildPartial());
              break;
            }
            case 40: {
              // 40 = field 5 << 3 | 0.
              Date = input.ReadInt64();
              break;
            }
            case 48: {
              // ReadInt32 reads a varint and keeps its low 32 bits. That is how a sign-extended
              // negative value comes back as the same int.
              MsgBox = input.ReadInt32();
              break;
            }
            case 56: {
              Read = input.ReadInt32();
              break;
            }
            case 64: {
              MId = input.ReadInt64();
              break;
            }
            // 74 = field 9 << 3 | 2; string fields always use wire type 2.
            case 74: {
              Sub = input.ReadString();
              break;
            }
            case 80: {
              // 80 = field 10 << 3 | 0.
              SubCs = input.ReadInt32();
              break;
            }
            case 90: {
              // A string field that arrives with the wrong wire type, such as field 11 as a varint
              // (tag 88), matches no case and goes to ParseUnknownField instead.
              CtT = input.ReadString();
              break;
            }
            case 98: {
              CtL = input.ReadString();
              break;
            }
            case 106: {
              Exp = input.ReadString();
              break;
            }
            case 114: {
              MCls = input.ReadString();
              break;
            }
            case 120: {
              // 120 = field 15 << 3 | 0, the last one-byte tag.
              MType = input.ReadInt32();
              break;
            }
            // 128 = field 16 << 3 | 0. From field 16 on, the tag no longer fits in one byte.
            case 128: {
              V = input.ReadInt32();
              break;
            }
            case 136: {
              MSize = input.ReadInt32();
              break;
            }
            case 144: {
              Pri = input.ReadInt32();
              break;
            }
            case 152: {
              Rr = input.ReadInt32();
              break;
            }
            case 162: {
              RptA = input.ReadString();
              break;
            }
            case 170: {
              RespSt = input.ReadString();
              break;
            }
            case 178: {
              St = input.ReadString();
              break;
            }
            case 184: {
              // 184 = field 23 << 3 | 0, read as int64.
              TrId = input.ReadInt64();
              break;
            }
            case 194: {
              RetrSt = input.ReadString();
              break;
            }
            case 202: {
              RetrTxt = input.ReadString();
              break;
            }
            case 210: {
              RetrTxtCs = input.ReadString();
              break;
            }
            case 218: {
              ReadStatus = input.ReadString();
              break;
            }
            case 226: {
              // 226 = field 28 << 3 | 2.
              CtCls = input.ReadString();
              break;
            }
            case 234: {
              RespTxt = input.ReadString();
              break;
            }
            case 242: {
              DTm = input.ReadString();
              break;
            }
            case 250: {
              DRpt = input.ReadString();
              break;
            }
            // 256 = field 32 << 3 | 0.
            case 256: {
              Locked = input.ReadInt32();
              break;
            }
            case 264: {
              Seen = input.ReadInt32();
              break;
            }
            case 272: {
              // 272 = field 34 << 3 | 0, read as int64.
              RDate = input.ReadInt64();
              break;
            }
            case 282: {
              // 282 = field 35 << 3 | 2.
              SVis = input.ReadString();
              break;
            }
            case 288: {
              IsRr = input.ReadInt32();
              break;
            }
            case 296: {
              // 296 = field 37 << 3 | 0.
              IsSrr = input.ReadInt32();
              break;
            }
            // 304 = field 38 << 3 | 0, the highest field number in this record.
            case 304: {
              OtrAtt = input.ReadInt32();
              break;
            }
          }
        }
      }
      
      
      /// <summary>
      /// Reports on the record under construction, so it reflects every set, clear and merge made
      /// so far.
      /// </summary>
      public bool HasId {
        get { return result.HasId; }
      }
      /// <summary>
      /// Assigning this property marks Id as set, even when the value is 0; only ClearId unsets it.
      /// </summary>
      public long Id {
        get { return result.Id; }
        set { SetId(value); }
      }
      public Builder SetId(long value) {
        // Setting the flag is what makes the value count for writing, equality and hashing, even
        // when the value is 0.
        result.hasId = true;
        result.id_ = value;
        return this;
      }
      public Builder ClearId() {
        // Resets both flag and value, so a cleared field reads back as 0 and is neither written
        // nor compared.
        result.hasId = false;
        result.id_ = 0L;
        return this;
      }
      
      public bool HasThreadId {
        get { return result.HasThreadId; }
      }
      public long ThreadId {
        get { return result.ThreadId; }
        set { SetThreadId(value); }
      }
      /// <summary>
      /// Same set-flag-and-value pattern as SetId.
      /// </summary>
      public Builder SetThreadId(long value) {
        result.hasThreadId = true;
        result.threadId_ = value;
        return this;
      }
      /// <summary>
      /// Same reset as ClearId, back to flag false and value 0.
      /// </summary>
      public Builder ClearThreadId() {
        result.hasThreadId = false;
        result.threadId_ = 0L;
        return this;
      }
      
      /// <summary>
      /// Returns the live list of the record being built. Changes made through it apply directly to
      /// the record until it is built and frozen.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.MMSAddr> AddrsList {
        get { return result.addrs_; }
      }
      /// <summary>
      /// Reads from the record under construction. Like every Builder accessor, it fails once
      /// BuildPartial has run, until Clear is called.
      /// </summary>
      public int AddrsCount {
        get { return result.AddrsCount; }
      }
      public global::com.norvitec.pmp.models.MMSAddr GetAddrs(int index) {
        return result.GetAddrs(index);
      }
      public Builder SetAddrs(int index, global::com.norvitec.pmp.models.MMSAddr value) {
        // Null entries are refused, so every list element can be written and compared without null
        // checks.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        // Replaces an existing entry only. An index outside 0..count-1 is not accepted by the
        // list.
        result.addrs_[index] = value;
        return this;
      }
      public Builder SetAddrs(int index, global::com.norvitec.pmp.models.MMSAddr.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        // The given builder is built here, so that builder cannot be built again afterwards.
        result.addrs_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends at the end; null is refused before the list is touched.
      /// </summary>
      public Builder AddAddrs(global::com.norvitec.pmp.models.MMSAddr value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.addrs_.Add(value);
        return this;
      }
      /// <summary>
      /// Same as the value overload, but builds the given builder first and appends its record.
      /// </summary>
      public Builder AddAddrs(global::com.norvitec.pmp.models.MMSAddr.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.addrs_.Add(builderForValue.Build());
        return this;
      }
      public Builder AddRangeAddrs(scg::IEnumerable<global::com.norvitec.pmp.models.MMSAddr> values) {
        // Adds the values in enumeration order, after the existing entries.
        base.AddRange(values, result.addrs_);
        return this;
      }
      public Builder ClearAddrs() {
        // Empties the list but keeps the same list object that AddrsList returned.
        result.addrs_.Clear();
        return this;
      }
      
      /// <summary>
      /// Live list of the record under construction, like AddrsList; edits through it are edits to
      /// the record.
      /// </summary>
      public pbc::IPopsicleList<global::com.norvitec.pmp.models.MMSPart> PartsList {
        get { return result.parts_; }
      }
      public int PartsCount {
        get { return result.PartsCount; }
      }
      public global::com.norvitec.pmp.models.MMSPart GetParts(int index) {
        return result.GetParts(index);
      }
      /// <summary>
      /// Replaces the entry at index. Null is refused, and the index must already exist.
      /// </summary>
      public Builder SetParts(int index, global::com.norvitec.pmp.models.MMSPart value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.parts_[index] = value;
        return this;
      }
      /// <summary>
      /// Builds the given builder and stores its record at index.
      /// </summary>
      public Builder SetParts(int index, global::com.norvitec.pmp.models.MMSPart.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.parts_[index] = builderForValue.Build();
        return this;
      }
      /// <summary>
      /// Appends one part after the existing entries.
      /// </summary>
      public Builder AddParts(global::com.norvitec.pmp.models.MMSPart value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.parts_.Add(value);
        return this;
      }
      public Builder AddParts(global::com.norvitec.pmp.models.MMSPart.Builder builderForValue) {
        pb::ThrowHelper.ThrowIfNull(builderForValue, "builderForValue");
        result.parts_.Add(builderForValue.Build());
        return this;
      }
      /// <summary>
      /// Appends each value in enumeration order, after the current parts.
      /// </summary>
      public Builder AddRangeParts(scg::IEnumerable<global::com.norvitec.pmp.models.MMSPart> values) {
        base.AddRange(values, result.parts_);
        return this;
      }
      /// <summary>
      /// Empties the list in place, so a reference taken earlier from PartsList sees the change.
      /// </summary>
      public Builder ClearParts() {
        result.parts_.Clear();
        return this;
      }
      
      public bool HasDate {
        get { return result.HasDate; }
      }
      public long Date {
        get { return result.Date; }
        set { SetDate(value); }
      }
      /// <summary>
      /// Marks Date as set, even for 0.
      /// </summary>
      public Builder SetDate(long value) {
        result.hasDate = true;
        result.date_ = value;
        return this;
      }
      /// <summary>
      /// Unsets Date and restores 0.
      /// </summary>
      public Builder ClearDate() {
        result.hasDate = false;
        result.date_ = 0L;
        return this;
      }
      
      public bool HasMsgBox {
        get { return result.HasMsgBox; }
      }
      public int MsgBox {
        get { return result.MsgBox; }
        set { SetMsgBox(value); }
      }
      /// <summary>
      /// Any int is accepted, negatives included, and stored exactly as given.
      /// </summary>
      public Builder SetMsgBox(int value) {
        result.hasMsgBox = true;
        result.msgBox_ = value;
        return this;
      }
      public Builder ClearMsgBox() {
        result.hasMsgBox = false;
        result.msgBox_ = 0;
        return this;
      }
      
      public bool HasRead {
        get { return result.HasRead; }
      }
      public int Read {
        get { return result.Read; }
        set { SetRead(value); }
      }
      /// <summary>
      /// Marks Read as set and stores the value, with no range check.
      /// </summary>
      public Builder SetRead(int value) {
        result.hasRead = true;
        result.read_ = value;
        return this;
      }
      public Builder ClearRead() {
        result.hasRead = false;
        result.read_ = 0;
        return this;
      }
      
      public bool HasMId {
        get { return result.HasMId; }
      }
      public long MId {
        get { return result.MId; }
        set { SetMId(value); }
      }
      /// <summary>
      /// Marks MId as set; the full long range is accepted.
      /// </summary>
      public Builder SetMId(long value) {
        result.hasMId = true;
        result.mId_ = value;
        return this;
      }
      public Builder ClearMId() {
        result.hasMId = false;
        result.mId_ = 0L;
        return this;
      }
      
      public bool HasSub {
        get { return result.HasSub; }
      }
      public string Sub {
        get { return result.Sub; }
        set { SetSub(value); }
      }
      public Builder SetSub(string value) {
        // Null is refused. Use ClearSub to unset the field; an empty string is a set value and is
        // written.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSub = true;
        result.sub_ = value;
        return this;
      }
      public Builder ClearSub() {
        result.hasSub = false;
        // Resets the value to the empty string and clears the flag, so the field is neither
        // written nor compared.
        result.sub_ = "";
        return this;
      }
      
      public bool HasSubCs {
        get { return result.HasSubCs; }
      }
      public int SubCs {
        get { return result.SubCs; }
        set { SetSubCs(value); }
      }
      /// <summary>
      /// SubCs is an int, unlike the string fields around it, so no null check is needed.
      /// </summary>
      public Builder SetSubCs(int value) {
        result.hasSubCs = true;
        result.subCs_ = value;
        return this;
      }
      public Builder ClearSubCs() {
        result.hasSubCs = false;
        result.subCs_ = 0;
        return this;
      }
      
      public bool HasCtT {
        get { return result.HasCtT; }
      }
      public string CtT {
        get { return result.CtT; }
        set { SetCtT(value); }
      }
      public Builder SetCtT(string value) {
        // Like the other string setters, this throws on null and marks the field set even for an
        // empty string.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasCtT = true;
        result.ctT_ = value;
        return this;
      }
      public Builder ClearCtT() {
        result.hasCtT = false;
        result.ctT_ = "";
        return this;
      }
      
      public bool HasCtL {
        get { return result.HasCtL; }
      }
      public string CtL {
        get { return result.CtL; }
        set { SetCtL(value); }
      }
      /// <summary>
      /// Refuses null; an empty string still counts as set.
      /// </summary>
      public Builder SetCtL(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasCtL = true;
        result.ctL_ = value;
        return this;
      }
      public Builder ClearCtL() {
        result.hasCtL = false;
        result.ctL_ = "";
        return this;
      }
      
      public bool HasExp {
        get { return result.HasExp; }
      }
      public string Exp {
        get { return result.Exp; }
        set { SetExp(value); }
      }
      public Builder SetExp(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasExp = true;
        result.exp_ = value;
        return this;
      }
      public Builder ClearExp() {
        result.hasExp = false;
        result.exp_ = "";
        return this;
      }
      
      public bool HasMCls {
        get { return result.HasMCls; }
      }
      public string MCls {
        get { return result.MCls; }
        set { SetMCls(value); }
      }
      /// <summary>
      /// Same null rule as SetSub: null throws, and "" is a set value.
      /// </summary>
      public Builder SetMCls(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasMCls = true;
        result.mCls_ = value;
        return this;
      }
      public Builder ClearMCls() {
        result.hasMCls = false;
        result.mCls_ = "";
        return this;
      }
      
      public bool HasMType {
        get { return result.HasMType; }
      }
      public int MType {
        get { return result.MType; }
        set { SetMType(value); }
      }
      /// <summary>
      /// Stores the int and sets the flag; the value is not checked against any range.
      /// </summary>
      public Builder SetMType(int value) {
        result.hasMType = true;
        result.mType_ = value;
        return this;
      }
      public Builder ClearMType() {
        result.hasMType = false;
        result.mType_ = 0;
        return this;
      }
      
      public bool HasV {
        get { return result.HasV; }
      }
      public int V {
        get { return result.V; }
        set { SetV(value); }
      }
      /// <summary>
      /// Same int pattern: the flag is set and the value is stored as given.
      /// </summary>
      public Builder SetV(int value) {
        result.hasV = true;
        result.v_ = value;
        return this;
      }
      public Builder ClearV() {
        result.hasV = false;
        result.v_ = 0;
        return this;
      }
      
      public bool HasMSize {
        get { return result.HasMSize; }
      }
      public int MSize {
        get { return result.MSize; }
        set { SetMSize(value); }
      }
      /// <summary>
      /// Stores MSize as given, with no check against the record's real size.
      /// </summary>
      public Builder SetMSize(int value) {
        result.hasMSize = true;
        result.mSize_ = value;
        return this;
      }
      public Builder ClearMSize() {
        result.hasMSize = false;
        result.mSize_ = 0;
        return this;
      }
      
      public bool HasPri {
        get { return result.HasPri; }
      }
      public int Pri {
        get { return result.Pri; }
        set { SetPri(value); }
      }
      /// <summary>
      /// Marks Pri as set, even when the value is 0.
      /// </summary>
      public Builder SetPri(int value) {
        result.hasPri = true;
        result.pri_ = value;
        return this;
      }
      public Builder ClearPri() {
        result.hasPri = false;
        result.pri_ = 0;
        return this;
      }
      
      public bool HasRr {
        get { return result.HasRr; }
      }
      public int Rr {
        get { return result.Rr; }
        set { SetRr(value); }
      }
      /// <summary>
      /// Marks Rr as set with the given int.
      /// </summary>
      public Builder SetRr(int value) {
        result.hasRr = true;
        result.rr_ = value;
        return this;
      }
      public Builder ClearRr() {
        result.hasRr = false;
        result.rr_ = 0;
        return this;
      }
      
      public bool HasRptA {
        get { return result.HasRptA; }
      }
      public string RptA {
        get { return result.RptA; }
        set { SetRptA(value); }
      }
      /// <summary>
      /// Refuses null; "" marks RptA as set.
      /// </summary>
      public Builder SetRptA(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasRptA = true;
        result.rptA_ = value;
        return this;
      }
      public Builder ClearRptA() {
        result.hasRptA = false;
        result.rptA_ = "";
        return this;
      }
      
      public bool HasRespSt {
        get { return result.HasRespSt; }
      }
      public string RespSt {
        get { return result.RespSt; }
        set { SetRespSt(value); }
      }
      public Builder SetRespSt(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasRespSt = true;
        result.respSt_ = value;
        return this;
      }
      public Builder ClearRespSt() {
        result.hasRespSt = false;
        result.respSt_ = "";
        return this;
      }
      
      public bool HasSt {
        get { return result.HasSt; }
      }
      public string St {
        get { return result.St; }
        set { SetSt(value); }
      }
      /// <summary>
      /// Refuses null; "" marks St as set.
      /// </summary>
      public Builder SetSt(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSt = true;
        result.st_ = value;
        return this;
      }
      public Builder ClearSt() {
        result.hasSt = false;
        result.st_ = "";
        return this;
      }
      
      public bool HasTrId {
        get { return result.HasTrId; }
      }
      public long TrId {
        get { return result.TrId; }
        set { SetTrId(value); }
      }
      /// <summary>
      /// TrId is a long, stored as given with its flag set.
      /// </summary>
      public Builder SetTrId(long value) {
        result.hasTrId = true;
        result.trId_ = value;
        return this;
      }
      public Builder ClearTrId() {
        result.hasTrId = false;
        result.trId_ = 0L;
        return this;
      }
      
      public bool HasRetrSt {
        get { return result.HasRetrSt; }
      }
      public string RetrSt {
        get { return result.RetrSt; }
        set { SetRetrSt(value); }
      }
      public Builder SetRetrSt(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasRetrSt = true;
        result.retrSt_ = value;
        return this;
      }
      public Builder ClearRetrSt() {
        result.hasRetrSt = false;
        result.retrSt_ = "";
        return this;
      }
      
      public bool HasRetrTxt {
        get { return result.HasRetrTxt; }
      }
      public string RetrTxt {
        get { return result.RetrTxt; }
        set { SetRetrTxt(value); }
      }
      /// <summary>
      /// Refuses null and marks RetrTxt as set.
      /// </summary>
      public Builder SetRetrTxt(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasRetrTxt = true;
        result.retrTxt_ = value;
        return this;
      }
      public Builder ClearRetrTxt() {
        result.hasRetrTxt = false;
        result.retrTxt_ = "";
        return this;
      }
      
      public bool HasRetrTxtCs {
        get { return result.HasRetrTxtCs; }
      }
      public string RetrTxtCs {
        get { return result.RetrTxtCs; }
        set { SetRetrTxtCs(value); }
      }
      public Builder SetRetrTxtCs(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasRetrTxtCs = true;
        result.retrTxtCs_ = value;
        return this;
      }
      public Builder ClearRetrTxtCs() {
        result.hasRetrTxtCs = false;
        result.retrTxtCs_ = "";
        return this;
      }
      
      public bool HasReadStatus {
        get { return result.HasReadStatus; }
      }
      public string ReadStatus {
        get { return result.ReadStatus; }
        set { SetReadStatus(value); }
      }
      /// <summary>
      /// Refuses null and marks ReadStatus as set, even for "".
      /// </summary>
      public Builder SetReadStatus(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasReadStatus = true;
        result.readStatus_ = value;
        return this;
      }
      public Builder ClearReadStatus() {
        result.hasReadStatus = false;
        result.readStatus_ = "";
        return this;
      }
      
      public bool HasCtCls {
        get { return result.HasCtCls; }
      }
      public string CtCls {
        get { return result.CtCls; }
        set { SetCtCls(value); }
      }
      public Builder SetCtCls(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasCtCls = true;
        result.ctCls_ = value;
        return this;
      }
      public Builder ClearCtCls() {
        result.hasCtCls = false;
        result.ctCls_ = "";
        return this;
      }
      
      public bool HasRespTxt {
        get { return result.HasRespTxt; }
      }
      public string RespTxt {
        get { return result.RespTxt; }
        set { SetRespTxt(value); }
      }
      /// <summary>
      /// Refuses null and marks RespTxt as set.
      /// </summary>
      public Builder SetRespTxt(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasRespTxt = true;
        result.respTxt_ = value;
        return this;
      }
      public Builder ClearRespTxt() {
        result.hasRespTxt = false;
        result.respTxt_ = "";
        return this;
      }
      
      public bool HasDTm {
        get { return result.HasDTm; }
      }
      public string DTm {
        get { return result.DTm; }
        set { SetDTm(value); }
      }
      public Builder SetDTm(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDTm = true;
        result.dTm_ = value;
        return this;
      }
      /// <summary>
      /// Unsets DTm and restores the empty string.
      /// </summary>
      public Builder ClearDTm() {
        result.hasDTm = false;
        result.dTm_ = "";
        return this;
      }
      
      public bool HasDRpt {
        get { return result.HasDRpt; }
      }
      public string DRpt {
        get { return result.DRpt; }
        set { SetDRpt(value); }
      }
      public Builder SetDRpt(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasDRpt = true;
        result.dRpt_ = value;
        return this;
      }
      public Builder ClearDRpt() {
        result.hasDRpt = false;
        result.dRpt_ = "";
        return this;
      }
      
      public bool HasLocked {
        get { return result.HasLocked; }
      }
      public int Locked {
        get { return result.Locked; }
        set { SetLocked(value); }
      }
      /// <summary>
      /// Marks Locked as set, even when the value is 0.
      /// </summary>
      public Builder SetLocked(int value) {
        result.hasLocked = true;
        result.locked_ = value;
        return this;
      }
      public Builder ClearLocked() {
        result.hasLocked = false;
        result.locked_ = 0;
        return this;
      }
      
      public bool HasSeen {
        get { return result.HasSeen; }
      }
      public int Seen {
        get { return result.Seen; }
        set { SetSeen(value); }
      }
      /// <summary>
      /// Marks Seen as set with the given int.
      /// </summary>
      public Builder SetSeen(int value) {
        result.hasSeen = true;
        result.seen_ = value;
        return this;
      }
      public Builder ClearSeen() {
        result.hasSeen = false;
        result.seen_ = 0;
        return this;
      }
      
      public bool HasRDate {
        get { return result.HasRDate; }
      }
      public long RDate {
        get { return result.RDate; }
        set { SetRDate(value); }
      }
      /// <summary>
      /// RDate is a long, stored as given with its flag set.
      /// </summary>
      public Builder SetRDate(long value) {
        result.hasRDate = true;
        result.rDate_ = value;
        return this;
      }
      public Builder ClearRDate() {
        result.hasRDate = false;
        result.rDate_ = 0L;
        return this;
      }
      
      public bool HasSVis {
        get { return result.HasSVis; }
      }
      public string SVis {
        get { return result.SVis; }
        set { SetSVis(value); }
      }
      /// <summary>
      /// Refuses null; "" marks SVis as set and is counted by SerializedSize.
      /// </summary>
      public Builder SetSVis(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        result.hasSVis = true;
        result.sVis_ = value;
        return this;
      }
      public Builder ClearSVis() {
        result.hasSVis = false;
        result.sVis_ = "";
        return this;
      }
      
      public bool HasIsRr {
        get { return result.HasIsRr; }
      }
      public int IsRr {
        get { return result.IsRr; }
        set { SetIsRr(value); }
      }
      /// <summary>
      /// Marks IsRr as set with the given int.
      /// </summary>
      public Builder SetIsRr(int value) {
        result.hasIsRr = true;
        result.isRr_ = value;
        return this;
      }
      public Builder ClearIsRr() {
        result.hasIsRr = false;
        result.isRr_ = 0;
        return this;
      }
      
      public bool HasIsSrr {
        get { return result.HasIsSrr; }
      }
      public int IsSrr {
        get { return result.IsSrr; }
        set { SetIsSrr(value); }
      }
      /// <summary>
      /// Marks IsSrr as set with the given int.
      /// </summary>
      public Builder SetIsSrr(int value) {
        result.hasIsSrr = true;
        result.isSrr_ = value;
        return this;
      }
      public Builder ClearIsSrr() {
        result.hasIsSrr = false;
        result.isSrr_ = 0;
        return this;
      }
      
      public bool HasOtrAtt {
        get { return result.HasOtrAtt; }
      }
      public int OtrAtt {
        get { return result.OtrAtt; }
        set { SetOtrAtt(value); }
      }
      /// <summary>
      /// Marks OtrAtt, the highest-numbered field, as set.
      /// </summary>
      public Builder SetOtrAtt(int value) {
        result.hasOtrAtt = true;
        result.otrAtt_ = value;
        return this;
      }
      /// <summary>
      /// Unsets OtrAtt and restores 0, so the field is no longer written or compared.
      /// </summary>
      public Builder ClearOtrAtt() {
        result.hasOtrAtt = false;
        result.otrAtt_ = 0;
        return this;
      }
    }
  }
  
}

#endregion


#pragma warning restore 1591, 0612
