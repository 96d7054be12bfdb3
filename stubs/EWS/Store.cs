// Stand-in for the Exchange Web Services managed API (Microsoft.Exchange.WebServices.Data),
// written from the calls of ExchangeSync (001) and its administration program (004).
// This file: the mailbox store that takes the place of the Exchange server.
//
// How data is kept: ExchangeService.Url = new Uri("file:///some/folder/") names an existing
// folder; each mailbox is the file <smtp address, lower case>.xml in it, made with its standard
// folders on first use. The file is a readable tree:
//   <Mailbox Address="max@firma.de">
//     <Folder Id="guid" WellKnown="Root" DisplayName="Root">
//       <Folder Id="guid" WellKnown="MsgFolderRoot" ... FolderClass="IPF.Note">
//         <Folder Id="guid" WellKnown="Calendar" DisplayName="Kalender" FolderClass="IPF.Appointment">
//           <Item Id="guid" Type="Appointment">
//             <Subject>..</Subject> <Start>2024-05-06T09:00:00</Start> ... one element per property
//             <Recurrence Pattern="WeeklyPattern" StartDate="2024-05-06" Interval="1" DaysOfTheWeek="Monday" NumberOfOccurrences="10" />
//             <ExtendedProperty PropertySetId="{..}" Name=".." Type="Double">4</ExtendedProperty>
//             <ModifiedOccurrence OriginalStart="..."> full copy of the changed occurrence's properties </ModifiedOccurrence>
//             <DeletedOccurrence OriginalStart="..." />
// Further folders (e.g. a second calendar) can be added by hand as <Folder DisplayName=".."
// FolderClass="IPF.Appointment"/>; missing Id attributes are filled in on the next call.
// Every call opens the file, locks it (FileStream.Lock, so the service and the administration
// program take turns), reads it, works, writes it back when something changed, and closes it.
// Dates are local times to the second. Occurrences are computed from the pattern (Recurrence.cs).
// Ids (ToString of an ItemId/FolderId) are base64 of: kind byte ('F' folder, 'I' item, 'O'
// occurrence), address length, address, zero padding to 48 bytes, the GUID, and for an occurrence
// the ticks of its original day; so the hex form the callers cut their Outlook links from is long
// enough and ends in the part that tells folders and items apart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    internal static class Store
    {
        internal const string FolderTag = "Folder", ItemTag = "Item", ExtTag = "ExtendedProperty", ModifiedTag = "ModifiedOccurrence", DeletedTag = "DeletedOccurrence";
        private const int HeaderSize = 48;
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        private static readonly object gate = new object();
        private static readonly Guid TaskPropertySet = new Guid("00062003-0000-0000-C000-000000000046");

        #region mailbox file

        internal sealed class MailboxFile : IDisposable
        {
            private readonly FileStream fs;
            private bool dirty;
            internal readonly XElement Root;
            internal string Address { get { return ((string)Root.Attribute("Address")).ToLowerInvariant(); } }

            internal MailboxFile(FileStream fs, string address)
            {
                this.fs = fs;
                if (fs.Length == 0) { Root = new XElement("Mailbox", new XAttribute("Address", address)); dirty = true; }
                else Root = XDocument.Load(fs).Root;
                if (Root.Attribute("Address") == null) { Root.SetAttributeValue("Address", address); dirty = true; }
                foreach (var e in Root.Descendants().Where(e => (e.Name == FolderTag || e.Name == ItemTag) && GuidOf(e) == Guid.Empty).ToList())
                {
                    e.SetAttributeValue("Id", Guid.NewGuid());
                    dirty = true;
                }
                var root = Standard(Root, WellKnownFolderName.Root, "Root", null);
                var top = Standard(root, WellKnownFolderName.MsgFolderRoot, "Oberste Ebene des Informationsspeichers", "IPF.Note");
                Standard(top, WellKnownFolderName.Calendar, "Kalender", "IPF.Appointment");
                Standard(top, WellKnownFolderName.Tasks, "Aufgaben", "IPF.Task");
                Standard(top, WellKnownFolderName.Contacts, "Kontakte", "IPF.Contact");
                Standard(top, WellKnownFolderName.DeletedItems, "Gelöschte Elemente", "IPF.Note");
            }

            private XElement Standard(XElement parent, WellKnownFolderName name, string displayName, string folderClass)
            {
                var f = WellKnownOrNull(name);
                if (f != null) return f;
                f = new XElement(FolderTag, new XAttribute("Id", Guid.NewGuid()), new XAttribute("WellKnown", name), new XAttribute("DisplayName", displayName));
                if (folderClass != null) f.Add(new XAttribute("FolderClass", folderClass));
                parent.Add(f);
                dirty = true;
                return f;
            }

            private XElement WellKnownOrNull(WellKnownFolderName name)
            {
                return Root.Descendants(FolderTag).FirstOrDefault(e => (string)e.Attribute("WellKnown") == name.ToString());
            }

            internal XElement WellKnown(WellKnownFolderName name) { return WellKnownOrNull(name); }

            internal XElement Folder(FolderId id)
            {
                if (id.FolderName.HasValue) return WellKnown(id.FolderName.Value);
                if (!TryDecode(id.UniqueId, out char kind, out _, out Guid g, out _) || kind != 'F') throw Malformed(id);
                return Root.Descendants(FolderTag).FirstOrDefault(e => GuidOf(e) == g)
                    ?? throw new ServiceResponseException(ServiceError.ErrorFolderNotFound, "Der Ordner " + id + " wurde nicht gefunden.");
            }

            internal XElement Item(Guid g)
            {
                return Root.Descendants(ItemTag).FirstOrDefault(e => GuidOf(e) == g)
                    ?? throw new ServiceResponseException(ServiceError.ErrorItemNotFound, "Das Element wurde im Postfach nicht gefunden.");
            }

            internal void Changed() { dirty = true; }

            internal void Commit()
            {
                if (!dirty) return;
                fs.Position = 0;
                fs.SetLength(0);
                var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false), CloseOutput = false, NewLineHandling = NewLineHandling.Entitize };
                using (var w = XmlWriter.Create(fs, settings)) (Root.Document ?? new XDocument(Root)).Save(w);
                fs.Flush(true);
                dirty = false;
            }

            public void Dispose()
            {
                try { fs.Unlock(0, 1); } catch (IOException) { }
                fs.Dispose();
                Monitor.Exit(gate);
            }
        }

        internal static MailboxFile Open(ExchangeService service, ServiceId id)
        {
            string folder = service.StoreFolder();
            string address;
            if (id == null) throw new ArgumentNullException("id");
            if (id is FolderId f && f.FolderName.HasValue) address = f.Mailbox != null && f.Mailbox.IsValid ? f.Mailbox.Address : service.DefaultMailbox();
            else if (!TryDecode(id.UniqueId, out _, out address, out _, out _)) throw Malformed(id);

            string name = new string(address.ToLowerInvariant().Select(c => Path.GetInvalidFileNameChars().Contains(c) || c == '\\' ? '_' : c).ToArray());
            Monitor.Enter(gate);
            FileStream fs = null;
            try
            {
                // Any address gets its file opened or created, so in this stub no request fails
                // with ErrorNonExistentMailbox. Exchange reports that error for an address that
                // has no mailbox.
                fs = new FileStream(Path.Combine(folder, name + ".xml"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                for (var until = DateTime.Now.AddSeconds(30); ; Thread.Sleep(20))
                {
                    try { fs.Lock(0, 1); break; }
                    catch (IOException) when (DateTime.Now < until) { }
                }
                return new MailboxFile(fs, address);
            }
            catch
            {
                fs?.Dispose();
                Monitor.Exit(gate);
                throw;
            }
        }

        #endregion

        #region ids

        private static ServiceResponseException Malformed(ServiceId id)
        {
            return new ServiceResponseException(ServiceError.ErrorInvalidIdMalformed, "Die Id \"" + id + "\" ist keine gültige Id.");
        }

        internal static Guid GuidOf(XElement e)
        {
            return Guid.TryParse((string)e.Attribute("Id"), out Guid g) ? g : Guid.Empty;
        }

        private static string Encode(char kind, string address, Guid g, DateTime? day)
        {
            var mail = Encoding.UTF8.GetBytes(address.ToLowerInvariant());
            if (mail.Length > 255) Array.Resize(ref mail, 255);
            int head = Math.Max(HeaderSize, 2 + mail.Length);
            var bytes = new byte[head + 16 + (day.HasValue ? 8 : 0)];
            bytes[0] = (byte)kind;
            bytes[1] = (byte)mail.Length;
            Buffer.BlockCopy(mail, 0, bytes, 2, mail.Length);
            Buffer.BlockCopy(g.ToByteArray(), 0, bytes, head, 16);
            if (day.HasValue) Buffer.BlockCopy(BitConverter.GetBytes(day.Value.Date.Ticks), 0, bytes, head + 16, 8);
            return Convert.ToBase64String(bytes);
        }

        private static bool TryDecode(string uniqueId, out char kind, out string address, out Guid g, out DateTime? day)
        {
            kind = '\0'; address = null; g = Guid.Empty; day = null;
            byte[] b;
            try { b = Convert.FromBase64String(uniqueId ?? string.Empty); }
            catch (FormatException) { return false; }
            if (b.Length < 2) return false;
            kind = (char)b[0];
            int head = Math.Max(HeaderSize, 2 + b[1]);
            if ("FIO".IndexOf(kind) < 0 || b.Length != head + 16 + (kind == 'O' ? 8 : 0)) return false;
            address = Encoding.UTF8.GetString(b, 2, b[1]);
            var gb = new byte[16];
            Buffer.BlockCopy(b, head, gb, 0, 16);
            g = new Guid(gb);
            if (kind == 'O') day = new DateTime(BitConverter.ToInt64(b, head + 16));
            return true;
        }

        internal static ItemId ItemIdOf(MailboxFile mbx, XElement el) { return new ItemId(Encode('I', mbx.Address, GuidOf(el), null)); }

        internal static FolderId FolderIdOf(MailboxFile mbx, XElement el) { return FolderIdOf(mbx.Address, el); }

        private static FolderId FolderIdOf(string address, XElement el)
        {
            return new FolderId(Encode('F', address, GuidOf(el), null)) { Mailbox = new Mailbox(address) };
        }

        private static string AddressOf(XElement el) { return ((string)el.AncestorsAndSelf().Last().Attribute("Address")).ToLowerInvariant(); }

        #endregion

        #region reading

        /// <summary>The element of an item, folder or occurrence (an occurrence is put together from its master).</summary>
        internal static XElement Read(ExchangeService service, ServiceId id, out ServiceId current)
        {
            using (var mbx = Open(service, id))
            {
                XElement el;
                if (id is FolderId f)
                {
                    el = mbx.Folder(f);
                    current = FolderIdOf(mbx, el);
                }
                else
                {
                    TryDecode(id.UniqueId, out char kind, out _, out Guid g, out DateTime? day);
                    el = mbx.Item(g);
                    current = ItemIdOf(mbx, el);
                    if (kind == 'O')
                    {
                        if (!IsLiveOccurrence(el, day.Value)) throw new ServiceResponseException(ServiceError.ErrorItemNotFound, "Das Serienelement wurde nicht gefunden.");
                        el = Occurrence(mbx, el, day.Value);
                        current = new ItemId(id.UniqueId);
                    }
                }
                mbx.Commit();
                return el;
            }
        }

        internal static XElement ReadOccurrence(ExchangeService service, ItemId masterId, int index, out ItemId occurrenceId)
        {
            using (var mbx = Open(service, masterId))
            {
                TryDecode(masterId.UniqueId, out char kind, out _, out Guid g, out _);
                var master = mbx.Item(g);
                var pattern = Recurrence.FromXml(master.Element("Recurrence"));
                if (kind != 'I' || pattern == null)
                    throw new ServiceResponseException(ServiceError.ErrorCalendarCannotUseIdForRecurringMasterId, "Die Id gehört zu keinem Serienmaster.");
                var days = index < 1 ? new List<DateTime>() : pattern.Dates().Take(index).ToList();
                if (days.Count < index || index < 1)
                    throw new ServiceResponseException(ServiceError.ErrorCalendarOccurrenceIndexIsOutOfRecurrenceRange, "Die Serie hat kein " + index + ". Element.");
                if (IsDeleted(master, days[index - 1]))
                    throw new ServiceResponseException(ServiceError.ErrorCalendarOccurrenceIsDeletedFromRecurrence, "Das " + index + ". Serienelement wurde gelöscht.");
                var el = Occurrence(mbx, master, days[index - 1]);
                occurrenceId = new ItemId((string)el.Attribute("UniqueId"));
                mbx.Commit();
                return el;
            }
        }

        private static DateTime OriginalOf(XElement occ) { return DateTime.Parse((string)occ.Attribute("OriginalStart"), Inv, DateTimeStyles.AssumeLocal); }

        private static XElement ExceptionOf(XElement master, DateTime day) { return master.Elements(ModifiedTag).FirstOrDefault(m => OriginalOf(m).Date == day); }

        private static bool IsDeleted(XElement master, DateTime day) { return master.Elements(DeletedTag).Any(m => OriginalOf(m).Date == day); }

        private static bool IsLiveOccurrence(XElement master, DateTime day)
        {
            var pattern = Recurrence.FromXml(master.Element("Recurrence"));
            return pattern != null && pattern.Dates().TakeWhile(d => d <= day).Contains(day) && !IsDeleted(master, day);
        }

        private static bool IsSeriesPart(XElement e) { return e.Name == "Recurrence" || e.Name == ModifiedTag || e.Name == DeletedTag; }

        /// <summary>An occurrence: the exception's own copy if it was changed, else the master's values at that day.</summary>
        private static XElement Occurrence(MailboxFile mbx, XElement master, DateTime day)
        {
            var exception = ExceptionOf(master, day);
            DateTime start = Value(master, "Start", DateTime.Now), end = Value(master, "End", start);
            DateTime original = exception != null ? OriginalOf(exception) : day + start.TimeOfDay;
            var el = new XElement(ItemTag, new XAttribute("Type", "Appointment"), new XAttribute("UniqueId", Encode('O', mbx.Address, GuidOf(master), day)));
            if (exception != null) el.Add(exception.Elements());
            else el.Add(master.Elements().Where(e => !IsSeriesPart(e) && e.Name != "Start" && e.Name != "End"), Write("Start", original), Write("End", original + (end - start)));
            el.Add(Write("AppointmentType", exception != null ? AppointmentType.Exception : AppointmentType.Occurrence), Write("OriginalStart", original));
            return el;
        }

        /// <summary>What the server holds for one property of an item or folder element; null when it has none.</summary>
        internal static object ServerValue(XElement el, PropertyDefinitionBase def)
        {
            if (def is ExtendedPropertyDefinition ed)
            {
                // Outlook's task-complete flag (task property set, 0x811C) is the task's own state.
                if (ed.PropertySetId == TaskPropertySet && ed.Id == 0x811C && (string)el.Attribute("Type") == "Task")
                    return ToMapi(ServerValue(el, TaskSchema.IsComplete), ed.MapiType);
                var x = el.Elements(ExtTag).FirstOrDefault(e => ed.SameProperty(ExtDefinition(e)));
                return x == null ? null : ToMapi(MapiParse(x.Value, ExtDefinition(x).MapiType), ed.MapiType);
            }
            var pd = (PropertyDefinition)def;
            if (el.Name == FolderTag)
            {
                switch (pd.Name)
                {
                    case "Id": return FolderIdOf(AddressOf(el), el);
                    // This is a fixed value for every folder and every caller. Exchange reports
                    // the rights that the calling account actually holds on that folder.
                    case "EffectiveRights": return (EffectiveRights)127;
                    // Any other folder property is only the text of the attribute with the same
                    // name, or null when that attribute is absent. Nothing is counted or converted
                    // to its property type, while Exchange computes values such as a folder's item
                    // and child folder counts.
                    default: return (string)el.Attribute(pd.Name);
                }
            }
            if (pd is IndexedPropertyDefinition ip)
            {
                object entry = null;
                switch (ServerValue(el, ip.Parent))
                {
                    case PhoneNumberDictionary p: entry = p[(PhoneNumberKey)Enum.Parse(typeof(PhoneNumberKey), ip.Key)]; break;
                    case EmailAddressDictionary m: entry = m[(EmailAddressKey)Enum.Parse(typeof(EmailAddressKey), ip.Key)]?.Address; break;
                    case PhysicalAddressDictionary a: entry = a[(PhysicalAddressKey)Enum.Parse(typeof(PhysicalAddressKey), ip.Key)]; break;
                }
                return entry != null && ip.Field != null ? typeof(PhysicalAddressEntry).GetProperty(ip.Field).GetValue(entry) : entry;
            }
            switch (pd.Name)
            {
                case "Id": return new ItemId((string)el.Attribute("UniqueId") ?? Encode('I', AddressOf(el), GuidOf(el), null));
                case "AppointmentType":
                    return el.Element("AppointmentType") != null ? Value(el, "AppointmentType", AppointmentType.Single)
                        : el.Element("Recurrence") != null ? AppointmentType.RecurringMaster : AppointmentType.Single;
                case "IsComplete": return Value(el, "Status", TaskStatus.NotStarted) == TaskStatus.Completed;
                case "ModifiedOccurrences":
                case "DeletedOccurrences":
                case "FirstOccurrence":
                case "LastOccurrence":
                    return el.Element("Recurrence") == null || el.Attribute("UniqueId") != null ? null : SeriesInfo(el, pd.Name);
            }
            var child = el.Element(pd.Name);
            return child == null ? null : Read(child, pd.Type);
        }

        private static object SeriesInfo(XElement master, string what)
        {
            string address = AddressOf(master);
            DateTime start = Value(master, "Start", DateTime.Now), end = Value(master, "End", start);
            Func<DateTime, OccurrenceInfo> info = day =>
            {
                var exception = ExceptionOf(master, day);
                var s = exception != null ? Value(exception, "Start", start) : day + start.TimeOfDay;
                var e = exception != null ? Value(exception, "End", s) : s + (end - start);
                return new OccurrenceInfo(new ItemId(Encode('O', address, GuidOf(master), day)), s, e, exception != null ? OriginalOf(exception) : day + start.TimeOfDay);
            };
            switch (what)
            {
                case "ModifiedOccurrences":
                    var modified = master.Elements(ModifiedTag).Select(m => OriginalOf(m).Date).OrderBy(d => d).Select(info).ToList();
                    return modified.Count == 0 ? null : new OccurrenceInfoCollection(modified);
                case "DeletedOccurrences":
                    var deleted = master.Elements(DeletedTag).Select(m => new DeletedOccurrenceInfo(OriginalOf(m))).OrderBy(d => d.OriginalStart).ToList();
                    return deleted.Count == 0 ? null : new DeletedOccurrenceInfoCollection(deleted);
            }
            var pattern = Recurrence.FromXml(master.Element("Recurrence"));
            if (what == "LastOccurrence" && !pattern.HasEnd) return null;
            var live = pattern.Dates().Where(d => !IsDeleted(master, d));
            var days = (what == "FirstOccurrence" ? live.Take(1) : live).ToList();
            return days.Count == 0 ? null : info(what == "FirstOccurrence" ? days[0] : days[days.Count - 1]);
        }

        #endregion

        #region writing

        internal static ItemId SaveNew(ExchangeService service, Item item, FolderId parentFolderId)
        {
            using (var mbx = Open(service, parentFolderId))
            {
                var folder = mbx.Folder(parentFolderId);
                string type = item.GetType().Name;
                var el = new XElement(ItemTag, new XAttribute("Id", Guid.NewGuid()), new XAttribute("Type", type));
                Apply(el, item.values.Where(kv => !(kv.Key is PropertyDefinition pd && pd.ReadOnly)));
                Normalize(el, type, true, true);
                folder.Add(el);
                mbx.Changed();
                mbx.Commit();
                return ItemIdOf(mbx, el);
            }
        }

        internal static void Update(ExchangeService service, ItemId id, List<KeyValuePair<PropertyDefinitionBase, object>> changes)
        {
            using (var mbx = Open(service, id))
            {
                TryDecode(id.UniqueId, out char kind, out _, out Guid g, out DateTime? day);
                var el = mbx.Item(g);
                if (kind == 'O')
                {
                    if (!IsLiveOccurrence(el, day.Value)) throw new ServiceResponseException(ServiceError.ErrorItemNotFound, "Das Serienelement wurde nicht gefunden.");
                    var exception = ExceptionOf(el, day.Value);
                    if (exception == null)
                    {
                        var occurrence = Occurrence(mbx, el, day.Value);
                        exception = new XElement(ModifiedTag, new XAttribute("OriginalStart", Format(Value(occurrence, "OriginalStart", day.Value))),
                            occurrence.Elements().Where(e => e.Name != "AppointmentType" && e.Name != "OriginalStart"));
                        el.Add(exception);
                    }
                    Apply(exception, changes.Where(kv => kv.Key != AppointmentSchema.Recurrence));
                    Normalize(exception, "Appointment", false, false);
                    Put(el, "LastModifiedTime", Now());
                }
                else
                {
                    if (Apply(el, changes)) el.Elements().Where(e => e.Name == ModifiedTag || e.Name == DeletedTag).Remove();
                    Normalize(el, (string)el.Attribute("Type"), false, true);
                }
                mbx.Changed();
                mbx.Commit();
            }
        }

        /// <summary>Deleting an occurrence records it at its master; MoveToDeletedItems moves an item to Deleted Items.</summary>
        internal static void DeleteItem(ExchangeService service, ItemId id, DeleteMode deleteMode)
        {
            using (var mbx = Open(service, id))
            {
                TryDecode(id.UniqueId, out char kind, out _, out Guid g, out DateTime? day);
                var el = mbx.Item(g);
                if (kind == 'O')
                {
                    if (!IsLiveOccurrence(el, day.Value)) throw new ServiceResponseException(ServiceError.ErrorItemNotFound, "Das Serienelement wurde nicht gefunden.");
                    var exception = ExceptionOf(el, day.Value);
                    var original = exception != null ? OriginalOf(exception) : day.Value + Value(el, "Start", DateTime.Now).TimeOfDay;
                    exception?.Remove();
                    el.Add(new XElement(DeletedTag, new XAttribute("OriginalStart", Format(original))));
                    Put(el, "LastModifiedTime", Now());
                }
                else
                {
                    var bin = mbx.WellKnown(WellKnownFolderName.DeletedItems);
                    bool inBin = el.Ancestors().Contains(bin);
                    el.Remove();
                    // HardDelete and SoftDelete both drop the element for good in this stub, as
                    // does MoveToDeletedItems on an item already in Deleted Items. Exchange keeps
                    // a soft-deleted item recoverable.
                    if (deleteMode == DeleteMode.MoveToDeletedItems && !inBin) bin.Add(el);
                }
                mbx.Changed();
                mbx.Commit();
            }
        }

        /// <summary>Writes the given values into an item element; returns whether the recurrence changed.</summary>
        private static bool Apply(XElement el, IEnumerable<KeyValuePair<PropertyDefinitionBase, object>> changes)
        {
            bool recurrenceChanged = false;
            foreach (var kv in changes.ToList())
            {
                if (kv.Key is ExtendedPropertyDefinition ed)
                {
                    el.Elements(ExtTag).Where(e => ed.SameProperty(ExtDefinition(e))).Remove();
                    if (kv.Value != null) el.Add(ExtElement(ed, kv.Value));
                    continue;
                }
                var pd = (PropertyDefinition)kv.Key;
                if (pd.ReadOnly) continue;
                if (pd == AppointmentSchema.Recurrence) recurrenceChanged = true;
                Put(el, pd.Name, kv.Value);
            }
            return recurrenceChanged;
        }

        /// <summary>What the server fills in or keeps consistent on every save.</summary>
        private static void Normalize(XElement el, string type, bool isNew, bool isMaster)
        {
            var now = Now();
            if (isNew) Put(el, "DateTimeCreated", now);
            Put(el, "LastModifiedTime", now);
            Default(el, "ItemClass", type == "Appointment" ? "IPM.Appointment" : type == "Task" ? "IPM.Task" : type == "Contact" ? "IPM.Contact" : "IPM.Note");
            Default(el, "Importance", Importance.Normal);
            Default(el, "Sensitivity", Sensitivity.Normal);
            Default(el, "IsReminderSet", false);
            Default(el, "ReminderMinutesBeforeStart", 15);
            switch (type)
            {
                case "Appointment":
                    Default(el, "Start", now);
                    Default(el, "End", Value(el, "Start", now));
                    Default(el, "IsAllDayEvent", false);
                    Default(el, "IsCancelled", false);
                    Default(el, "IsMeeting", false);
                    Default(el, "MyResponseType", MeetingResponseType.Organizer);
                    DateTime start = Value(el, "Start", now), end = Value(el, "End", now);
                    if (end < start)
                        throw new ServiceResponseException(ServiceError.ErrorCalendarEndDateIsEarlierThanStartDate, "Das Ende des Termins liegt vor seinem Beginn.");
                    // The master of a series starts with its first occurrence.
                    var pattern = isMaster ? Recurrence.FromXml(el.Element("Recurrence")) : null;
                    var first = pattern?.Dates().Select(d => (DateTime?)d).FirstOrDefault();
                    if (first.HasValue && first.Value != start.Date)
                    {
                        Put(el, "Start", first.Value + start.TimeOfDay);
                        Put(el, "End", first.Value + start.TimeOfDay + (end - start));
                    }
                    if (Value(el, "IsReminderSet", false)) Default(el, "ReminderDueBy", Value(el, "Start", now));
                    break;
                case "Task":
                    if (Value(el, "PercentComplete", 0d) >= 100 || Value(el, "Status", TaskStatus.NotStarted) == TaskStatus.Completed)
                    {
                        Put(el, "Status", TaskStatus.Completed);
                        Put(el, "PercentComplete", 100d);
                        Default(el, "CompleteDate", now);
                    }
                    else
                        Put(el, "CompleteDate", null);
                    Default(el, "Status", TaskStatus.NotStarted);
                    Default(el, "PercentComplete", 0d);
                    break;
                case "Contact":
                    Default(el, "FileAs", Value(el, "DisplayName", string.Empty));
                    break;
            }
        }

        private static DateTime Now() { var n = DateTime.Now; return n.AddTicks(-(n.Ticks % TimeSpan.TicksPerSecond)); }

        private static void Put(XElement el, string name, object value)
        {
            el.Elements(name).Remove();
            var x = Write(name, value);
            if (x != null) el.Add(x);
        }

        private static void Default(XElement el, string name, object value) { if (el.Element(name) == null) Put(el, name, value); }

        private static T Value<T>(XElement el, string name, T fallback)
        {
            var x = el.Element(name);
            return x == null ? fallback : (T)Read(x, typeof(T));
        }

        #endregion

        #region values

        internal static DateTime Local(DateTime d) { return d.Kind == DateTimeKind.Utc ? d.ToLocalTime() : d; }

        /// <summary>
        /// The stored text carries no zone, because a UTC value is turned into local time first, so
        /// reading it back gives a local time. Exchange keeps times in UTC and converts them to the
        /// requesting service's time zone.
        /// </summary>
        private static string Format(DateTime d) { return Local(d).ToString("yyyy-MM-ddTHH:mm:ss", Inv); }

        private static string Clean(string s) { return s == null ? null : new string(s.Where(XmlConvert.IsXmlChar).ToArray()); }

        internal static bool IsComplex(Type t)
        {
            return t == typeof(MessageBody) || t == typeof(StringList) || t == typeof(PhoneNumberDictionary) || t == typeof(EmailAddressDictionary) || t == typeof(PhysicalAddressDictionary);
        }

        /// <summary>The stored form of a value, to tell changed properties; empty bodies, lists and dictionaries count as none.</summary>
        internal static string Form(PropertyDefinitionBase def, object value)
        {
            if (def is ExtendedPropertyDefinition ed) return value == null ? null : ExtElement(ed, value).ToString(SaveOptions.DisableFormatting);
            return Write(((PropertyDefinition)def).Name, value)?.ToString(SaveOptions.DisableFormatting);
        }

        private static XElement Write(string name, object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return new XElement(name, Clean(s));
                case DateTime d: return new XElement(name, Format(d));
                case bool b: return new XElement(name, b ? "true" : "false");
                case Enum e: return new XElement(name, e.ToString());
                case TimeZoneInfo tz: return new XElement(name, tz.Id);
                case Recurrence r: return r.ToXml(name);
                case MessageBody mb: return string.IsNullOrEmpty(mb.Text) ? null : new XElement(name, new XAttribute("BodyType", mb.BodyType), Clean(mb.Text));
                case StringList sl: return sl.Count == 0 ? null : new XElement(name, sl.Select(s => new XElement("String", Clean(s))));
                case PhoneNumberDictionary p: return Entries(name, p.Select(kv => new XElement("Entry", new XAttribute("Key", kv.Key), Clean(kv.Value))));
                case EmailAddressDictionary m:
                    return Entries(name, m.Select(kv => new XElement("Entry", new XAttribute("Key", kv.Key), kv.Value.Name == null ? null : new XAttribute("Name", Clean(kv.Value.Name)), Clean(kv.Value.Address))));
                case PhysicalAddressDictionary a:
                    return Entries(name, a.Select(kv => new XElement("Entry", new XAttribute("Key", kv.Key),
                        typeof(PhysicalAddressEntry).GetProperties().Where(p => p.GetValue(kv.Value) != null).Select(p => new XAttribute(p.Name, Clean((string)p.GetValue(kv.Value)))))));
                case IConvertible c: return new XElement(name, c.ToString(Inv));
                default: throw new ServiceValidationException("Der Wert für " + name + " hat einen nicht unterstützten Typ.");
            }
        }

        private static XElement Entries(string name, IEnumerable<XElement> entries)
        {
            var list = entries.ToList();
            return list.Count == 0 ? null : new XElement(name, list);
        }

        private static object Read(XElement x, Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t == typeof(string)) return x.Value;
            if (t == typeof(DateTime)) return DateTime.Parse(x.Value, Inv, DateTimeStyles.AssumeLocal);
            if (t == typeof(bool)) return XmlConvert.ToBoolean(x.Value.ToLowerInvariant());
            if (t.IsEnum) return Enum.Parse(t, x.Value, true);
            if (t == typeof(TimeZoneInfo))
            {
                try { return TimeZoneInfo.FindSystemTimeZoneById(x.Value); }
                catch (Exception) { return TimeZoneInfo.Local; }
            }
            if (t == typeof(Recurrence)) return Recurrence.FromXml(x);
            if (t == typeof(MessageBody)) return new MessageBody(x.Attribute("BodyType") == null ? BodyType.HTML : (BodyType)Enum.Parse(typeof(BodyType), (string)x.Attribute("BodyType")), x.Value);
            if (t == typeof(StringList)) return new StringList(x.Elements("String").Select(e => e.Value));
            if (t == typeof(PhoneNumberDictionary))
            {
                var p = new PhoneNumberDictionary();
                foreach (var e in x.Elements("Entry")) p[(PhoneNumberKey)Enum.Parse(typeof(PhoneNumberKey), (string)e.Attribute("Key"))] = e.Value;
                return p;
            }
            if (t == typeof(EmailAddressDictionary))
            {
                var m = new EmailAddressDictionary();
                foreach (var e in x.Elements("Entry")) m[(EmailAddressKey)Enum.Parse(typeof(EmailAddressKey), (string)e.Attribute("Key"))] = new EmailAddress((string)e.Attribute("Name"), e.Value);
                return m;
            }
            if (t == typeof(PhysicalAddressDictionary))
            {
                var a = new PhysicalAddressDictionary();
                foreach (var e in x.Elements("Entry"))
                {
                    var entry = new PhysicalAddressEntry();
                    foreach (var p in typeof(PhysicalAddressEntry).GetProperties()) p.SetValue(entry, (string)e.Attribute(p.Name));
                    a[(PhysicalAddressKey)Enum.Parse(typeof(PhysicalAddressKey), (string)e.Attribute("Key"))] = entry;
                }
                return a;
            }
            return Convert.ChangeType(x.Value, t, Inv);
        }

        private static XElement ExtElement(ExtendedPropertyDefinition d, object value)
        {
            return new XElement(ExtTag,
                d.PropertySetId.HasValue ? new XAttribute("PropertySetId", d.PropertySetId.Value.ToString("B")) : null,
                d.PropertySet.HasValue ? new XAttribute("PropertySet", d.PropertySet.Value) : null,
                d.Name != null ? new XAttribute("Name", d.Name) : null,
                d.Id.HasValue ? new XAttribute("PropertyId", d.Id.Value) : null,
                d.Tag.HasValue ? new XAttribute("Tag", d.Tag.Value) : null,
                new XAttribute("Type", d.MapiType),
                Clean(MapiText(ToMapi(value, d.MapiType), d.MapiType)));
        }

        private static ExtendedPropertyDefinition ExtDefinition(XElement x)
        {
            var type = (MapiPropertyType)Enum.Parse(typeof(MapiPropertyType), (string)x.Attribute("Type") ?? "String");
            if (x.Attribute("Tag") != null) return new ExtendedPropertyDefinition((int)x.Attribute("Tag"), type);
            bool byName = x.Attribute("Name") != null;
            if (x.Attribute("PropertySetId") != null)
            {
                var set = Guid.Parse((string)x.Attribute("PropertySetId"));
                return byName ? new ExtendedPropertyDefinition(set, (string)x.Attribute("Name"), type) : new ExtendedPropertyDefinition(set, (int)x.Attribute("PropertyId"), type);
            }
            var known = (DefaultExtendedPropertySet)Enum.Parse(typeof(DefaultExtendedPropertySet), (string)x.Attribute("PropertySet") ?? "PublicStrings");
            return byName ? new ExtendedPropertyDefinition(known, (string)x.Attribute("Name"), type) : new ExtendedPropertyDefinition(known, (int)x.Attribute("PropertyId"), type);
        }

        /// <summary>Converts a value to the .NET type of a MAPI property type, as Exchange stores it.</summary>
        internal static object ToMapi(object value, MapiPropertyType type)
        {
            if (value == null) return null;
            switch (type)
            {
                case MapiPropertyType.String: return Convert.ToString(value, Inv);
                case MapiPropertyType.Double: return Convert.ToDouble(value, Inv);
                case MapiPropertyType.Integer: return Convert.ToInt32(value, Inv);
                case MapiPropertyType.Long: return Convert.ToInt64(value, Inv);
                case MapiPropertyType.Boolean: return Convert.ToBoolean(value, Inv);
                case MapiPropertyType.SystemTime: return Local(Convert.ToDateTime(value, Inv));
                default: return value is string s ? Convert.FromBase64String(s) : value;
            }
        }

        private static string MapiText(object value, MapiPropertyType type)
        {
            switch (type)
            {
                case MapiPropertyType.Double: return ((double)value).ToString("R", Inv);
                case MapiPropertyType.Boolean: return (bool)value ? "true" : "false";
                case MapiPropertyType.SystemTime: return Format((DateTime)value);
                case MapiPropertyType.Binary: return Convert.ToBase64String((byte[])value);
                default: return Convert.ToString(value, Inv);
            }
        }

        private static object MapiParse(string text, MapiPropertyType type)
        {
            switch (type)
            {
                case MapiPropertyType.String: return text;
                case MapiPropertyType.Binary: return Convert.FromBase64String(text);
                case MapiPropertyType.SystemTime: return DateTime.Parse(text, Inv, DateTimeStyles.AssumeLocal);
                case MapiPropertyType.Boolean: return XmlConvert.ToBoolean(text.ToLowerInvariant());
                default: return double.Parse(text, Inv);
            }
        }

        #endregion
    }
}
