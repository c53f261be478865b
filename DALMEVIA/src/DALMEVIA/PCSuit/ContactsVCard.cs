/*
 * Converts contacts between vCard text and the program's Contact objects, in both directions. On
 * import, the whole file is read into one string and cut into cards. ParseLines turns each card
 * into a new Contact, using ParseHeaderValues to decode quoted-printable values and to normalise
 * type parameters; CATEGORIES lines also register groups in the caller's group list through
 * ContactImportExport. On export, ExportContactLines wraps each contact in BEGIN, VERSION and END,
 * while ExportOneContact writes one property line per entry through WriteOneLine. Both directions
 * rely on the VCardProperties constants, so the type tokens, labels and "pre:N" aux strings one
 * side writes are the ones the other side reads. Failures are caught per card and per contact, so
 * one bad entry does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Drawing;
namespace DALMEVIA.PCSuit
{
    /// <summary>
    /// Holds only static helpers and keeps no state of its own; the Random used for photo file
    /// names is created by ImportVCard and passed down, and the group list is owned by the caller
    /// and passed by reference.
    /// </summary>
    class ContactsVCard
    {
        /// <summary>
        /// Reads every card in a vCard file, appending parsed contacts to contactsList and any new
        /// CATEGORIES groups to grousList. A missing file or empty contents leaves both lists
        /// untouched.
        /// </summary>
        internal static void ImportVCard(string vcardFilePathList, ref List<Contact> contactsList, ref List<Group> grousList)
        {
            // Any failure while opening or reading the file goes to the global handler, and the
            // method returns normally; contacts already appended stay in the list.
            try
            {
                // A missing file returns silently, without calling the global handler.
                if (!System.IO.File.Exists(vcardFilePathList)) return;
                // The encoding is detected before reading; the reader may still switch to a byte
                // order mark if one is present.
                System.Text.Encoding encoding = CoreUtils.Common.FileEncoding.GetType(vcardFilePathList);
                // The using block also covers all parsing, so the file stays open until every card
                // has been processed.
                using (System.IO.StreamReader reader = new System.IO.StreamReader(vcardFilePathList, encoding, true))
                {
                    // The whole file is held in memory as one string, including base64 photo data,
                    // before any card is parsed.
                    string contents = reader.ReadToEnd();
                    if (!string.IsNullOrEmpty(contents))
                    {
                        // The file is cut on the END:VCARD line plus newline, so every piece lacks
                        // its closing marker and it is added back before parsing. A last card with
                        // no newline after END:VCARD keeps its marker in the piece and ends up
                        // carrying it twice, which still passes the EndsWith check.
                        string[] contactsSplitList = contents.Split(new string[] { "END:VCARD" + Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                        // One Random is shared across all cards so the temporary photo file names
                        // drawn from it do not repeat the same seed.
                        Random rand = new Random();
                        // Contents made only of END:VCARD markers and newlines split into zero
                        // pieces, because empty entries are removed, and so add no contacts.
                        if (contactsSplitList.Length > 0)
                        {
                            // Cards are handled in file order, so contacts are appended to
                            // contactsList in the order they appear.
                            for (int index = 0; index < contactsSplitList.Length; index++)
                            {
                                try
                                {
                                    // Each piece is one card's text from BEGIN:VCARD up to, but
                                    // not including, its END marker.
                                    string contactContents = contactsSplitList[index];
                                    // The contact starts as null for every card, so a piece that
                                    // fails the BEGIN/END test in ParseLines adds nothing to the
                                    // list.
                                    Contact contact = null;
                                    // Pieces after the first begin with the newline that followed
                                    // the previous END:VCARD; trimming it lets the BEGIN:VCARD
                                    // check in ParseLines match.
                                    if (contactContents != null && contactContents.StartsWith(Environment.NewLine))
                                    {
                                        // TrimStart removes all leading whitespace, not just one
                                        // newline, so blank lines between cards are also dropped
                                        // before the BEGIN check.
                                        contactContents = contactContents.TrimStart();
                                    }
                                    // A parse failure is only logged; if the contact was already
                                    // created before the failure it is still added with the fields
                                    // read so far.
                                    try
                                    {
                                        // The group list is passed by reference so that CATEGORIES
                                        // lines can add new groups to the caller's list while the
                                        // card is being read.
                                        ParseLines(rand, contactContents + VCardProperties.END, ref contact, ref grousList);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Only the message and stack trace are logged; the loop
                                        // then goes on with the next card.
                                        LogEx.WARN("[Import]", ex.Message + ex.StackTrace);
                                    }
                                    // A contact is added as soon as ParseLines has created it,
                                    // even when an exception stopped parsing partway through.
                                    if (contact != null)
                                    {
                                        contactsList.Add(contact);
                                    }
                                }
                                catch (Exception ex1)
                                {
                                    // Catches failures outside ParseLines for this one card, so
                                    // the remaining cards are still read.
                                    GlobalException.GetInstance().Handle(ex1);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            { 
                // Reports any failure not caught per card, such as a failure to open the file or
                // to detect its encoding.
                GlobalException.GetInstance().Handle(ex);
            }
        }
        //Export
        internal static void ExportVCard(System.IO.StreamWriter writer, string vcardFilePath, List<Contact> contactsList, List<Group> groupsList)
        {
            // Writes each contact as one card to the caller's writer, in list order; a null list
            // writes nothing, and the writer is neither created nor closed here.
            try
            {
                if (contactsList != null)
                {
                    foreach (DALMEVIA.PCSuit.Contact contact in contactsList)
                    {
                        try
                        {
                            ExportContactLines(writer, contact, groupsList);
                            // Flushing after every card pushes its text to the underlying stream,
                            // so cards already written survive a failure on a later contact.
                            writer.Flush();
                        }
                        catch (Exception ex)
                        {
                            // Catches failures from writing BEGIN, VERSION or END, or from
                            // flushing. Failures inside the card body are already logged by
                            // ExportContactLines, so the loop continues with the next contact in
                            // either case.
                            GlobalException.GetInstance().Handle(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalException.GetInstance().Handle(ex);
            }
        }
        #region Parse lines
        /// <summary>
        /// Writes the property lines of one card between BEGIN and END. Typed entries get a TYPE=
        /// parameter; custom entries put their label in TYPE= through the label slot. Other types
        /// get neither.
        /// </summary>
        private static void ExportOneContact(System.IO.StreamWriter stream, Contact contact, List<Group> groupsList)
        {
            // Both strings are reset before each entry, so a type or label from one entry never
            // carries over into the next line.
            string typeString = null;
            string lableString = null;

            // Only a starred flag of "1" is written; the importer treats the presence of X-STARRED
            // as starred whatever its value.
            if (contact.person != null && contact.person.starred == "1")
            {
                // Line checking is off because the value is always "1" at this point.
                WriteOneLine(stream, VCardProperties.X_STARRED, null, null, contact.person.starred, false);
            }
            if (contact.name != null && !string.IsNullOrEmpty(contact.name.value))
            {
                // Only FN is written, never N; the importer takes whichever of the two it meets
                // first as the name.
                WriteOneLine(stream, VCardProperties.FN, null, null, contact.name.value, true);
            }

            if (contact.note != null && !string.IsNullOrEmpty(contact.note.value))
            {
                // Newlines in the note are written as the literal \n, which the NOTE branch of
                // ParseLines turns back into real newlines.
                WriteOneLine(stream, VCardProperties.NOTE, null, null, contact.note.value, true);
            }

            if (contact.companies != null)
            {
                foreach (Contact.Company company in contact.companies)
                {
                    typeString = null;
                    lableString = null;
                    if (company != null)
                    {
                        if (company.type == (int)Contact.Company.Type.WORK)
                        {
                            // Concatenating the enum member with a string uses the member name,
                            // giving "TYPE=WORK", which ParseHeaderValues maps back to WORK.
                            typeString = VCardProperties.Type.TYPE + Contact.Company.Type.WORK;
                        }
                        else if (company.type == (int)Contact.Company.Type.CUSTOM)
                        {
                            // A custom label such as "Club" is written as "ORG;TYPE=Club:Acme"; on
                            // import the text after the last TYPE= is "Club", which is not WORK,
                            // so the entry comes back as CUSTOM with label "Club".
                            lableString = VCardProperties.Type.TYPE + company.label;
                        }
                        // Entries that are neither WORK nor CUSTOM get no parameter, for example
                        // "ORG:Acme", and are read back as OTHER.
                        WriteOneLine(stream, VCardProperties.ORG, typeString, lableString, company.name, true);
                    }
                }
            }

            if (contact.phones != null)
            {
                foreach (Contact.Phone phone in contact.phones)
                {
                    typeString = null;
                    lableString = null;
                    if (phone != null)
                    {
                        if (phone.type == (int)Contact.Phone.Type.HOME)
                        {
                            // Gives "TYPE=HOME", which the TEL branch of ParseLines maps back to
                            // HOME.
                            typeString = VCardProperties.Type.TYPE + Contact.Phone.Type.HOME;
                        }
                        else if (phone.type == (int)Contact.Phone.Type.MOBILE)
                        {
                            // Mobile numbers are written as CELL rather than by the enum name,
                            // because the importer maps only CELL to MOBILE.
                            typeString = VCardProperties.Type.TYPE + VCardProperties.Type.CELL;
                        }
                        else if (phone.type == (int)Contact.Phone.Type.WORK)
                        {
                            // Gives "TYPE=WORK", which is read back as WORK.
                            typeString = VCardProperties.Type.TYPE + Contact.Phone.Type.WORK;
                        }
                        else if (phone.type == (int)Contact.Phone.Type.CUSTOM)
                        {
                            // Custom phone labels round-trip through TYPE=. A label that equals
                            // HOME, WORK or CELL would come back as that type instead of as
                            // CUSTOM.
                            lableString = VCardProperties.Type.TYPE + phone.label;
                        }
                        // Phones of any other type are written bare, for example "TEL:555", and
                        // imported as OTHER.
                        WriteOneLine(stream, VCardProperties.TEL, typeString, lableString, phone.number, true);
                    }
                }
            }

            if (contact.addresses != null)
            {
                foreach (Contact.Address addr in contact.addresses)
                {
                    typeString = null;
                    lableString = null;
                    if (addr != null)
                    {
                        if (addr.type == (int)Contact.Address.Type.HOME)
                        {
                            // Gives "TYPE=HOME", which the ADR branch maps back to HOME.
                            typeString = VCardProperties.Type.TYPE + Contact.Address.Type.HOME;
                        }
                        else if (addr.type == (int)Contact.Address.Type.WORK)
                        {
                            // Gives "TYPE=WORK", which is read back as WORK.
                            typeString = VCardProperties.Type.TYPE + Contact.Address.Type.WORK;
                        }
                        else if (addr.type == (int)Contact.Address.Type.CUSTOM)
                        {
                            // A custom address label goes in the TYPE= slot and is read back as
                            // CUSTOM with that label.
                            lableString = VCardProperties.Type.TYPE + addr.label;
                        }
                        // Multi-line addresses are written on one line with literal \n separators,
                        // which the ADR branch restores.
                        WriteOneLine(stream, VCardProperties.ADR, typeString, lableString, addr.addr, true);
                    }
                }
            }

            if (contact.emails != null)
            {
                foreach (Contact.Email email in contact.emails)
                {
                    typeString = null;
                    lableString = null;
                    if (email != null)
                    {
                        // Home email gives "TYPE=HOME".
                        if (email.type == (int)Contact.Email.Type.HOME)
                        {
                            typeString = VCardProperties.Type.TYPE + Contact.Email.Type.HOME;
                        }
                        else if (email.type == (int)Contact.Email.Type.WORK)
                        {
                            // Work email gives "TYPE=WORK".
                            typeString = VCardProperties.Type.TYPE + Contact.Email.Type.WORK;
                        }
                        else if (email.type == (int)Contact.Email.Type.CUSTOM)
                        {
                            // Custom email labels are written as TYPE=label and read back as
                            // CUSTOM with that label.
                            lableString = VCardProperties.Type.TYPE + email.label;
                        }
                        // Emails of other types are written without parameters and come back as
                        // OTHER.
                        WriteOneLine(stream, VCardProperties.EMAIL, typeString, lableString, email.address, true);
                    }
                }
            }
        
            if (contact.ims != null)
            {
                foreach (Contact.InstanceMessage instanceMessage in contact.ims)
                {
                    typeString = null;
                    lableString = null;
                    if (instanceMessage != null)
                    {
                        // Holds the vCard property name for the protocol; if it stays null, the
                        // entry is written as an EMAIL line instead.
                        string imProperty = null;
                        // For non-custom entries aux is expected as "prefix:number", for example
                        // "pre:5" as the importer builds it; the number after the colon selects
                        // the protocol. A missing colon makes IndexOf return -1, so the whole
                        // string is parsed.
                        if (instanceMessage.type != (int)Contact.InstanceMessage.Type.CUSTOM)
                        {
                            Contact.InstanceMessage.Aux_Type auxType = (Contact.InstanceMessage.Aux_Type)Convert.ToInt32(instanceMessage.aux.Substring(instanceMessage.aux.IndexOf(":") + 1));
                            // Each protocol here matches the X- property that ParseLines uses to
                            // set the same protocol on import, so these entries round-trip.
                            switch (auxType)
                            { 
                                // NETMEETING and any unmatched protocol leave imProperty null, so
                                // the entry falls through to an EMAIL line below.
                                case Contact.InstanceMessage.Aux_Type.NETMEETING:
                                {
                                    break;
                                }
                                case Contact.InstanceMessage.Aux_Type.AIM:
                                {
                                    imProperty = VCardProperties.X_AIM;
                                    break;
                                }
                                case Contact.InstanceMessage.Aux_Type.MSN:
                                {
                                    imProperty = VCardProperties.X_MSN;
                                    break;
                                }
                                case Contact.InstanceMessage.Aux_Type.YAHOO:
                                {
                                    imProperty = VCardProperties.X_YAHOO;
                                    break;
                                }
                                case Contact.InstanceMessage.Aux_Type.SKYPE:
                                {
                                    imProperty = VCardProperties.X_SKYPE;
                                    break;
                                }
                                case Contact.InstanceMessage.Aux_Type.QQ:
                                {
                                    imProperty = VCardProperties.X_QQ;
                                    break;
                                }
                                case Contact.InstanceMessage.Aux_Type.GOOGLE_TALK:
                                {
                                    imProperty = VCardProperties.X_GTALK;
                                    break;
                                }
                                case Contact.InstanceMessage.Aux_Type.ICQ:
                                {
                                    imProperty = VCardProperties.X_ICQ;
                                    break;
                                }
                                case Contact.InstanceMessage.Aux_Type.JABBER:
                                {
                                    imProperty = VCardProperties.X_JABBER;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Custom entries never get a protocol property, so they always take
                            // the EMAIL path below; the label slot is left unset, so a custom
                            // label is not written.
                            typeString = VCardProperties.Type.TYPE + VCardProperties.Type.INTERNET;
                        }
                        if (imProperty != null)
                        {
                            // Example: a YAHOO entry with msg "joe" is written as "X-YAHOO:joe";
                            // on import it becomes an InstanceMessage with type OTHER and aux
                            // "pre:" plus the YAHOO value.
                            WriteOneLine(stream, imProperty, typeString, lableString, instanceMessage.msg, true);
                        }
                        else
                        {
                            // Sets TYPE=INTERNET on every EMAIL fallback. On import, INTERNET is
                            // neither HOME nor WORK, so such an entry comes back as a CUSTOM email
                            // labelled "INTERNET", not as an instant-message entry.
                            typeString = VCardProperties.Type.TYPE + VCardProperties.Type.INTERNET;
                            WriteOneLine(stream, VCardProperties.EMAIL, typeString, lableString, instanceMessage.msg, true);                        }
                    }
                }
            }

            if (contact.photos != null)
            {
                foreach (Contact.Photo photo in contact.photos)
                {
                    typeString = null;
                    lableString = null;
                    // Photos whose file no longer exists are skipped silently.
                    if (photo != null && System.IO.File.Exists(photo.path))
                    {
                        // The extension includes its leading dot, so "a.png" gives "TYPE=.png";
                        // the PHOTO branch of ParseLines ignores this parameter.
                        string ext = System.IO.Path.GetExtension(photo.path);
                        typeString = VCardProperties.Type.TYPE + ext;
                        // The label slot is used to carry the encoding parameter, giving a line
                        // such as "PHOTO;TYPE=.jpg;ENCODING=BASE64:...".
                        lableString = VCardProperties.ENCODING_BASE64;
                        byte[] photoBytes;
                        // Disposing the image releases the file that Image.FromFile holds open.
                        using (Image photoImg = Image.FromFile(photo.path))
                        {
                            photoBytes = TypeConvert.Image2Bytes(photoImg);
                        }
                        // Holds the index of the last byte to encode, not a count; one is added to
                        // it when the byte range is passed to the base64 conversion.
                        int bufferLength = 0;
                        if (photoBytes != null)
                        { 
                            // Walks back from the end to find the last non-zero byte so trailing
                            // zero padding is not encoded. Index 0 is never tested, so at least
                            // one byte is always written. Example: bytes {7, 3, 0, 0} stop at
                            // index 1 and encode 2 bytes.
                            for (int index = photoBytes.Length - 1; index > 0; index--)
                            { 
                                bufferLength = index;
                                if (photoBytes[index] != 0)
                                { 
                                    break;
                                }
                            }
                        }
                        // Base64 line breaks fall every 76 characters; each continuation line is
                        // indented with a tab, which the PHOTO branch of the importer joins back
                        // together.
                        string base64Buffer = Convert.ToBase64String(photoBytes, 0, bufferLength + 1, Base64FormattingOptions.InsertLineBreaks);
                        base64Buffer = base64Buffer.Replace(Environment.NewLine, Environment.NewLine + "\t");
                        // Line checking is off here because the newlines are deliberate folds, not
                        // text to escape.
                        WriteOneLine(stream, VCardProperties.PHOTO, typeString, lableString, base64Buffer, false);
                    }
                }
            }

            // Each membership is resolved through the caller's group list, by looking up the
            // group's system id and name from group_id.
            if (contact.groupsMember != null)
            {
                foreach (Contact.GroupMember groupMember in contact.groupsMember)
                {
                    // Membership in the system Contacts group is not exported; every other group
                    // becomes one CATEGORIES line.
                    if (groupMember != null && ContactImportExport.GetGroupSystemIDFromID(groupsList, groupMember.group_id) != Group.SystemID.Contacts.ToString())
                    {
                        // Exports the group's display name, not its id, so on import the name
                        // itself becomes both the new group and the member's group_id.
                        string groupName = ContactImportExport.GetGroupNameFromID(groupsList, groupMember.group_id);
                        // Only the text after the first colon is written, so a name such as
                        // "x:Friends" exports as "Friends".
                        if (groupName != null && groupName.Contains(":"))
                        {
                            groupName = groupName.Substring(groupName.IndexOf(":") + 1);
                        }
                        if (groupName != null)
                        {
                            // One CATEGORIES line is written per membership; a group whose name
                            // cannot be found is skipped.
                            WriteOneLine(stream, VCardProperties.CATEGORIES, null, null, groupName, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps one contact in BEGIN, VERSION and END. END is written even if the body throws, so
        /// the card stays closed and later cards stay parseable.
        /// </summary>
        private static void ExportContactLines(System.IO.StreamWriter stream, Contact contact, List<Group> groupsList)
        {
            // A null contact writes nothing at all, not even an empty BEGIN/END pair.
            if (contact != null)
            {
                stream.WriteLine(VCardProperties.BEGIN);//"BEGIN:VCARD"
                stream.WriteLine(VCardProperties.VERSION);//"VERSION:3.0"
                try
                {
                    ExportOneContact(stream, contact, groupsList);
                }
                catch (Exception ex)
                {
                    // Body errors are only logged, so a partly written card is still closed by the
                    // END line that follows.
                    LogEx.EXCEPT("[Import]", ex.Message + ex.StackTrace);
                }
                stream.WriteLine(VCardProperties.END);
            }
        }
        /// <summary>
        /// Builds "PROPERTY;type;label:value". When isCheckNewLine is set, embedded newlines become
        /// the literal \n so the value stays on one line; the importer turns \n back into newlines.
        /// </summary>
        private static void WriteOneLine(System.IO.StreamWriter stream, string properties, string typeString, string lableString, string value, bool isCheckNewLine)
        {
            // Example: properties "TEL", type "TYPE=CELL", no label and value "555" give
            // "TEL;TYPE=CELL:555".
            string phoneLine = properties;
            if (typeString != null)
            {
                phoneLine = phoneLine + ";" + typeString;
            }
            if (lableString != null)
            {
                phoneLine = phoneLine + ";" + lableString;
            }
            // Only exact Environment.NewLine sequences are escaped; any other line-break
            // characters in the value pass through unchanged.
            if (isCheckNewLine && value != null && value.Contains(Environment.NewLine))
            {
                value = value.Replace(Environment.NewLine, @"\n");
            }
            // A null value still writes the property with an empty value, such as "ORG:", which
            // ParseLines then skips because the value is empty.
            stream.WriteLine(phoneLine + ":" + value);
        }
        /// <summary>
        /// Builds the same "PROPERTY;type;label" header as WriteOneLine, then adds quoted-printable
        /// and charset parameters and encodes the value with QuotedPrintable.Encode under the name
        /// "UTF8". On import, ParseHeaderValues finds "CHARSET=UTF8", takes "UTF8" as the charset
        /// and decodes the value with it.
        /// </summary>
        private static void WriteOneLineQuotedPrintable(System.IO.StreamWriter stream, string properties, string typeString, string lableString, string value)
        {
            string phoneLine = properties;
            if (typeString != null)
            {
                phoneLine = phoneLine + ";" + typeString;
            }
            if (lableString != null)
            {
                phoneLine = phoneLine + ";" + lableString;
            }
            stream.WriteLine(phoneLine + ";ENCODING=QUOTED-PRINTABLE;CHARSET=UTF8" + ":" + QuotedPrintable.Encode(value, VCardProperties.UTF_8));
        }
        /// <summary>
        /// Reads the parameters after the property name. Quoted-printable decodes values and stops
        /// scanning; otherwise the last type parameter seen wins. Example: "TEL;TYPE=CELL;X-FOO"
        /// yields typeString "X-FOO".
        /// </summary>
        private static void ParseHeaderValues(string[] headers, ref string values, ref string typeString)
        {   
            // Stays null unless a quoted-printable parameter is found.
            string charset = null;
            // Index 0 is the property name, such as "TEL", so scanning starts at the first
            // parameter.
            for (int i = 1; i < headers.Length; i++)
            { 
                string header = headers[i];
                if (header != null)
                { 
                    // The match is exact and case-sensitive; a lower-case
                    // "encoding=quoted-printable" falls to the last branch below and becomes the
                    // type instead.
                    if (header.Equals(VCardProperties.ENCODING_QUOTED))
                    { 
                        // Restarts the search from the first parameter so a CHARSET placed before
                        // the encoding parameter is still found.
                        i = 0;
                        do
                        { 
                            i++;
                        }while(i < headers.Length && !headers[i].StartsWith(VCardProperties.CHARSET));
                        if (i < headers.Length)
                        { 
                            // Skips the name and the equals sign: "CHARSET=UTF-8" gives "UTF-8".
                            // With no CHARSET, UTF-8 is assumed.
                            charset = headers[i].Substring((VCardProperties.CHARSET).Length + 1);
                        }
                        else
                        { 
                            charset = "UTF-8";
                        }
                        if (charset != null)
                        {
                            values = QuotedPrintable.Decode(values, charset);
                        }
                        // Scanning ends here, so parameters after the encoding are not read as
                        // types. In the vCard 2.1 form "TEL;CELL;ENCODING=QUOTED-PRINTABLE", CELL
                        // is read first and so is kept.
                        break;
                    }
                    else if (header.Equals(VCardProperties.Type.HOME) || header.Equals(VCardProperties.Type.HOME_FULL))
                    { 
                        // The bare vCard 2.1 token "HOME" and the 3.0 form "TYPE=HOME" both
                        // normalise to "HOME". Matching is case-sensitive, so "TYPE=home" falls to
                        // the last branch and yields "home".
                        typeString = VCardProperties.Type.HOME;
                    }
                    else if (header.Equals(VCardProperties.Type.WORK) || header.Equals(VCardProperties.Type.WORK_FULL))
                    { 
                        // "WORK" and "TYPE=WORK" both normalise to "WORK".
                        typeString = VCardProperties.Type.WORK;
                    }
                    else if (header.Equals(VCardProperties.Type.CELL) || header.Equals(VCardProperties.Type.CELL_FULL))
                    { 
                        // "CELL" and "TYPE=CELL" both normalise to "CELL", which only the TEL
                        // branch maps to a built-in type.
                        typeString = VCardProperties.Type.CELL;
                    }
                    else if (header.Equals(VCardProperties.Type.INTERNET) || header.Equals(VCardProperties.Type.INTERNET_FULL))
                    { 
                        // "INTERNET" normalises to "INTERNET"; the callers' type mappings treat it
                        // as a custom label.
                        typeString = VCardProperties.Type.INTERNET;
                    }
                    else
                    {
                        // A parameter like "X-TYPE=Mobile" keeps the text after the last TYPE=,
                        // giving "Mobile"; parameters without TYPE= are taken whole as the type.
                        int hpos = header.LastIndexOf(VCardProperties.Type.TYPE);
                        if (hpos != -1)
                        {
                            // Values with several types, such as "TYPE=HOME,WORK", are not split,
                            // so the result is "HOME,WORK", which callers treat as a custom label.
                            typeString = header.Substring(hpos + VCardProperties.Type.TYPE.Length);
                        }
                        else
                        { 
                            // Any other parameter becomes the type as it stands, so
                            // "EMAIL;CHARSET=UTF-8:x" yields typeString "CHARSET=UTF-8" and, in
                            // ParseLines, a CUSTOM email with that label.
                            typeString = header;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Parses one card's text into a new Contact; contact stays null unless the text starts
        /// with BEGIN:VCARD and ends with END:VCARD. Lines are split on the first colon only, so a
        /// value may itself contain colons.
        /// </summary>
        private static void ParseLines(System.Random rand, string contents, ref Contact contact, ref List<Group> groupsList)
        {
            // ImportVCard always appends END to each piece, so in practice only the BEGIN test
            // decides whether a contact is created.
            if (contents.StartsWith(VCardProperties.BEGIN) && contents.EndsWith(VCardProperties.END))//"BEGIN:VCARD", "END:VCARD"
            {
                //type, value pair
                contact = new Contact();
                // Defaults are set before any line is read, so a card without X-STARRED imports as
                // not starred.
                contact.person = new Contact.Person { starred = "0", times_contacted = "0"};
                // Lines are cut only on Environment.NewLine, and empty lines are dropped. The
                // BEGIN, VERSION and END lines themselves match no case below and are ignored.
                string[] lines = contents.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];
                    // Splitting at the first colon only keeps colons in values, so "NOTE:a:b"
                    // gives the name "NOTE" and the value "a:b".
                    string[] pair = line.Split(new char[] { ':' }, 2);
                    // Lines with no colon, such as stray continuation lines outside a PHOTO
                    // property, are skipped.
                    if (pair != null && pair.Length > 1)
                    {
                        string type = pair[0];
                        string values = pair[1];
                        int typeInt = 0; string labelString = null;
                        // Lines with an empty value are skipped except PHOTO, whose data may begin
                        // on the next, indented line.
                        if ((!string.IsNullOrEmpty(values) && !string.IsNullOrEmpty(type)) || 
                            (!string.IsNullOrEmpty(type) && type.StartsWith(VCardProperties.PHOTO)))
                        {
                            // headers[0] is the bare property name. Grouped names such as
                            // "item1.TEL" match no case below, so those lines are ignored.
                            string[] headers = type.Split(new char[] { ';' });
                            string typeString = null;
                            // Must run before the switch, because it may replace values with their
                            // quoted-printable decoding.
                            ParseHeaderValues(headers, ref values, ref typeString);
                            // Matching is exact and case-sensitive on the property name; unknown
                            // properties are skipped without error.
                            switch (headers[0])
                            {
                                case VCardProperties.X_STARRED:
                                    {
                                        // The line's value is ignored, so "X-STARRED:0" also marks
                                        // the contact as starred.
                                        contact.person.starred = "1";
                                        break;
                                    }
                                case VCardProperties.FN:
                                    {
                                        // Only the first FN or N line sets the name. Structured N
                                        // parts are joined with spaces: "Doe;John;;;" becomes "Doe
                                        // John".
                                        if (contact.name == null)
                                        {
                                            contact.name = new Contact.Name { value = values.Replace(';', ' ').TrimEnd(new char[] { ';' }).TrimEnd(new char[] { ' ' }).Replace(@"\n", Environment.NewLine) };
                                        }
                                        break;
                                    }
                                case VCardProperties.N:
                                    {
                                        if (contact.name == null)
                                        {
                                            contact.name = new Contact.Name { value = values.Replace(';', ' ').TrimEnd(new char[] { ';' }).TrimEnd(new char[] { ' '}).Replace(@"\n", Environment.NewLine) };
                                        }
                                        break;
                                    }
                                case VCardProperties.ADR:
                                    {
                                        // typeInt starts at 0 and labelString at null for every
                                        // line, so each entry gets its own type and label.
                                        if (contact.addresses == null) contact.addresses = new List<Contact.Address>();
                                        if (typeString != null)
                                        {
                                            // Example: "ADR;TYPE=HOME:..." gives typeString
                                            // "HOME", which maps to HOME.
                                            if (typeString.Equals(VCardProperties.Type.HOME))
                                            {
                                                typeInt = (int)Contact.Address.Type.HOME;
                                            }
                                            else if (typeString.Equals(VCardProperties.Type.WORK))
                                            {
                                                typeInt = (int)Contact.Address.Type.WORK;
                                            }
                                            else
                                            {
                                                typeInt = (int)Contact.Address.Type.CUSTOM;
                                                // Any other type becomes a custom label, so
                                                // "ADR;TYPE=Cottage:..." gives CUSTOM with label
                                                // "Cottage".
                                                labelString = typeString;
                                            }
                                        }
                                        else if (labelString == null)
                                        {
                                            // An ADR line with no parameters imports as OTHER.
                                            typeInt = (int)Contact.Address.Type.OTHER;
                                        }
                                        // Literal \n separators written on export are turned back
                                        // into real newlines here.
                                        Contact.Address addr = new Contact.Address { addr = values.Replace(@"\n", Environment.NewLine), type = typeInt, label = labelString };
                                        contact.addresses.Add(addr);
                                        break;
                                    }
                                case VCardProperties.EMAIL:
                                    {
                                        if (contact.emails == null) contact.emails = new List<Contact.Email>();
                                        if (typeString != null)
                                        {
                                            if (typeString.Equals(VCardProperties.Type.HOME))
                                            {
                                                typeInt = (int)Contact.Email.Type.HOME;
                                            }
                                            else if (typeString.Equals(VCardProperties.Type.WORK))
                                            {
                                                typeInt = (int)Contact.Email.Type.WORK;
                                            }
                                            else
                                            {
                                                // Includes INTERNET, so "EMAIL;TYPE=INTERNET:a@b"
                                                // imports as a CUSTOM email labelled "INTERNET".
                                                typeInt = (int)Contact.Email.Type.CUSTOM;
                                                labelString = typeString;
                                            }
                                        }
                                        else if (labelString == null)
                                        {
                                            // A bare EMAIL line imports as OTHER.
                                            typeInt = (int)Contact.Email.Type.OTHER;
                                        }
                                        Contact.Email email = new Contact.Email { address = values.Replace(@"\n", Environment.NewLine), type = typeInt, label = labelString };
                                        contact.emails.Add(email);
                                        break;
                                    }
                                case VCardProperties.NOTE:
                                    {
                                        // Only the first NOTE is kept; any later NOTE lines are
                                        // dropped.
                                        if (contact.note == null)
                                        {
                                            contact.note = new Contact.Note { value = values.Replace(@"\n", Environment.NewLine) };
                                        }
                                        break;
                                    }
                                case VCardProperties.ORG:
                                    {
                                        if (contact.companies == null) contact.companies = new List<Contact.Company>();
                                        if (typeString != null)
                                        {
                                            // Only WORK is a built-in type for companies, so
                                            // "ORG;TYPE=HOME:x" becomes CUSTOM with label "HOME".
                                            if (typeString.Equals(VCardProperties.Type.WORK))
                                            {
                                                typeInt = (int)Contact.Company.Type.WORK;
                                            }
                                            else
                                            {
                                                typeInt = (int)Contact.Company.Type.CUSTOM;
                                                labelString = typeString;
                                            }
                                        }
                                        else if (labelString == null)
                                        {
                                            // A bare ORG line imports as OTHER.
                                            typeInt = (int)Contact.Company.Type.OTHER;
                                        }
                                        Contact.Company company = new Contact.Company { name = values.Replace(@"\n", Environment.NewLine), type = typeInt, label = labelString };
                                        contact.companies.Add(company);
                                        break;
                                    }
                                case VCardProperties.TITLE:
                                    {
                                        // TITLE is stored as another Company entry, so a card with
                                        // both ORG and TITLE yields two companies, and on export
                                        // both are written as ORG lines.
                                        if (contact.companies == null) contact.companies = new List<Contact.Company>();
                                        if (typeString != null)
                                        {
                                            if (typeString.Equals(VCardProperties.Type.WORK))
                                            {
                                                typeInt = (int)Contact.Company.Type.WORK;
                                            }
                                            else
                                            {
                                                typeInt = (int)Contact.Company.Type.CUSTOM;
                                                labelString = typeString;
                                            }
                                        }
                                        else if (labelString == null)
                                        {
                                            // A bare TITLE line also imports as OTHER.
                                            typeInt = (int)Contact.Company.Type.OTHER;
                                        }
                                        Contact.Company company = new Contact.Company { name = values.Replace(@"\n", Environment.NewLine), type = typeInt, label = labelString };
                                        contact.companies.Add(company);
                                        break;
                                    }
                                case VCardProperties.X_GTALK:
                                case VCardProperties.X_AIM:
                                case VCardProperties.X_ICQ:
                                case VCardProperties.X_JABBER:
                                case VCardProperties.X_MSN:
                                case VCardProperties.X_QQ:
                                case VCardProperties.X_SKYPE:
                                case VCardProperties.X_YAHOO:
                                case VCardProperties.X_INSTANCEMESSAGE:
                                    {
                                        // Stays 0 unless one of the known protocol prefixes below
                                        // matches.
                                        int imtype = 0;
                                        // The protocol is taken from the raw property text;
                                        // X_INSTANCEMESSAGE matches none of the prefixes and keeps
                                        // protocol 0.
                                        if (type.StartsWith(VCardProperties.X_GTALK))
                                        {
                                            imtype = (int)DALMEVIA.PCSuit.Contact.InstanceMessage.Aux_Type.GOOGLE_TALK;
                                        }
                                        else if (type.StartsWith(VCardProperties.X_AIM))
                                        {
                                            imtype = (int)DALMEVIA.PCSuit.Contact.InstanceMessage.Aux_Type.AIM;
                                        }
                                        else if (type.StartsWith(VCardProperties.X_ICQ))
                                        {
                                            imtype = (int)DALMEVIA.PCSuit.Contact.InstanceMessage.Aux_Type.ICQ;
                                        }
                                        else if (type.StartsWith(VCardProperties.X_JABBER))
                                        {
                                            imtype = (int)DALMEVIA.PCSuit.Contact.InstanceMessage.Aux_Type.JABBER;
                                        }
                                        else if (type.StartsWith(VCardProperties.X_MSN))
                                        {
                                            imtype = (int)DALMEVIA.PCSuit.Contact.InstanceMessage.Aux_Type.MSN;
                                        }
                                        else if (type.StartsWith(VCardProperties.X_YAHOO))
                                        {
                                            imtype = (int)DALMEVIA.PCSuit.Contact.InstanceMessage.Aux_Type.YAHOO;
                                        }
                                        else if (type.StartsWith(VCardProperties.X_SKYPE))
                                        {
                                            imtype = (int)DALMEVIA.PCSuit.Contact.InstanceMessage.Aux_Type.SKYPE;
                                        }
                                        else if (type.StartsWith(VCardProperties.X_QQ))
                                        {
                                            imtype = (int)DALMEVIA.PCSuit.Contact.InstanceMessage.Aux_Type.QQ;
                                        }
                                        if (contact.ims == null) contact.ims = new List<Contact.InstanceMessage>();
                                        // The aux string is "pre:" followed by the protocol
                                        // number, which the exporter reads back from after the
                                        // colon. The type is OTHER, so on export the entry goes
                                        // through the protocol switch rather than the custom
                                        // branch.
                                        DALMEVIA.PCSuit.Contact.InstanceMessage im = new Contact.InstanceMessage
                                        {
                                            msg = values.Replace(@"\n", Environment.NewLine),
                                            aux = "pre:" + imtype.ToString(),
                                            type = (int)DALMEVIA.PCSuit.Contact.InstanceMessage.Type.OTHER
                                        };
                                        // Every IM line adds a new entry; duplicates are not
                                        // merged.
                                        contact.ims.Add(im);
                                        break;
                                    }
                                case VCardProperties.TEL:
                                    {
                                        if (contact.phones == null) contact.phones = new List<Contact.Phone>();
                                        // Example: "TEL;CELL:555" and "TEL;TYPE=CELL:555" both
                                        // give typeString "CELL" and so become MOBILE.
                                        if (typeString != null)
                                        {
                                            if (typeString.Equals(VCardProperties.Type.HOME))
                                            {
                                                typeInt = (int)Contact.Phone.Type.HOME;
                                            }
                                            else if (typeString.Equals(VCardProperties.Type.WORK))
                                            {
                                                typeInt = (int)Contact.Phone.Type.WORK;
                                            }
                                            else if (typeString.Equals(VCardProperties.Type.CELL))
                                            {
                                                typeInt = (int)Contact.Phone.Type.MOBILE;
                                            }
                                            else
                                            {
                                                typeInt = (int)Contact.Phone.Type.CUSTOM;
                                                // An unmatched type such as "FAX" becomes CUSTOM
                                                // with label "FAX".
                                                labelString = typeString;
                                            }
                                        }
                                        else if (labelString == null)
                                        {
                                            // A bare TEL line imports as OTHER.
                                            typeInt = (int)Contact.Phone.Type.OTHER;
                                        }
                                        Contact.Phone phone = new Contact.Phone { number = values.Replace(@"\n", Environment.NewLine), type = typeInt, label = labelString };
                                        contact.phones.Add(phone);
                                        break;
                                    }
                                case VCardProperties.PHOTO:
                                    {
                                        // The PHOTO line is accepted even with an empty value, so
                                        // the base64 data may begin entirely on the continuation
                                        // lines.
                                        if (contact.photos == null) contact.photos = new List<Contact.Photo>();
                                        // Collects folded continuation lines, which start with a
                                        // tab or spaces, into one base64 value.
                                        while (++i < lines.Length)
                                        {
                                            // The four-space form is checked before the single
                                            // space, and it trims spaces at both ends of the line.
                                            if (lines[i].StartsWith("    "))
                                            {
                                                values = values + lines[i].Trim(new char[] { ' ' });
                                            }
                                            else if (lines[i].StartsWith("\t"))
                                            {
                                                values = values + lines[i].TrimStart(new char[] { '\t' });
                                            }
                                            else if (lines[i].StartsWith(" "))
                                            {
                                                values = values + lines[i].TrimStart(new char[] { ' ' });
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        // Steps back one line so the outer loop's increment lands
                                        // on the first line that was not a continuation.
                                        i--;
                                        // Invalid base64 throws here. The exception ends parsing
                                        // of this card, and ImportVCard still adds the contact
                                        // with the fields read so far.
                                        byte[] photoBytes = Convert.FromBase64String(values);
                                        // The image is disposed once it has been saved, so only
                                        // the file on disk remains.
                                        using (Image photoImg = TypeConvert.Bytes2Image(photoBytes))
                                        {
                                            // Each photo is re-encoded as JPEG into the temp
                                            // folder under a random number; the path is what the
                                            // contact keeps.
                                            string photoFilePath = System.IO.Path.GetTempPath() + rand.Next() + ".jpg";
                                            // Every photo is saved as JPEG whatever its source
                                            // format, and the file is left in the temp folder
                                            // because the contact refers to it by path.
                                            photoImg.Save(photoFilePath, System.Drawing.Imaging.ImageFormat.Jpeg);
                                            // The contact keeps only the temp path; on export the
                                            // photo is read back from this path.
                                            Contact.Photo photo = new Contact.Photo { path = photoFilePath };
                                            contact.photos.Add(photo);
                                        }
                                        break;
                                    }
                                case VCardProperties.CATEGORIES:
                                    {
                                        // One membership entry is created per CATEGORIES line.
                                        if (contact.groupsMember == null) contact.groupsMember = new List<Contact.GroupMember>();
                                        // Registers the category as a group, then stores the
                                        // category name itself as group_id.
                                        ContactImportExport.InitGroups(ref groupsList, values.Replace(@"\n", Environment.NewLine));
                                        // The value is not split on commas, so "CATEGORIES:A,B"
                                        // gives a single group named "A,B".
                                        Contact.GroupMember groupMem = new Contact.GroupMember { group_id = values.Replace(@"\n", Environment.NewLine) };
                                        contact.groupsMember.Add(groupMem);
                                        break;
                                    }
                            }
                        }
                    }
                }//for
            }
        }                      
                                
        /// <summary>
        /// Property names and parameters for writing vCard 3.0 and for matching the lines read back
        /// in.
        /// </summary>
        private static class VCardProperties
        {
            //vcard head
            internal const string BEGIN = "BEGIN:VCARD";
            /// <summary>
            /// The writer always declares 3.0, but ParseLines never checks the VERSION line, so 2.1
            /// cards are parsed the same way.
            /// </summary>
            internal const string VERSION = "VERSION:3.0";
            internal const string END = "END:VCARD";
            //parts
            internal const string FN = "FN";
            /// <summary>
            /// N is only read; the exporter writes the name as FN.
            /// </summary>
            internal const string N = "N";
            internal const string ORG = "ORG";
            internal const string TITLE = "TITLE";
            internal const string NOTE = "NOTE";
            internal const string EMAIL = "EMAIL";
            internal const string TEL = "TEL";
            internal const string ADR = "ADR";
            /// <summary>
            /// PHOTO is also tested with StartsWith on the raw property text, so a PHOTO line with
            /// parameters and an empty value still gets through to the parse.
            /// </summary>
            internal const string PHOTO = "PHOTO";
            internal const string CATEGORIES = "CATEGORIES";
            //headers
            internal const string ENCODING_QUOTED = "ENCODING=QUOTED-PRINTABLE";
            /// <summary>
            /// Written in the label slot of PHOTO lines; on import it is caught by the last branch
            /// of ParseHeaderValues and ignored by the PHOTO branch.
            /// </summary>
            internal const string ENCODING_BASE64 = "ENCODING=BASE64";
            /// <summary>
            /// Matched with StartsWith while decoding quoted-printable; the text after the
            /// following "=" is taken as the charset name.
            /// </summary>
            internal const string CHARSET = "CHARSET";
            internal const string CHARSET_UTF8 = "CHARSET=UTF8";
            /// <summary>
            /// The charset name passed to QuotedPrintable.Encode when writing quoted-printable
            /// lines.
            /// </summary>
            internal const string UTF_8 = "UTF8";
            /// <summary>
            /// Uses an underscore, unlike the other X- names.
            /// </summary>
            internal const string X_INSTANCEMESSAGE = "X_INSTANCEMESSAGE";
            /// <summary>
            /// Each X- name is both written by the exporter and matched as a switch case and a
            /// prefix by the importer, so changing one changes both directions.
            /// </summary>
            internal const string X_GTALK = "X-GTALK";
            internal const string X_AIM = "X-AIM";
            internal const string X_ICQ = "X-ICQ";
            internal const string X_QQ = "X-QQ";
            internal const string X_JABBER = "X-JABBER";
            internal const string X_MSN = "X-MSN";
            internal const string X_YAHOO = "X-YAHOO";
            internal const string X_SKYPE = "X-SKYPE";
            /// <summary>
            /// Written only for starred contacts, with the value "1".
            /// </summary>
            internal const string X_STARRED = "X-STARRED";
            //type
            internal static class Type
            {
                /// <summary>
                /// Serves as the prefix when writing parameters and as the marker found with
                /// LastIndexOf when reading them, so both sides must use the same spelling and
                /// case.
                /// </summary>
                internal const string TYPE = "TYPE=";
                internal const string HOME = "HOME";
                /// <summary>
                /// Each FULL form is the vCard 3.0 spelling of the bare 2.1 token above it; both
                /// spellings normalise to the bare token.
                /// </summary>
                internal const string HOME_FULL = "TYPE=HOME";
                internal const string WORK = "WORK";
                internal const string WORK_FULL = "TYPE=WORK";
                internal const string CELL = "CELL";
                internal const string CELL_FULL = "TYPE=CELL"; 
                /// <summary>
                /// Written on EMAIL fallback lines for instant-message entries; on import it turns
                /// into a custom email label.
                /// </summary>
                internal const string INTERNET = "INTERNET";
                internal const string INTERNET_FULL = "TYPE=INTERNET";
            }
        }
        #endregion
    }
}
