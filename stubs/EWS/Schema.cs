// Stand-in for the Exchange Web Services managed API (Microsoft.Exchange.WebServices.Data),
// written from the calls of ExchangeSync (001) and its administration program (004).
// This file: property definitions and schemas, property sets, views, find results and the search
// filters. Filters are evaluated here against the values kept in the mailbox XML files (Store.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>
    /// Describes what a program asks for and then evaluates that request locally against stored
    /// values. Each definition carries a name, a value type, the object type it belongs to and a
    /// read-only flag. Schemas collects the public static definitions by reflection on its first
    /// call and keeps that list for later calls; it skips dictionary entries and keeps those whose
    /// owner type matches the object. Views carry a property set and paging numbers, and result
    /// classes hold one page together with its counts. Search filters form a tree that asks a
    /// callback for each property's value; Compare orders dates after Store.Local, then booleans,
    /// then numbers as doubles, and everything else as case-insensitive text.
    /// </summary>
    public abstract class PropertyDefinitionBase { }

    /// <summary>A schema property. Name is also the element name in the mailbox file.</summary>
    public class PropertyDefinition : PropertyDefinitionBase
    {
        internal PropertyDefinition(string name, Type type, Type owner, bool readOnly = false)
        {
            Name = name; Type = type; Owner = owner; ReadOnly = readOnly;
        }

        public string Name { get; private set; }
        internal Type Type { get; private set; }
        internal Type Owner { get; private set; }
        internal bool ReadOnly { get; private set; }

        internal bool AppliesTo(ServiceObject obj) { return Owner.IsInstanceOfType(obj); }
        public override string ToString() { return Name; }
    }

    /// <summary>One entry (and field) of a contact dictionary, e.g. the street of the business address.</summary>
    internal sealed class IndexedPropertyDefinition : PropertyDefinition
    {
        internal IndexedPropertyDefinition(PropertyDefinition parent, string key, string field = null)
            : base(parent.Name + ":" + key + (field == null ? "" : ":" + field), typeof(string), parent.Owner)
        {
            Parent = parent; Key = key; Field = field;
        }
        internal PropertyDefinition Parent { get; private set; }
        internal string Key { get; private set; }
        internal string Field { get; private set; }
    }

    public sealed class ExtendedPropertyDefinition : PropertyDefinitionBase
    {
        /// <summary>
        /// In this stub any tag value is stored as given, whereas the managed API throws
        /// ArgumentOutOfRangeException for a tag below 0 or above 65535.
        /// </summary>
        public ExtendedPropertyDefinition(int tag, MapiPropertyType mapiType) { Tag = tag; MapiType = mapiType; }
        public ExtendedPropertyDefinition(DefaultExtendedPropertySet propertySet, string name, MapiPropertyType mapiType) { PropertySet = propertySet; Name = name; MapiType = mapiType; }
        public ExtendedPropertyDefinition(DefaultExtendedPropertySet propertySet, int id, MapiPropertyType mapiType) { PropertySet = propertySet; Id = id; MapiType = mapiType; }
        public ExtendedPropertyDefinition(Guid propertySetId, string name, MapiPropertyType mapiType) { PropertySetId = propertySetId; Name = name; MapiType = mapiType; }
        public ExtendedPropertyDefinition(Guid propertySetId, int id, MapiPropertyType mapiType) { PropertySetId = propertySetId; Id = id; MapiType = mapiType; }

        public DefaultExtendedPropertySet? PropertySet { get; private set; }
        public Guid? PropertySetId { get; private set; }
        public string Name { get; private set; }
        public int? Id { get; private set; }
        public int? Tag { get; private set; }
        public MapiPropertyType MapiType { get; private set; }

        /// <summary>Same property: same set, name or id, and tag (the type is only how the value is read).</summary>
        internal bool SameProperty(ExtendedPropertyDefinition d)
        {
            return d != null && d.PropertySet == PropertySet && d.PropertySetId == PropertySetId && d.Name == Name && d.Id == Id && d.Tag == Tag;
        }

        public override bool Equals(object obj) { return obj is ExtendedPropertyDefinition d && SameProperty(d) && d.MapiType == MapiType; }
        public override int GetHashCode() { return (Name ?? "").GetHashCode() ^ (Id ?? 0) ^ (Tag ?? 0) ^ PropertySetId.GetHashCode(); }
        public static bool operator ==(ExtendedPropertyDefinition a, ExtendedPropertyDefinition b) { return ReferenceEquals(a, b) || (!ReferenceEquals(a, null) && a.Equals(b)); }
        public static bool operator !=(ExtendedPropertyDefinition a, ExtendedPropertyDefinition b) { return !(a == b); }
        public override string ToString() { return Name ?? (Id ?? Tag ?? 0).ToString(CultureInfo.InvariantCulture); }
    }

    public class ItemSchema
    {
        public static readonly PropertyDefinition Id = new PropertyDefinition("Id", typeof(ItemId), typeof(Item), true);
        public static readonly PropertyDefinition ItemClass = new PropertyDefinition("ItemClass", typeof(string), typeof(Item));
        public static readonly PropertyDefinition Subject = new PropertyDefinition("Subject", typeof(string), typeof(Item));
        public static readonly PropertyDefinition Body = new PropertyDefinition("Body", typeof(MessageBody), typeof(Item));
        public static readonly PropertyDefinition Categories = new PropertyDefinition("Categories", typeof(StringList), typeof(Item));
        public static readonly PropertyDefinition DateTimeCreated = new PropertyDefinition("DateTimeCreated", typeof(DateTime), typeof(Item), true);
        public static readonly PropertyDefinition LastModifiedTime = new PropertyDefinition("LastModifiedTime", typeof(DateTime), typeof(Item), true);
        public static readonly PropertyDefinition Importance = new PropertyDefinition("Importance", typeof(Importance), typeof(Item));
        public static readonly PropertyDefinition Sensitivity = new PropertyDefinition("Sensitivity", typeof(Sensitivity), typeof(Item));
        public static readonly PropertyDefinition IsReminderSet = new PropertyDefinition("IsReminderSet", typeof(bool), typeof(Item));
        public static readonly PropertyDefinition ReminderDueBy = new PropertyDefinition("ReminderDueBy", typeof(DateTime), typeof(Item));
        public static readonly PropertyDefinition ReminderMinutesBeforeStart = new PropertyDefinition("ReminderMinutesBeforeStart", typeof(int), typeof(Item));
    }

    public class AppointmentSchema : ItemSchema
    {
        public static readonly PropertyDefinition Start = new PropertyDefinition("Start", typeof(DateTime), typeof(Appointment));
        public static readonly PropertyDefinition End = new PropertyDefinition("End", typeof(DateTime), typeof(Appointment));
        public static readonly PropertyDefinition IsAllDayEvent = new PropertyDefinition("IsAllDayEvent", typeof(bool), typeof(Appointment));
        public static readonly PropertyDefinition Location = new PropertyDefinition("Location", typeof(string), typeof(Appointment));
        public static readonly PropertyDefinition StartTimeZone = new PropertyDefinition("StartTimeZone", typeof(TimeZoneInfo), typeof(Appointment));
        public static readonly PropertyDefinition Recurrence = new PropertyDefinition("Recurrence", typeof(Recurrence), typeof(Appointment));
        public static readonly PropertyDefinition IsCancelled = new PropertyDefinition("IsCancelled", typeof(bool), typeof(Appointment), true);
        public static readonly PropertyDefinition IsMeeting = new PropertyDefinition("IsMeeting", typeof(bool), typeof(Appointment), true);
        public static readonly PropertyDefinition MyResponseType = new PropertyDefinition("MyResponseType", typeof(MeetingResponseType), typeof(Appointment), true);
        public static readonly PropertyDefinition AppointmentType = new PropertyDefinition("AppointmentType", typeof(AppointmentType), typeof(Appointment), true);
        public static readonly PropertyDefinition OriginalStart = new PropertyDefinition("OriginalStart", typeof(DateTime), typeof(Appointment), true);
        public static readonly PropertyDefinition ModifiedOccurrences = new PropertyDefinition("ModifiedOccurrences", typeof(OccurrenceInfoCollection), typeof(Appointment), true);
        public static readonly PropertyDefinition DeletedOccurrences = new PropertyDefinition("DeletedOccurrences", typeof(DeletedOccurrenceInfoCollection), typeof(Appointment), true);
        public static readonly PropertyDefinition FirstOccurrence = new PropertyDefinition("FirstOccurrence", typeof(OccurrenceInfo), typeof(Appointment), true);
        public static readonly PropertyDefinition LastOccurrence = new PropertyDefinition("LastOccurrence", typeof(OccurrenceInfo), typeof(Appointment), true);
    }

    public class TaskSchema : ItemSchema
    {
        public static readonly PropertyDefinition StartDate = new PropertyDefinition("StartDate", typeof(DateTime?), typeof(Task));
        public static readonly PropertyDefinition DueDate = new PropertyDefinition("DueDate", typeof(DateTime?), typeof(Task));
        public static readonly PropertyDefinition CompleteDate = new PropertyDefinition("CompleteDate", typeof(DateTime?), typeof(Task));
        public static readonly PropertyDefinition PercentComplete = new PropertyDefinition("PercentComplete", typeof(double), typeof(Task));
        public static readonly PropertyDefinition Status = new PropertyDefinition("Status", typeof(TaskStatus), typeof(Task));
        public static readonly PropertyDefinition IsComplete = new PropertyDefinition("IsComplete", typeof(bool), typeof(Task), true);
    }

    public class ContactSchema : ItemSchema
    {
        public static readonly PropertyDefinition DisplayName = new PropertyDefinition("DisplayName", typeof(string), typeof(Contact));
        public static readonly PropertyDefinition FileAs = new PropertyDefinition("FileAs", typeof(string), typeof(Contact));
        public static readonly PropertyDefinition GivenName = new PropertyDefinition("GivenName", typeof(string), typeof(Contact));
        public static readonly PropertyDefinition Surname = new PropertyDefinition("Surname", typeof(string), typeof(Contact));
        public static readonly PropertyDefinition JobTitle = new PropertyDefinition("JobTitle", typeof(string), typeof(Contact));
        public static readonly PropertyDefinition Profession = new PropertyDefinition("Profession", typeof(string), typeof(Contact));
        public static readonly PropertyDefinition CompanyName = new PropertyDefinition("CompanyName", typeof(string), typeof(Contact));
        public static readonly PropertyDefinition BusinessHomePage = new PropertyDefinition("BusinessHomePage", typeof(string), typeof(Contact));
        public static readonly PropertyDefinition Birthday = new PropertyDefinition("Birthday", typeof(DateTime?), typeof(Contact));
        public static readonly PropertyDefinition PostalAddressIndex = new PropertyDefinition("PostalAddressIndex", typeof(PhysicalAddressIndex), typeof(Contact));
        public static readonly PropertyDefinition PhoneNumbers = new PropertyDefinition("PhoneNumbers", typeof(PhoneNumberDictionary), typeof(Contact));
        public static readonly PropertyDefinition EmailAddresses = new PropertyDefinition("EmailAddresses", typeof(EmailAddressDictionary), typeof(Contact));
        public static readonly PropertyDefinition PhysicalAddresses = new PropertyDefinition("PhysicalAddresses", typeof(PhysicalAddressDictionary), typeof(Contact));

        public static readonly PropertyDefinition EmailAddress1 = new IndexedPropertyDefinition(EmailAddresses, "EmailAddress1");
        public static readonly PropertyDefinition BusinessPhone = new IndexedPropertyDefinition(PhoneNumbers, "BusinessPhone");
        public static readonly PropertyDefinition BusinessFax = new IndexedPropertyDefinition(PhoneNumbers, "BusinessFax");
        public static readonly PropertyDefinition HomePhone = new IndexedPropertyDefinition(PhoneNumbers, "HomePhone");
        public static readonly PropertyDefinition MobilePhone = new IndexedPropertyDefinition(PhoneNumbers, "MobilePhone");
        public static readonly PropertyDefinition BusinessAddressStreet = new IndexedPropertyDefinition(PhysicalAddresses, "Business", "Street");
        public static readonly PropertyDefinition BusinessAddressPostalCode = new IndexedPropertyDefinition(PhysicalAddresses, "Business", "PostalCode");
        public static readonly PropertyDefinition BusinessAddressCity = new IndexedPropertyDefinition(PhysicalAddresses, "Business", "City");
        public static readonly PropertyDefinition BusinessAddressCountryOrRegion = new IndexedPropertyDefinition(PhysicalAddresses, "Business", "CountryOrRegion");
        public static readonly PropertyDefinition HomeAddressStreet = new IndexedPropertyDefinition(PhysicalAddresses, "Home", "Street");
        public static readonly PropertyDefinition HomeAddressPostalCode = new IndexedPropertyDefinition(PhysicalAddresses, "Home", "PostalCode");
        public static readonly PropertyDefinition HomeAddressCity = new IndexedPropertyDefinition(PhysicalAddresses, "Home", "City");
        public static readonly PropertyDefinition HomeAddressCountryOrRegion = new IndexedPropertyDefinition(PhysicalAddresses, "Home", "CountryOrRegion");
        public static readonly PropertyDefinition OtherAddressStreet = new IndexedPropertyDefinition(PhysicalAddresses, "Other", "Street");
        public static readonly PropertyDefinition OtherAddressPostalCode = new IndexedPropertyDefinition(PhysicalAddresses, "Other", "PostalCode");
        public static readonly PropertyDefinition OtherAddressCity = new IndexedPropertyDefinition(PhysicalAddresses, "Other", "City");
        public static readonly PropertyDefinition OtherAddressCountryOrRegion = new IndexedPropertyDefinition(PhysicalAddresses, "Other", "CountryOrRegion");
    }

    public class FolderSchema
    {
        public static readonly PropertyDefinition Id = new PropertyDefinition("Id", typeof(FolderId), typeof(Folder), true);
        public static readonly PropertyDefinition DisplayName = new PropertyDefinition("DisplayName", typeof(string), typeof(Folder));
        public static readonly PropertyDefinition FolderClass = new PropertyDefinition("FolderClass", typeof(string), typeof(Folder));
        public static readonly PropertyDefinition EffectiveRights = new PropertyDefinition("EffectiveRights", typeof(EffectiveRights), typeof(Folder), true);
    }

    internal static class Schemas
    {
        private static List<PropertyDefinition> all;

        /// <summary>The first-class properties of an object: every plain schema property that applies to it.</summary>
        internal static IEnumerable<PropertyDefinition> FirstClass(ServiceObject obj)
        {
            if (all == null)
                all = new[] { typeof(ItemSchema), typeof(AppointmentSchema), typeof(TaskSchema), typeof(ContactSchema), typeof(FolderSchema) }
                    .SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                    .Select(f => f.GetValue(null)).OfType<PropertyDefinition>().Where(d => !(d is IndexedPropertyDefinition)).ToList();
            return all.Where(d => d.AppliesTo(obj));
        }
    }

    public sealed class PropertySet : IEnumerable<PropertyDefinitionBase>
    {
        private readonly List<PropertyDefinitionBase> items = new List<PropertyDefinitionBase>();

        public PropertySet(BasePropertySet basePropertySet, params PropertyDefinitionBase[] additionalProperties)
        {
            BasePropertySet = basePropertySet;
            foreach (var p in additionalProperties) Add(p);
        }

        public BasePropertySet BasePropertySet { get; set; }
        public int Count { get { return items.Count; } }

        public void Add(PropertyDefinitionBase property) { if (!Contains(property)) items.Add(property); }
        public bool Remove(PropertyDefinitionBase property) { return items.Remove(property); }
        public bool Contains(PropertyDefinitionBase property) { return items.Contains(property); }
        public IEnumerator<PropertyDefinitionBase> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract class ViewBase
    {
        public PropertySet PropertySet { get; set; }
    }

    public abstract class PagedView : ViewBase
    {
        /// <summary>
        /// In this stub a page size of zero or less and a negative offset are stored as given,
        /// whereas the managed API rejects them with an exception.
        /// </summary>
        protected PagedView(int pageSize, int offset) { PageSize = pageSize; Offset = offset; }
        public int PageSize { get; set; }
        public int Offset { get; set; }
    }

    public sealed class ItemView : PagedView
    {
        public ItemView(int pageSize) : base(pageSize, 0) { }
        public ItemView(int pageSize, int offset) : base(pageSize, offset) { }
    }

    public sealed class FolderView : PagedView
    {
        public FolderView(int pageSize) : base(pageSize, 0) { }
        public FolderTraversal Traversal { get; set; }
    }

    /// <summary>Only carries a property set here (TSyncTermin.AppExceptions); FindItems treats it as an unpaged view.</summary>
    public sealed class CalendarView : ViewBase
    {
        public CalendarView(DateTime startDate, DateTime endDate) { StartDate = startDate; EndDate = endDate; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public sealed class FindItemsResults<TItem> : IEnumerable<TItem> where TItem : Item
    {
        internal FindItemsResults(int totalCount, bool moreAvailable, int? nextPageOffset)
        {
            TotalCount = totalCount; MoreAvailable = moreAvailable; NextPageOffset = nextPageOffset;
        }
        public Collection<TItem> Items { get; } = new Collection<TItem>();
        public int TotalCount { get; private set; }
        public bool MoreAvailable { get; private set; }
        public int? NextPageOffset { get; private set; }
        public IEnumerator<TItem> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class FindFoldersResults : IEnumerable<Folder>
    {
        internal FindFoldersResults(int totalCount, bool moreAvailable, int? nextPageOffset)
        {
            TotalCount = totalCount; MoreAvailable = moreAvailable; NextPageOffset = nextPageOffset;
        }
        public Collection<Folder> Folders { get; } = new Collection<Folder>();
        public int TotalCount { get; private set; }
        public bool MoreAvailable { get; private set; }
        public int? NextPageOffset { get; private set; }
        public IEnumerator<Folder> GetEnumerator() { return Folders.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// Restriction tree of FindItems/FindFolders. A property the item does not carry fails every
    /// test except IsNotEqualTo and Not(...). Strings compare without regard to case; numbers,
    /// booleans, dates, enums and ids compare by value.
    /// </summary>
    public abstract class SearchFilter
    {
        internal abstract bool Matches(Func<PropertyDefinitionBase, object> valueOf);

        public abstract class RelationalFilter : SearchFilter
        {
            protected RelationalFilter(PropertyDefinitionBase propertyDefinition, object value) { PropertyDefinition = propertyDefinition; Value = value; }
            public PropertyDefinitionBase PropertyDefinition { get; private set; }
            public object Value { get; private set; }
            internal abstract bool Test(int comparison);
            internal override bool Matches(Func<PropertyDefinitionBase, object> valueOf)
            {
                object actual = valueOf(PropertyDefinition);
                if (actual == null) return this is IsNotEqualTo;
                return Test(Compare(actual, Value));
            }
        }

        public sealed class IsEqualTo : RelationalFilter { public IsEqualTo(PropertyDefinitionBase p, object value) : base(p, value) { } internal override bool Test(int c) { return c == 0; } }
        public sealed class IsNotEqualTo : RelationalFilter { public IsNotEqualTo(PropertyDefinitionBase p, object value) : base(p, value) { } internal override bool Test(int c) { return c != 0; } }
        public sealed class IsGreaterThan : RelationalFilter { public IsGreaterThan(PropertyDefinitionBase p, object value) : base(p, value) { } internal override bool Test(int c) { return c > 0; } }
        public sealed class IsGreaterThanOrEqualTo : RelationalFilter { public IsGreaterThanOrEqualTo(PropertyDefinitionBase p, object value) : base(p, value) { } internal override bool Test(int c) { return c >= 0; } }
        public sealed class IsLessThan : RelationalFilter { public IsLessThan(PropertyDefinitionBase p, object value) : base(p, value) { } internal override bool Test(int c) { return c < 0; } }
        public sealed class IsLessThanOrEqualTo : RelationalFilter { public IsLessThanOrEqualTo(PropertyDefinitionBase p, object value) : base(p, value) { } internal override bool Test(int c) { return c <= 0; } }

        public sealed class Exists : SearchFilter
        {
            public Exists(PropertyDefinitionBase propertyDefinition) { PropertyDefinition = propertyDefinition; }
            public PropertyDefinitionBase PropertyDefinition { get; private set; }
            internal override bool Matches(Func<PropertyDefinitionBase, object> valueOf) { return valueOf(PropertyDefinition) != null; }
        }

        public sealed class Not : SearchFilter
        {
            public Not(SearchFilter searchFilter) { SearchFilter = searchFilter; }
            public SearchFilter SearchFilter { get; private set; }
            internal override bool Matches(Func<PropertyDefinitionBase, object> valueOf) { return !SearchFilter.Matches(valueOf); }
        }

        public sealed class ContainsSubstring : SearchFilter
        {
            public ContainsSubstring(PropertyDefinitionBase propertyDefinition, string value) { PropertyDefinition = propertyDefinition; Value = value; }
            public PropertyDefinitionBase PropertyDefinition { get; private set; }
            public string Value { get; private set; }
            internal override bool Matches(Func<PropertyDefinitionBase, object> valueOf)
            {
                string text = Text(valueOf(PropertyDefinition));
                return text != null && text.IndexOf(Value ?? string.Empty, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        public sealed class SearchFilterCollection : SearchFilter, IEnumerable<SearchFilter>
        {
            private readonly List<SearchFilter> filters = new List<SearchFilter>();
            public SearchFilterCollection(LogicalOperator logicalOperator, params SearchFilter[] searchFilters)
            {
                LogicalOperator = logicalOperator;
                filters.AddRange(searchFilters);
            }
            public LogicalOperator LogicalOperator { get; set; }
            public int Count { get { return filters.Count; } }
            public void Add(SearchFilter searchFilter) { filters.Add(searchFilter); }
            public IEnumerator<SearchFilter> GetEnumerator() { return filters.GetEnumerator(); }
            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
            internal override bool Matches(Func<PropertyDefinitionBase, object> valueOf)
            {
                return LogicalOperator == LogicalOperator.And ? filters.All(f => f.Matches(valueOf)) : filters.Any(f => f.Matches(valueOf));
            }
        }

        private static string Text(object v)
        {
            if (v is MessageBody b) return b.Text;
            if (v is ServiceId id) return id.UniqueId;
            if (v is EmailAddress e) return e.Address;
            return v == null ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        internal static int Compare(object actual, object wanted)
        {
            if (wanted == null) return 1;
            if (actual is DateTime || wanted is DateTime)
                return Store.Local(Convert.ToDateTime(actual, CultureInfo.InvariantCulture)).CompareTo(Store.Local(Convert.ToDateTime(wanted, CultureInfo.InvariantCulture)));
            if (actual is bool || wanted is bool)
                return Convert.ToBoolean(actual, CultureInfo.InvariantCulture).CompareTo(Convert.ToBoolean(wanted, CultureInfo.InvariantCulture));
            if (actual is Enum && wanted is string) actual = actual.ToString();
            if (IsNumber(actual) && IsNumber(wanted))
                return Convert.ToDouble(actual, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(wanted, CultureInfo.InvariantCulture));
            return string.Compare(Text(actual), Text(wanted), StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsNumber(object v)
        {
            return v is Enum || v is int || v is long || v is short || v is byte || v is double || v is float || v is decimal;
        }
    }
}
