/*
 * Tests the DataPoint extension accessors, which store values under dimension names and read them
 * back, and the helpers that merge coordinate sequences and parse a quoted Guid list. Each
 * accessor is checked on the value it was set with, on a missing value and, where the code
 * tolerates it, on a malformed stored value.
 */
using System;
using System.Linq;
using DraririxKernel.Dataspace;
using GaldaFen.DataCollector.Extensions;
using Xunit;

namespace GaldaFen.Tests
{
    public class DataCollectorTests
    {
        private static readonly Guid First = new Guid("0b8e2f5c-6d1a-4c3e-9f7a-1d2e3f4a5b6c");
        private static readonly Guid Second = new Guid("7c6d5e4f-3a2b-4c1d-8e9f-0a1b2c3d4e5f");

        [Fact]
        public void FluentSettersReadBackUnderTheirDimensionNames()
        {
            var start = new DateTime(2026, 3, 1, 8, 0, 0);
            // Each setter returns the same DataPoint, so the calls chain and all six values end up
            // on one point.
            var dp = new DataPoint().Pid(First).Count(7).Revenue(12.5m).Company("ACME").StartTime(start).EventType(4L);

            Assert.Equal(First, dp.Pid());
            Assert.Equal(7, dp.Count());
            // Revenue has no typed getter here; reading it through the indexer with
            // DimensionNames.Revenue shows that the setter stored it under that dimension name.
            Assert.Equal(12.5m, (decimal)dp[DimensionNames.Revenue]);
            Assert.Equal("ACME", dp.Company());
            Assert.Equal(start, dp.StartTime());
            Assert.Equal(4L, dp.EventType());
            // UI was never set, so this pins that a missing value reads as 0 and does not throw.
            Assert.Equal(0, dp.UI());
            // A stored value that is not a Guid string reads as Guid.Empty instead of throwing.
            Assert.Equal(Guid.Empty, dp.Set(DimensionNames.CubeId, "not a guid").CubeId());
        }

        [Fact]
        public void CategoryIsReadFromEachStoredForm()
        {
            Assert.Equal(First, new DataPoint().Category(First).Category());
            Assert.Equal(First, new DataPoint().Set("CAT", First.ToString()).Category());
            // A JSON array string yields its first entry, which is Second here, not First.
            Assert.Equal(Second, new DataPoint().Set("CAT", "[\"" + Second + "\",\"" + First + "\"]").Category());
            Assert.Equal(Guid.Empty, new DataPoint().Category());
            Assert.Equal(Guid.Empty, new DataPoint().Set("CAT", string.Empty).Category());
            // The array setter follows the same rule: the first Guid given is the one read back.
            Assert.Equal(Second, new DataPoint().Category(new[] { Second, First }).Category());
        }

        [Fact]
        public void EventTypeRefusesABoxedInt()
        {
            // The value is a boxed int and EventType reads it as a long; unboxing an int as long
            // throws InvalidCastException.
            Assert.Throws<InvalidCastException>(() => new DataPoint().Set("ET", 4).EventType());
        }

        [Fact]
        public void ExtendGivesTheSecondSetPrecedenceAndKeepsTheFirstSetsOwnDimensionsAfter()
        {
            var sequence = new[] { new Coordinate("Region", "North"), new Coordinate("Site", "S1"), new Coordinate("Team", "Red") };
            var extendWith = new[] { new Coordinate("Team", "Blue"), new Coordinate("Site", null), new Coordinate("Stock", "A") };

            // extendWith comes first: Team=Blue replaces Red, Site's null value falls back to the
            // first set's S1, and Stock=A is added. Then Region=North follows as the first set's
            // own dimension.
            var result = sequence.Extend(extendWith).Select(c => c.Dimension + "=" + c.Value).ToArray();

            Assert.Equal(new[] { "Team=Blue", "Site=S1", "Stock=A", "Region=North" }, result);
        }

        [Fact]
        public void QuotedGuidListParsesInOrderAndRefusesABadEntry()
        {
            // The space after the comma is tolerated, and the Guids keep the order in which they
            // were written.
            Assert.Equal(new[] { First, Second }, ("[\"" + First + "\", \"" + Second + "\"]").ToGuidArray());
            // One bad entry fails the whole parse with FormatException; it is not skipped.
            Assert.Throws<FormatException>(() => ("[\"" + First + "\",\"nope\"]").ToGuidArray());
        }
    }
}
