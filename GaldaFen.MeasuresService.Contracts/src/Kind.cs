/*
 * Lists the kinds a measure description can have; members serialize by name, so renaming one
 * breaks clients.
 */
using System.Runtime.Serialization;

namespace GaldaFen.MeasuresService.Contracts
{
    [DataContract]
    public enum Kind
    {
        [EnumMember]
        Actual,
        [EnumMember]
        Planned,
        [EnumMember]
        OptimisticBudget,
        [EnumMember]
        Overview
    }
}
