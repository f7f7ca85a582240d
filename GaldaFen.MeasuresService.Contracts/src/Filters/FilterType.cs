/*
 * Names the kinds of filter; each member serializes by name, so renaming one changes the wire
 * contract.
 */
using System.Runtime.Serialization;

namespace GaldaFen.MeasuresService.Contracts.Filters
{
    [DataContract]
    public enum FilterType
    {
        [EnumMember]
        Measures,
        [EnumMember]
        Regions,
        [EnumMember]
        Sites,
        [EnumMember]
        StockLocations,
        [EnumMember]
        StockTypes,
        [EnumMember]
        Teams,
        [EnumMember]
        TeamCountries,
    }
}
