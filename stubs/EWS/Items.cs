// Stand-in for the Exchange Web Services managed API (Microsoft.Exchange.WebServices.Data),
// written from the calls of ExchangeSync (001) and its administration program (004).
// This file: items, folders and their property values. An object holds the properties it loaded
// or was given; reading one that was not loaded throws ServiceObjectPropertyException, as does a
// loaded date/number/flag that the item does not carry. Update sends only what changed since the
// last load or save, found by comparing each value's stored form. Reads and writes go straight to
// the mailbox file (Store.cs), so every call sees what other programs wrote.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public abstract class ServiceObject
    {
        internal readonly Dictionary<PropertyDefinitionBase, object> values = new Dictionary<PropertyDefinitionBase, object>();
        /// <summary>Properties read from the mailbox; null while the object is new and unsaved.</summary>
        internal HashSet<PropertyDefinitionBase> loaded;
        private Dictionary<PropertyDefinitionBase, string> stored = new Dictionary<PropertyDefinitionBase, string>();
        internal ServiceId id;

        protected ServiceObject(ExchangeService service) { Service = service; }

        public ExchangeService Service { get; private set; }

        internal bool IsNew { get { return loaded == null; } }

        /// <summary>Value of a schema or extended property; null when it was asked for but the object has none.</summary>
        public object this[PropertyDefinitionBase propertyDefinition]
        {
            get
            {
                if (values.TryGetValue(propertyDefinition, out object v)) return v;
                if (IsNew || loaded.Contains(propertyDefinition)) return null;
                throw NotLoaded(propertyDefinition);
            }
        }

        public void Load() { Load(new PropertySet(BasePropertySet.FirstClassProperties)); }

        public void Load(PropertySet propertySet)
        {
            if (id == null) throw new ServiceLocalException("Ein neues Objekt muss erst gespeichert werden, bevor es geladen werden kann.");
            var el = Store.Read(Service, id, out ServiceId current);
            FillFrom(el, current, propertySet, false);
        }

        /// <summary>Takes the asked-for properties from a mailbox element; FindItems never returns the body.</summary>
        internal void FillFrom(XElement el, ServiceId serviceId, PropertySet set, bool forFind)
        {
            id = serviceId;
            values.Clear();
            loaded = new HashSet<PropertyDefinitionBase>();
            IEnumerable<PropertyDefinitionBase> wanted = set.BasePropertySet == BasePropertySet.FirstClassProperties
                ? Schemas.FirstClass(this).Where(d => !(forFind && d == ItemSchema.Body)) : Enumerable.Empty<PropertyDefinitionBase>();
            wanted = wanted.Concat(set.Select(d => d is IndexedPropertyDefinition ip ? ip.Parent : d))
                .Where(d => d is ExtendedPropertyDefinition || ((PropertyDefinition)d).AppliesTo(this));
            foreach (var def in wanted)
            {
                loaded.Add(def);
                object v = Store.ServerValue(el, def);
                if (v != null) values[def] = v;
            }
            values[IdDefinition] = serviceId;
            loaded.Add(IdDefinition);
            Saved();
        }

        internal abstract PropertyDefinition IdDefinition { get; }

        /// <summary>After a load or save: what the mailbox now holds, to find later changes.</summary>
        internal void Saved()
        {
            if (loaded == null) loaded = new HashSet<PropertyDefinitionBase>(values.Keys);
            foreach (var k in values.Keys) loaded.Add(k);
            stored = values.Where(kv => !(kv.Key is PropertyDefinition pd && pd.ReadOnly)).ToDictionary(kv => kv.Key, kv => Store.Form(kv.Key, kv.Value));
        }

        /// <summary>The writable properties whose stored form differs from the last load or save (null value: remove).</summary>
        internal List<KeyValuePair<PropertyDefinitionBase, object>> Changes()
        {
            var result = new List<KeyValuePair<PropertyDefinitionBase, object>>();
            foreach (var kv in values)
            {
                if (kv.Key is PropertyDefinition pd && pd.ReadOnly) continue;
                stored.TryGetValue(kv.Key, out string before);
                if (Store.Form(kv.Key, kv.Value) != before) result.Add(kv);
            }
            return result;
        }

        protected T Get<T>(PropertyDefinition def)
        {
            if (values.TryGetValue(def, out object v) && v != null) return (T)v;
            if (!IsNew && !loaded.Contains(def)) throw NotLoaded(def);
            if (Store.IsComplex(typeof(T)))
            {
                var created = (T)Activator.CreateInstance(typeof(T), true);
                values[def] = created;
                return created;
            }
            if (IsNew || default(T) == null) return default(T);
            throw new ServiceObjectPropertyException("Die Eigenschaft " + def + " ist an diesem Element nicht vorhanden.", def);
        }

        protected void Set(PropertyDefinitionBase def, object value) { values[def] = value; }

        private static ServiceObjectPropertyException NotLoaded(PropertyDefinitionBase def)
        {
            return new ServiceObjectPropertyException("Die Eigenschaft " + def + " wurde nicht geladen.", def);
        }
    }

    public class Item : ServiceObject
    {
        public Item(ExchangeService service) : base(service) { }

        internal override PropertyDefinition IdDefinition { get { return ItemSchema.Id; } }

        internal static Item Create(ExchangeService service, string type)
        {
            switch (type)
            {
                case "Appointment": return new Appointment(service);
                case "Task": return new Task(service);
                case "Contact": return new Contact(service);
                default: return new Item(service);
            }
        }

        public ItemId Id { get { return (ItemId)id; } }
        public string ItemClass { get { return Get<string>(ItemSchema.ItemClass); } set { Set(ItemSchema.ItemClass, value); } }
        public string Subject { get { return Get<string>(ItemSchema.Subject); } set { Set(ItemSchema.Subject, value); } }
        public MessageBody Body { get { return Get<MessageBody>(ItemSchema.Body); } set { Set(ItemSchema.Body, value); } }
        public StringList Categories { get { return Get<StringList>(ItemSchema.Categories); } set { Set(ItemSchema.Categories, value); } }
        public DateTime DateTimeCreated { get { return Get<DateTime>(ItemSchema.DateTimeCreated); } }
        public DateTime LastModifiedTime { get { return Get<DateTime>(ItemSchema.LastModifiedTime); } }
        public Importance Importance { get { return Get<Importance>(ItemSchema.Importance); } set { Set(ItemSchema.Importance, value); } }
        public Sensitivity Sensitivity { get { return Get<Sensitivity>(ItemSchema.Sensitivity); } set { Set(ItemSchema.Sensitivity, value); } }
        public bool IsReminderSet { get { return Get<bool>(ItemSchema.IsReminderSet); } set { Set(ItemSchema.IsReminderSet, value); } }
        public DateTime ReminderDueBy { get { return Get<DateTime>(ItemSchema.ReminderDueBy); } set { Set(ItemSchema.ReminderDueBy, value); } }
        public int ReminderMinutesBeforeStart { get { return Get<int>(ItemSchema.ReminderMinutesBeforeStart); } set { Set(ItemSchema.ReminderMinutesBeforeStart, value); } }

        public ExtendedPropertyCollection ExtendedProperties
        {
            get { return new ExtendedPropertyCollection(values.Where(kv => kv.Key is ExtendedPropertyDefinition && kv.Value != null)); }
        }

        /// <summary>The value is kept in the property's MAPI type at once (an int for a Double property becomes a double).</summary>
        public void SetExtendedProperty(ExtendedPropertyDefinition extendedPropertyDefinition, object value)
        {
            Set(extendedPropertyDefinition, Store.ToMapi(value, extendedPropertyDefinition.MapiType));
        }

        public void Save(FolderId parentFolderId)
        {
            if (!IsNew) throw new ServiceLocalException("Das Element ist bereits gespeichert; Änderungen werden mit Update geschrieben.");
            id = Store.SaveNew(Service, this, parentFolderId);
            values[ItemSchema.Id] = id;
            Saved();
        }

        /// <summary>
        /// conflictResolutionMode is not passed on to Store.Update, so every mode behaves the same
        /// here. In EWS, NeverOverwrite makes the update fail when the item has changed on the
        /// server since it was loaded.
        /// </summary>
        public void Update(ConflictResolutionMode conflictResolutionMode)
        {
            if (IsNew) throw new ServiceLocalException("Ein neues Element wird mit Save angelegt.");
            var changes = Changes();
            if (changes.Count == 0) return;
            Store.Update(Service, (ItemId)id, changes);
            Saved();
        }

        public void Delete(DeleteMode deleteMode) { Store.DeleteItem(Service, (ItemId)id, deleteMode); }
    }

    public class Appointment : Item
    {
        public Appointment(ExchangeService service) : base(service) { }

        public static Appointment Bind(ExchangeService service, ItemId id) { return Bind(service, id, new PropertySet(BasePropertySet.FirstClassProperties)); }

        public static Appointment Bind(ExchangeService service, ItemId id, PropertySet propertySet)
        {
            var el = Store.Read(service, id, out ServiceId current);
            var appointment = Create(service, (string)el.Attribute("Type")) as Appointment;
            if (appointment == null) throw new ServiceLocalException("Das Element " + id + " ist kein Termin.");
            appointment.FillFrom(el, current, propertySet, false);
            return appointment;
        }

        /// <summary>Binds the occurrence at the 1-based position of the series (deleted ones count).</summary>
        public static Appointment BindToOccurrence(ExchangeService service, ItemId recurringMasterId, int occurrenceIndex, PropertySet propertySet)
        {
            var el = Store.ReadOccurrence(service, recurringMasterId, occurrenceIndex, out ItemId occurrenceId);
            var appointment = new Appointment(service);
            appointment.FillFrom(el, occurrenceId, propertySet, false);
            return appointment;
        }

        public DateTime Start { get { return Get<DateTime>(AppointmentSchema.Start); } set { Set(AppointmentSchema.Start, value); } }
        public DateTime End { get { return Get<DateTime>(AppointmentSchema.End); } set { Set(AppointmentSchema.End, value); } }
        public TimeSpan Duration { get { return End - Start; } }
        public bool IsAllDayEvent { get { return Get<bool>(AppointmentSchema.IsAllDayEvent); } set { Set(AppointmentSchema.IsAllDayEvent, value); } }
        public string Location { get { return Get<string>(AppointmentSchema.Location); } set { Set(AppointmentSchema.Location, value); } }
        public TimeZoneInfo StartTimeZone { get { return Get<TimeZoneInfo>(AppointmentSchema.StartTimeZone); } set { Set(AppointmentSchema.StartTimeZone, value); } }
        public Recurrence Recurrence { get { return Get<Recurrence>(AppointmentSchema.Recurrence); } set { Set(AppointmentSchema.Recurrence, value); } }
        public bool IsCancelled { get { return Get<bool>(AppointmentSchema.IsCancelled); } }
        public bool IsMeeting { get { return Get<bool>(AppointmentSchema.IsMeeting); } }
        public MeetingResponseType MyResponseType { get { return IsNew ? MeetingResponseType.Organizer : Get<MeetingResponseType>(AppointmentSchema.MyResponseType); } }
        public DateTime OriginalStart { get { return Get<DateTime>(AppointmentSchema.OriginalStart); } }
        public OccurrenceInfoCollection ModifiedOccurrences { get { return Get<OccurrenceInfoCollection>(AppointmentSchema.ModifiedOccurrences); } }
        public DeletedOccurrenceInfoCollection DeletedOccurrences { get { return Get<DeletedOccurrenceInfoCollection>(AppointmentSchema.DeletedOccurrences); } }
        public OccurrenceInfo FirstOccurrence { get { return Get<OccurrenceInfo>(AppointmentSchema.FirstOccurrence); } }
        public OccurrenceInfo LastOccurrence { get { return Get<OccurrenceInfo>(AppointmentSchema.LastOccurrence); } }

        public AppointmentType AppointmentType
        {
            get
            {
                if (IsNew) return values.TryGetValue(AppointmentSchema.Recurrence, out object r) && r != null ? AppointmentType.RecurringMaster : AppointmentType.Single;
                return Get<AppointmentType>(AppointmentSchema.AppointmentType);
            }
        }

        /// <summary>
        /// sendInvitationsMode is ignored and the appointment is only saved, so no meeting requests
        /// ever go out. In EWS the mode decides whether attendees are sent invitations.
        /// </summary>
        public void Save(FolderId destinationFolderId, SendInvitationsMode sendInvitationsMode) { Save(destinationFolderId); }

        /// <summary>
        /// sendInvitationsOrCancellationsMode is ignored and only the changes are written. In EWS
        /// the mode decides whether attendees receive meeting updates or cancellations.
        /// </summary>
        public void Update(ConflictResolutionMode conflictResolutionMode, SendInvitationsOrCancellationsMode sendInvitationsOrCancellationsMode) { Update(conflictResolutionMode); }

        /// <summary>
        /// sendCancellationsMode is ignored and the item is only deleted. In EWS the mode decides
        /// whether the attendees of a meeting the user organizes are sent cancellations.
        /// </summary>
        public void Delete(DeleteMode deleteMode, SendCancellationsMode sendCancellationsMode) { Delete(deleteMode); }

        /// <summary>Declining a meeting moves it out of the calendar into Deleted Items.</summary>
        public void Decline(bool sendResponse) { Store.DeleteItem(Service, (ItemId)id, DeleteMode.MoveToDeletedItems); }
    }

    public class Task : Item
    {
        public Task(ExchangeService service) : base(service) { }

        public DateTime? StartDate { get { return Get<DateTime?>(TaskSchema.StartDate); } set { Set(TaskSchema.StartDate, value); } }
        public DateTime? DueDate { get { return Get<DateTime?>(TaskSchema.DueDate); } set { Set(TaskSchema.DueDate, value); } }
        public DateTime? CompleteDate { get { return Get<DateTime?>(TaskSchema.CompleteDate); } set { Set(TaskSchema.CompleteDate, value); } }
        public double PercentComplete { get { return Get<double>(TaskSchema.PercentComplete); } set { Set(TaskSchema.PercentComplete, value); } }
        public TaskStatus Status { get { return Get<TaskStatus>(TaskSchema.Status); } set { Set(TaskSchema.Status, value); } }
        public bool IsComplete { get { return IsNew ? Status == TaskStatus.Completed : Get<bool>(TaskSchema.IsComplete); } }
    }

    public class Contact : Item
    {
        public Contact(ExchangeService service) : base(service) { }

        public string DisplayName { get { return Get<string>(ContactSchema.DisplayName); } set { Set(ContactSchema.DisplayName, value); } }
        public string FileAs { get { return Get<string>(ContactSchema.FileAs); } set { Set(ContactSchema.FileAs, value); } }
        public string GivenName { get { return Get<string>(ContactSchema.GivenName); } set { Set(ContactSchema.GivenName, value); } }
        public string Surname { get { return Get<string>(ContactSchema.Surname); } set { Set(ContactSchema.Surname, value); } }
        public string Profession { get { return Get<string>(ContactSchema.Profession); } set { Set(ContactSchema.Profession, value); } }
        public string CompanyName { get { return Get<string>(ContactSchema.CompanyName); } set { Set(ContactSchema.CompanyName, value); } }
        public string BusinessHomePage { get { return Get<string>(ContactSchema.BusinessHomePage); } set { Set(ContactSchema.BusinessHomePage, value); } }
        public DateTime? Birthday { get { return Get<DateTime?>(ContactSchema.Birthday); } set { Set(ContactSchema.Birthday, value); } }
        public PhysicalAddressIndex PostalAddressIndex { get { return Get<PhysicalAddressIndex>(ContactSchema.PostalAddressIndex); } set { Set(ContactSchema.PostalAddressIndex, value); } }
        public PhoneNumberDictionary PhoneNumbers { get { return Get<PhoneNumberDictionary>(ContactSchema.PhoneNumbers); } }
        public EmailAddressDictionary EmailAddresses { get { return Get<EmailAddressDictionary>(ContactSchema.EmailAddresses); } }
        public PhysicalAddressDictionary PhysicalAddresses { get { return Get<PhysicalAddressDictionary>(ContactSchema.PhysicalAddresses); } }
    }

    public class Folder : ServiceObject
    {
        public Folder(ExchangeService service) : base(service) { }

        internal override PropertyDefinition IdDefinition { get { return FolderSchema.Id; } }

        /// <summary>The folder class decides the kind, as the GUI's type tests expect; Type="SearchFolder" marks a search folder.</summary>
        internal static Folder Create(ExchangeService service, XElement el)
        {
            string cls = (string)el.Attribute("FolderClass") ?? string.Empty;
            if ((string)el.Attribute("Type") == "SearchFolder") return new SearchFolder(service);
            if (cls.StartsWith("IPF.Appointment")) return new CalendarFolder(service);
            if (cls.StartsWith("IPF.Task")) return new TasksFolder(service);
            if (cls.StartsWith("IPF.Contact")) return new ContactsFolder(service);
            return new Folder(service);
        }

        public static Folder Bind(ExchangeService service, FolderId id)
        {
            var el = Store.Read(service, id, out ServiceId current);
            var folder = Create(service, el);
            folder.FillFrom(el, current, new PropertySet(BasePropertySet.FirstClassProperties), false);
            return folder;
        }

        public FolderId Id { get { return (FolderId)id; } }
        public string DisplayName { get { return Get<string>(FolderSchema.DisplayName); } set { Set(FolderSchema.DisplayName, value); } }
        public string FolderClass { get { return Get<string>(FolderSchema.FolderClass); } set { Set(FolderSchema.FolderClass, value); } }
        public EffectiveRights EffectiveRights { get { return Get<EffectiveRights>(FolderSchema.EffectiveRights); } }
    }

    public class CalendarFolder : Folder { public CalendarFolder(ExchangeService service) : base(service) { } }
    public class TasksFolder : Folder { public TasksFolder(ExchangeService service) : base(service) { } }
    public class ContactsFolder : Folder { public ContactsFolder(ExchangeService service) : base(service) { } }
    public class SearchFolder : Folder { public SearchFolder(ExchangeService service) : base(service) { } }

    public sealed class MessageBody
    {
        public MessageBody() { }
        public MessageBody(string text) { Text = text; }
        public MessageBody(BodyType bodyType, string text) { BodyType = bodyType; Text = text; }
        public BodyType BodyType { get; set; }
        public string Text { get; set; }
        public override string ToString() { return Text ?? string.Empty; }
    }

    public sealed class StringList : IEnumerable<string>
    {
        private readonly List<string> items = new List<string>();
        public StringList() { }
        internal StringList(IEnumerable<string> strings) { items.AddRange(strings); }
        public int Count { get { return items.Count; } }
        public string this[int index] { get { return items[index]; } }
        public void Add(string s) { items.Add(s); }
        public bool Remove(string s) { return items.Remove(s); }
        public bool Contains(string s) { return items.Contains(s); }
        public void Clear() { items.Clear(); }
        public IEnumerator<string> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public override string ToString() { return string.Join(",", items); }
    }

    public sealed class EmailAddress
    {
        public EmailAddress() { }
        public EmailAddress(string smtpAddress) { Address = smtpAddress; }
        public EmailAddress(string name, string smtpAddress) { Name = name; Address = smtpAddress; }
        public string Name { get; set; }
        public string Address { get; set; }
        public override string ToString() { return Address ?? string.Empty; }
        public static implicit operator EmailAddress(string smtpAddress) { return new EmailAddress(smtpAddress); }
    }

    public sealed class PhysicalAddressEntry
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string CountryOrRegion { get; set; }
        public string PostalCode { get; set; }
    }

    /// <summary>Keyed contact values; a key not set reads as null.</summary>
    public abstract class DictionaryProperty<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        internal readonly SortedDictionary<TKey, TValue> entries = new SortedDictionary<TKey, TValue>();
        internal DictionaryProperty() { }
        public TValue this[TKey key]
        {
            get { entries.TryGetValue(key, out TValue v); return v; }
            set { if (value == null) entries.Remove(key); else entries[key] = value; }
        }
        public bool Contains(TKey key) { return entries.ContainsKey(key); }
        public bool TryGetValue(TKey key, out TValue value) { return entries.TryGetValue(key, out value); }
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() { return entries.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class PhoneNumberDictionary : DictionaryProperty<PhoneNumberKey, string> { internal PhoneNumberDictionary() { } }
    public sealed class EmailAddressDictionary : DictionaryProperty<EmailAddressKey, EmailAddress> { internal EmailAddressDictionary() { } }
    public sealed class PhysicalAddressDictionary : DictionaryProperty<PhysicalAddressKey, PhysicalAddressEntry> { internal PhysicalAddressDictionary() { } }

    public sealed class ExtendedProperty
    {
        internal ExtendedProperty(ExtendedPropertyDefinition propertyDefinition, object value) { PropertyDefinition = propertyDefinition; Value = value; }
        public ExtendedPropertyDefinition PropertyDefinition { get; private set; }
        public object Value { get; private set; }
    }

    public sealed class ExtendedPropertyCollection : IEnumerable<ExtendedProperty>
    {
        private readonly List<ExtendedProperty> items;
        internal ExtendedPropertyCollection(IEnumerable<KeyValuePair<PropertyDefinitionBase, object>> values)
        {
            items = values.Select(kv => new ExtendedProperty((ExtendedPropertyDefinition)kv.Key, kv.Value)).ToList();
        }
        public int Count { get { return items.Count; } }
        public IEnumerator<ExtendedProperty> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
