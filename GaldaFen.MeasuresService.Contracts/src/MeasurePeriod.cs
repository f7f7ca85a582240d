/*
 * Time granularities from Second up to Year, numbered from zero in that order; data contract
 * serialization sends their names.
 */
using System.Runtime.Serialization;

namespace GaldaFen.MeasuresService.Contracts
{
    [DataContract]
    public enum MeasurePeriod
    {
        [EnumMember]
        Second,

        [EnumMember]
        Minute,

        [EnumMember]
        Hour,

        [EnumMember]
        Day,

        [EnumMember]
        Week,

        [EnumMember]
        Month,

        [EnumMember]
        Quarter,

        [EnumMember]
        Year
    }
}
