/*
 * Contract for an exclusion period: a day count, start and stop text, and a read-only date-time
 * text.
 */
namespace Shared.BL.SOLLETOR
{
    public interface ISolletorSettingExclusion
    {
        int ExclusionDays { get; set; }

        string ExclusionStart { get; set; }

        string ExclusionStop { get; set; }

        string DateAndTime { get; } // read only
    }
}
