/*
 * Carries a request for measure series: a period, a time range, one or more measure names, and
 * optional dimensions and coordinates.
 */
using DraririxKernel.Dataspace;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace GaldaFen.MeasuresService.Contracts.Models.v1
{
    [DataContract]
    [ExcludeFromCodeCoverage]
    public class SeriesRequestModel
    {
        /// <summary>
        /// The nullable type keeps a missing period null so that Required rejects it, rather than
        /// defaulting to Second.
        /// </summary>
        [DataMember(IsRequired = true)]
        [Required]
        public MeasurePeriod? Period { get; set; }

        [DataMember(IsRequired = true)]
        [Required]
        public DateTime? From { get; set; }

        [DataMember(IsRequired = true)]
        [Required]
        public DateTime? To { get; set; }

        /// <summary>
        /// Required rejects null and MinLength(1) rejects an empty array.
        /// </summary>
        [MinLength(1)]
        [Required]
        [DataMember(IsRequired = true)]
        public string[] Measures { get; set; }

        [DataMember]
        public string[][] Dimensions { get; set; }
        [DataMember]
        public Coordinate[] Coordinates { get; set; }
    }
}
