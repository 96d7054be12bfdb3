// Stand-in for the Exchange Web Services managed API (Microsoft.Exchange.WebServices.Data),
// written from the calls of ExchangeSync (001) and its administration program (004).
// This file: recurrence patterns and occurrence information. The patterns are nested classes of
// Recurrence because the callers recognise them by type name ("+DailyPattern" ...). A pattern is
// kept in the mailbox file as one <Recurrence Pattern="..." .../> element of the series master;
// the dates of the occurrences are computed from it here, never stored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public abstract class Recurrence
    {
        private DateTime? endDate;
        private int? numberOfOccurrences;

        public DateTime StartDate { get; set; }

        /// <summary>Last day of the series. Setting it drops NumberOfOccurrences: a series ends one way.</summary>
        public DateTime? EndDate
        {
            get { return endDate; }
            set { endDate = value; if (value.HasValue) numberOfOccurrences = null; }
        }

        public int? NumberOfOccurrences
        {
            get { return numberOfOccurrences; }
            set { numberOfOccurrences = value; if (value.HasValue) endDate = null; }
        }

        public bool HasEnd { get { return endDate.HasValue || numberOfOccurrences.HasValue; } }

        public void NeverEnds() { endDate = null; numberOfOccurrences = null; }

        /// <summary>Pattern days from StartDate on, without end; each pattern yields them in order.</summary>
        internal abstract IEnumerable<DateTime> Candidates();

        /// <summary>The occurrence days of the series (deleted ones included), ending as the pattern says.</summary>
        internal IEnumerable<DateTime> Dates()
        {
            int n = 0;
            DateTime limit = StartDate.Date.AddYears(100);
            foreach (var d in Candidates())
            {
                if (d > limit || (numberOfOccurrences.HasValue && n >= numberOfOccurrences.Value) || (endDate.HasValue && d > endDate.Value.Date))
                    yield break;
                n++;
                yield return d;
            }
        }

        internal static IEnumerable<DayOfWeek> Expand(DayOfTheWeek day)
        {
            switch (day)
            {
                case DayOfTheWeek.Day: return Enumerable.Range(0, 7).Cast<DayOfWeek>();
                case DayOfTheWeek.Weekday: return Enumerable.Range(1, 5).Cast<DayOfWeek>();
                case DayOfTheWeek.WeekendDay: return new[] { DayOfWeek.Saturday, DayOfWeek.Sunday };
                default: return new[] { (DayOfWeek)(int)day };
            }
        }

        /// <summary>The index-th (First..Fourth, or Last) day of the month that matches the day kind.</summary>
        internal static DateTime Nth(int year, int month, DayOfTheWeek day, DayOfTheWeekIndex index)
        {
            var days = Expand(day).ToList();
            var matches = Enumerable.Range(1, DateTime.DaysInMonth(year, month)).Select(d => new DateTime(year, month, d))
                .Where(d => days.Contains(d.DayOfWeek)).ToList();
            return index == DayOfTheWeekIndex.Last ? matches.Last() : matches[Math.Min((int)index, matches.Count - 1)];
        }

        internal static DateTime Clamp(int year, int month, int day)
        {
            return new DateTime(year, month, Math.Max(1, Math.Min(day, DateTime.DaysInMonth(year, month))));
        }

        internal XElement ToXml(string name)
        {
            var x = new XElement(name, new XAttribute("Pattern", GetType().Name), new XAttribute("StartDate", StartDate.ToString("yyyy-MM-dd")));
            if (endDate.HasValue) x.Add(new XAttribute("EndDate", endDate.Value.ToString("yyyy-MM-dd")));
            if (numberOfOccurrences.HasValue) x.Add(new XAttribute("NumberOfOccurrences", numberOfOccurrences.Value));
            WriteFields(x);
            return x;
        }

        internal static Recurrence FromXml(XElement x)
        {
            if (x == null) return null;
            Recurrence r;
            switch ((string)x.Attribute("Pattern"))
            {
                case "DailyPattern": r = new DailyPattern(); break;
                case "WeeklyPattern": r = new WeeklyPattern(); break;
                case "MonthlyPattern": r = new MonthlyPattern(); break;
                case "RelativeMonthlyPattern": r = new RelativeMonthlyPattern(); break;
                case "YearlyPattern": r = new YearlyPattern(); break;
                case "RelativeYearlyPattern": r = new RelativeYearlyPattern(); break;
                default: return null;
            }
            r.StartDate = DateTime.ParseExact((string)x.Attribute("StartDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (x.Attribute("EndDate") != null) r.EndDate = DateTime.ParseExact((string)x.Attribute("EndDate"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (x.Attribute("NumberOfOccurrences") != null) r.NumberOfOccurrences = (int)x.Attribute("NumberOfOccurrences");
            r.ReadFields(x);
            return r;
        }

        internal virtual void WriteFields(XElement x) { }
        internal virtual void ReadFields(XElement x) { }

        private static T Attr<T>(XElement x, string name, T fallback) where T : struct
        {
            var a = x.Attribute(name);
            if (a == null) return fallback;
            return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), a.Value) : (T)Convert.ChangeType(a.Value, typeof(T), CultureInfo.InvariantCulture);
        }

        public abstract class IntervalPattern : Recurrence
        {
            private int interval = 1;
            /// <summary>
            /// Any value is accepted here, and values below 1 act as 1 through Step. EWS's Interval
            /// setter throws ArgumentOutOfRangeException for a value below 1.
            /// </summary>
            public int Interval { get { return interval; } set { interval = value; } }
            internal int Step { get { return Math.Max(1, interval); } }
            internal override void WriteFields(XElement x) { x.Add(new XAttribute("Interval", Step)); }
            internal override void ReadFields(XElement x) { interval = Attr(x, "Interval", 1); }
        }

        public sealed class DailyPattern : IntervalPattern
        {
            internal override IEnumerable<DateTime> Candidates()
            {
                for (var d = StartDate.Date; ; d = d.AddDays(Step)) yield return d;
            }
        }

        /// <summary>Weeks start on Sunday; an empty day list means the weekday of StartDate.</summary>
        public sealed class WeeklyPattern : IntervalPattern
        {
            public DaysOfTheWeekCollection DaysOfTheWeek { get; } = new DaysOfTheWeekCollection();

            internal override IEnumerable<DateTime> Candidates()
            {
                var days = DaysOfTheWeek.SelectMany(Expand).ToList();
                // An empty day list falls back to the weekday of StartDate. EWS rejects a weekly
                // pattern with no days with a ServiceValidationException.
                if (days.Count == 0) days.Add(StartDate.DayOfWeek);
                for (var week = StartDate.Date.AddDays(-(int)StartDate.DayOfWeek); ; week = week.AddDays(7 * Step))
                    for (int i = 0; i < 7; i++)
                        if (week.AddDays(i) >= StartDate.Date && days.Contains(week.AddDays(i).DayOfWeek)) yield return week.AddDays(i);
            }

            internal override void WriteFields(XElement x)
            {
                base.WriteFields(x);
                x.Add(new XAttribute("DaysOfTheWeek", string.Join(",", DaysOfTheWeek)));
            }

            internal override void ReadFields(XElement x)
            {
                base.ReadFields(x);
                foreach (var d in ((string)x.Attribute("DaysOfTheWeek") ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    DaysOfTheWeek.Add((DayOfTheWeek)Enum.Parse(typeof(DayOfTheWeek), d));
            }
        }

        /// <summary>DayOfMonth past the end of a month falls on its last day.</summary>
        public sealed class MonthlyPattern : IntervalPattern
        {
            /// <summary>
            /// Any value is accepted, and 0 or less means the day of StartDate. EWS throws
            /// ArgumentOutOfRangeException for a day outside 1 to 31.
            /// </summary>
            public int DayOfMonth { get; set; }

            internal override IEnumerable<DateTime> Candidates()
            {
                for (var m = new DateTime(StartDate.Year, StartDate.Month, 1); ; m = m.AddMonths(Step))
                {
                    var d = Clamp(m.Year, m.Month, DayOfMonth > 0 ? DayOfMonth : StartDate.Day);
                    if (d >= StartDate.Date) yield return d;
                }
            }

            internal override void WriteFields(XElement x) { base.WriteFields(x); x.Add(new XAttribute("DayOfMonth", DayOfMonth)); }
            internal override void ReadFields(XElement x) { base.ReadFields(x); DayOfMonth = Attr(x, "DayOfMonth", 0); }
        }

        public sealed class RelativeMonthlyPattern : IntervalPattern
        {
            public DayOfTheWeek DayOfTheWeek { get; set; }
            public DayOfTheWeekIndex DayOfTheWeekIndex { get; set; }

            internal override IEnumerable<DateTime> Candidates()
            {
                for (var m = new DateTime(StartDate.Year, StartDate.Month, 1); ; m = m.AddMonths(Step))
                {
                    var d = Nth(m.Year, m.Month, DayOfTheWeek, DayOfTheWeekIndex);
                    if (d >= StartDate.Date) yield return d;
                }
            }

            internal override void WriteFields(XElement x)
            {
                base.WriteFields(x);
                x.Add(new XAttribute("DayOfTheWeek", DayOfTheWeek), new XAttribute("DayOfTheWeekIndex", DayOfTheWeekIndex));
            }

            internal override void ReadFields(XElement x)
            {
                base.ReadFields(x);
                DayOfTheWeek = Attr(x, "DayOfTheWeek", DayOfTheWeek.Day);
                DayOfTheWeekIndex = Attr(x, "DayOfTheWeekIndex", DayOfTheWeekIndex.First);
            }
        }

        public sealed class YearlyPattern : Recurrence
        {
            public Month Month { get; set; }
            /// <summary>
            /// Any value is accepted, and 0 or less means the day of StartDate. EWS throws
            /// ArgumentOutOfRangeException for a day outside 1 to 31.
            /// </summary>
            public int DayOfMonth { get; set; }

            internal override IEnumerable<DateTime> Candidates()
            {
                for (int y = StartDate.Year; y <= DateTime.MaxValue.Year - 1; y++)
                {
                    var d = Clamp(y, Month > 0 ? (int)Month : StartDate.Month, DayOfMonth > 0 ? DayOfMonth : StartDate.Day);
                    if (d >= StartDate.Date) yield return d;
                }
            }

            internal override void WriteFields(XElement x) { x.Add(new XAttribute("Month", Month), new XAttribute("DayOfMonth", DayOfMonth)); }
            internal override void ReadFields(XElement x) { Month = Attr(x, "Month", (Month)0); DayOfMonth = Attr(x, "DayOfMonth", 0); }
        }

        public sealed class RelativeYearlyPattern : Recurrence
        {
            public Month Month { get; set; }
            public DayOfTheWeek DayOfTheWeek { get; set; }
            public DayOfTheWeekIndex DayOfTheWeekIndex { get; set; }

            internal override IEnumerable<DateTime> Candidates()
            {
                for (int y = StartDate.Year; y <= DateTime.MaxValue.Year - 1; y++)
                {
                    var d = Nth(y, Month > 0 ? (int)Month : StartDate.Month, DayOfTheWeek, DayOfTheWeekIndex);
                    if (d >= StartDate.Date) yield return d;
                }
            }

            internal override void WriteFields(XElement x)
            {
                x.Add(new XAttribute("Month", Month), new XAttribute("DayOfTheWeek", DayOfTheWeek), new XAttribute("DayOfTheWeekIndex", DayOfTheWeekIndex));
            }

            internal override void ReadFields(XElement x)
            {
                Month = Attr(x, "Month", (Month)0);
                DayOfTheWeek = Attr(x, "DayOfTheWeek", DayOfTheWeek.Day);
                DayOfTheWeekIndex = Attr(x, "DayOfTheWeekIndex", DayOfTheWeekIndex.First);
            }
        }
    }

    /// <summary>Days of a weekly pattern. ToString lists the day names, which the callers search as text.</summary>
    public sealed class DaysOfTheWeekCollection : IEnumerable<DayOfTheWeek>
    {
        private readonly List<DayOfTheWeek> days = new List<DayOfTheWeek>();
        public int Count { get { return days.Count; } }
        public DayOfTheWeek this[int index] { get { return days[index]; } }
        public void Add(DayOfTheWeek day) { if (!days.Contains(day)) days.Add(day); }
        public void Clear() { days.Clear(); }
        public IEnumerator<DayOfTheWeek> GetEnumerator() { return days.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        public override string ToString() { return string.Join(",", days); }
    }

    public sealed class OccurrenceInfo
    {
        internal OccurrenceInfo(ItemId itemId, DateTime start, DateTime end, DateTime originalStart)
        {
            ItemId = itemId; Start = start; End = end; OriginalStart = originalStart;
        }
        public ItemId ItemId { get; private set; }
        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }
        public DateTime OriginalStart { get; private set; }
    }

    public sealed class DeletedOccurrenceInfo
    {
        internal DeletedOccurrenceInfo(DateTime originalStart) { OriginalStart = originalStart; }
        public DateTime OriginalStart { get; private set; }
    }

    public sealed class OccurrenceInfoCollection : IEnumerable<OccurrenceInfo>
    {
        private readonly List<OccurrenceInfo> items;
        internal OccurrenceInfoCollection(IEnumerable<OccurrenceInfo> items) { this.items = items.ToList(); }
        public int Count { get { return items.Count; } }
        public OccurrenceInfo this[int index] { get { return items[index]; } }
        public IEnumerator<OccurrenceInfo> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public sealed class DeletedOccurrenceInfoCollection : IEnumerable<DeletedOccurrenceInfo>
    {
        private readonly List<DeletedOccurrenceInfo> items;
        internal DeletedOccurrenceInfoCollection(IEnumerable<DeletedOccurrenceInfo> items) { this.items = items.ToList(); }
        public int Count { get { return items.Count; } }
        public DeletedOccurrenceInfo this[int index] { get { return items[index]; } }
        public IEnumerator<DeletedOccurrenceInfo> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
