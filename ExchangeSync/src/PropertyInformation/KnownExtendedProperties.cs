using System.Xml.Serialization;

namespace ExchangeSync.PropertyInformation
{
    /// <summary>
    /// This is a Singleton Class that can contain no Instance, One instance, or Multiple Instances of the KnownExtendedProperties.
    /// </summary>
    public partial class KnownExtendedProperties
    {
        /// <summary>
        /// Static holder for the shared instance; starts null until something assigns it.
        /// </summary>
        private static KnownExtendedProperties ThisInstance;

    }
}
