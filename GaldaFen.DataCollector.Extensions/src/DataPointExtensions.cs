/*
 * Adds typed read and write accessors to DataPoint, and most pairs use one fixed key that matches
 * a constant in DimensionNames. Setters store the value through the indexer and return the same
 * data point, so calls can be chained. Most numeric and text getters convert through Convert,
 * while the date getters and EventType unbox directly and so need the exact stored type. Category,
 * Pid, ParentPid and CubeId accept either a stored Guid or its text. Category also reads a stored
 * list through StringExtensions.ToGuidArray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DraririxKernel.Dataspace;
using Newtonsoft.Json.Linq;

namespace GaldaFen.DataCollector.Extensions
{
    public static class DataPointExtensions
    {
        /// <summary>
        /// This is a setter for any key, and it returns the same instance for chaining.
        /// </summary>
        public static DataPoint Set(this DataPoint dp, String dimension, Object value)
        {
            dp[dimension] = value;
            return dp;
        }

        /// <summary>
        /// Three stored shapes under CAT are accepted: a Guid, the text of a single Guid, or text
        /// containing quoted Guids. In the last case the first quoted Guid is returned.
        /// </summary>
        public static Guid Category(this DataPoint dp)
        {
            Guid guid;
            if (dp["CAT"] is Guid)
            {
                return (Guid)dp["CAT"];
            }

            // Convert.ToString turns a null value into an empty string, which the next line maps
            // to Guid.Empty.
            var cats = Convert.ToString(dp["CAT"]);
            if (String.IsNullOrEmpty(cats)) return Guid.Empty;

            if (Guid.TryParse(cats, out guid)) return guid;

            // Example: a stored JArray of g1 and g2 converts to text with both Guids quoted,
            // TryParse fails, and ToGuidArray yields g1. Text with no quoted part gives an empty
            // array, and indexing it throws.
            return cats.ToGuidArray()[0];
        }

        public static DataPoint Category(this DataPoint dp, Guid guid)
        {
            dp["CAT"] = guid;
            return dp;
        }

        /// <summary>
        /// Guid.Parse makes this throw on null or malformed text, unlike the lenient getter.
        /// </summary>
        public static DataPoint Category(this DataPoint dp, String guid)
        {
            return dp.Category(Guid.Parse(guid));
        }

        /// <summary>
        /// Stores the collection as a JSON array under CAT. The getter then reaches it through
        /// Convert.ToString and the quoted-list path.
        /// </summary>
        public static DataPoint Category(this DataPoint dp, IEnumerable<Guid> guids)
        {
            dp["CAT"] = JArray.FromObject(guids);
            return dp;
        }


        /// <summary>
        /// Convert.ToInt64 returns 0 for a null value and also accepts numeric strings or other
        /// numeric types.
        /// </summary>
        public static long Count(this DataPoint dp)
        {
            return Convert.ToInt64(dp["COUNT()"]);
        }

        public static DataPoint Count(this DataPoint dp, long clickCount)
        {
            dp["COUNT()"] = clickCount;
            return dp;
        }

        public static long UI(this DataPoint dp)
        {
            return Convert.ToInt64(dp["UI"]);
        }

        public static DataPoint UI(this DataPoint dp, long ui)
        {
            dp["UI"] = ui;
            return dp;
        }

        /// <summary>
        /// The value goes through text so that a stored Guid and a stored Guid string both parse.
        /// Anything else, including null, yields Guid.Empty instead of throwing.
        /// </summary>
        public static Guid Pid(this DataPoint dp)
        {

            Guid guid;
            if (!Guid.TryParse(Convert.ToString(dp["PID"]), out guid))
                return Guid.Empty;

            return guid;
        }

        public static DataPoint Pid(this DataPoint dp, Guid guid)
        {
            dp["PID"] = guid;
            return dp;
        }

        /// <summary>
        /// The text is parsed before storing, so PID always holds a Guid. Malformed text throws
        /// FormatException.
        /// </summary>
        public static DataPoint Pid(this DataPoint dp, String guid)
        {
            dp["PID"] = Guid.Parse(guid);
            return dp;
        }

        /// <summary>
        /// Parsing here is as lenient as in Pid, applied to the PARENTPID key.
        /// </summary>
        public static Guid ParentPid(this DataPoint dp)
        {

            Guid guid;
            if (!Guid.TryParse(Convert.ToString(dp["PARENTPID"]), out guid))
                return Guid.Empty;

            return guid;
        }

        public static DataPoint ParentPid(this DataPoint dp, Guid guid)
        {

            dp["PARENTPID"] = guid;
            return dp;
        }

        public static DataPoint ParentPid(this DataPoint dp, String guid)
        {

            dp["PARENTPID"] = Guid.Parse(guid);
            return dp;
        }

        /// <summary>
        /// Parsing here is as lenient as in Pid. The only setter takes a Guid, not text.
        /// </summary>
        public static Guid CubeId(this DataPoint dp)
        {

            Guid guid;
            if (!Guid.TryParse(Convert.ToString(dp["CUBEID"]), out guid))
                return Guid.Empty;

            return guid;
        }

        public static DataPoint CubeId(this DataPoint dp, Guid cubeId)
        {
            dp["CUBEID"] = cubeId;
            return dp;
        }

        /// <summary>
        /// A null value comes back as an empty string.
        /// </summary>
        public static string Pos(this DataPoint dp)
        {
            return Convert.ToString(dp["POS"]);
        }

        public static DataPoint Pos(this DataPoint dp, string pos)
        {

            dp["POS"] = pos;

            return dp;
        }

        public static long ProductType(this DataPoint dp)
        {
            return Convert.ToInt64(dp["PT"]);
        }

        public static DataPoint ProductType(this DataPoint dp, long productType)
        {

            dp["PT"] = productType;
            return dp;
        }

        /// <summary>
        /// Convert.ToDecimal gives 0 for null and parses numeric strings using the current culture.
        /// </summary>
        public static decimal RecommendationIndex(this DataPoint dp)
        {
            return Convert.ToDecimal(dp["RecommendationIndex"]);
        }

        public static DataPoint RecommendationIndex(this DataPoint dp, decimal index)
        {

            dp["RecommendationIndex"] = index;

            return dp;
        }

        /// <summary>
        /// The key is the aggregate expression text itself, matching DimensionNames.Revenue.
        /// </summary>
        public static decimal Revenue(this DataPoint dp)
        {
            return Convert.ToDecimal(dp["SUM(PRODUCTSQTY*PRODUCTPRICE)"]);
        }

        public static DataPoint Revenue(this DataPoint dp, decimal revenue)
        {

            dp["SUM(PRODUCTSQTY*PRODUCTPRICE)"] = revenue;

            return dp;
        }

        public static decimal RevenuePerClick(this DataPoint dp)
        {
            return Convert.ToDecimal(dp["REVENUEPERCLICK"]);
        }

        public static DataPoint RevenuePerClick(this DataPoint dp, decimal revenuePerClick)
        {

            dp["REVENUEPERCLICK"] = revenuePerClick;

            return dp;
        }

        public static decimal Et4PerClick(this DataPoint dp)
        {
            return Convert.ToDecimal(dp["ET4PERCLICK"]);
        }

        public static DataPoint Et4PerClick(this DataPoint dp, decimal et4PerClick)
        {

            dp["ET4PERCLICK"] = et4PerClick;

            return dp;
        }

        public static decimal Grade(this DataPoint dp)
        {
            return Convert.ToDecimal(dp["GRADE"]);
        }

        public static DataPoint Grade(this DataPoint dp, decimal grade)
        {

            dp["GRADE"] = grade;

            return dp;
        }

        /// <summary>
        /// Convert.ToInt64 rounds a stored decimal or double to the nearest whole number; it does
        /// not truncate.
        /// </summary>
        public static long SumPurchaseQty(this DataPoint dp)
        {
            return Convert.ToInt64(dp["SUM(PRODUCTSQTY)"]);
        }

        public static DataPoint SumPurchaseQty(this DataPoint dp, long sumPurchaseQty)
        {

            dp["SUM(PRODUCTSQTY)"] = sumPurchaseQty;

            return dp;
        }
        /// <summary>
        /// The params array reference is stored under UC, so later changes to an array the caller
        /// passed in show through.
        /// </summary>
        public static DataPoint UserCohorts(this DataPoint dp, params Guid[] userCohort)
        {
            dp["UC"] = userCohort;
            return dp;
        }


        public static DataPoint UserCohorts(this DataPoint dp, params String[] userCohort)
        {
            // A null array, as opposed to an empty one, is passed on as null, so UC becomes null.
            // Any malformed element throws FormatException before anything is stored.
            var userCohortArr = userCohort != null ? userCohort.Select(Guid.Parse).ToArray() : null;

            // This resolves to the Guid[] overload because userCohortArr is typed Guid[].
            return dp.UserCohorts(userCohortArr);
        }

        public static string UserGroup(this DataPoint dp)
        {
            return Convert.ToString(dp["UG"]);
        }

        public static DataPoint UserGroup(this DataPoint dp, string userGroup)
        {
            dp["UG"] = userGroup;
            return dp;
        }

        public static String Company(this DataPoint dp)
        {
            return Convert.ToString(dp["COM"]);
        }

        public static DataPoint Company(this DataPoint dp, String company)
        {
            dp["COM"] = company;
            return dp;
        }

        /// <summary>
        /// The value is unboxed directly. A null value throws NullReferenceException, and anything
        /// but a boxed DateTime throws InvalidCastException.
        /// </summary>
        public static DateTime StartTime(this DataPoint dp)
        {
            return (DateTime)dp["STARTTIME"];
        }

        public static DataPoint StartTime(this DataPoint dp, DateTime value)
        {
            dp["STARTTIME"] = value;
            return dp;
        }

        public static DateTime EndTime(this DataPoint dp)
        {
            return (DateTime)dp["ENDTIME"];
        }

        public static DataPoint EndTime(this DataPoint dp, DateTime value)
        {
            dp["ENDTIME"] = value;
            return dp;
        }

        /// <summary>
        /// Unboxing here is as strict as in StartTime, under the CREATEDDATE key.
        /// </summary>
        public static DateTime CreatedDate(this DataPoint dp)
        {
            return (DateTime)dp["CREATEDDATE"];
        }

        public static DataPoint CreatedDate(this DataPoint dp, DateTime value)
        {
            dp["CREATEDDATE"] = value;
            return dp;
        }

        public static long EventType(this DataPoint dp)
        {
            // Unlike the other long getters, this one unboxes. A stored int or string throws
            // InvalidCastException, so only a boxed long, as the setter writes, is accepted.
            return (long)dp["ET"];
        }

        public static DataPoint EventType(this DataPoint dp, long et)
        {
            dp["ET"] = et;
            return dp;
        }

        public static long PaymentId(this DataPoint dp)
        {
            return Convert.ToInt64(dp["PAYMENTID"]);
        }

        public static DataPoint PaymentId(this DataPoint dp, long paymentId)
        {
            dp["PAYMENTID"] = paymentId;
            return dp;
        }

        public static long InvoiceId(this DataPoint dp)
        {
            return Convert.ToInt64(dp["INVOICEID"]);
        }

        public static DataPoint InvoiceId(this DataPoint dp, long invoiceId)
        {
            dp["INVOICEID"] = invoiceId;
            return dp;
        }

        public static string ParentPName(this DataPoint dp)
        {
            return Convert.ToString(dp["PARENTPNAME"]);
        }

        public static DataPoint ParentPName(this DataPoint dp, string parentPName)
        {
            dp["PARENTPNAME"] = parentPName;
            return dp;
        }

        public static string ProductName(this DataPoint dp)
        {
            return Convert.ToString(dp["PNAME"]);
        }

        public static DataPoint ProductName(this DataPoint dp, string productName)
        {
            dp["PNAME"] = productName;
            return dp;
        }

        /// <summary>
        /// Convert.ToDecimal returns 0 when the value is null.
        /// </summary>
        public static decimal TotalDeliveryCharge(this DataPoint dp)
        {
            return Convert.ToDecimal(dp["sum(TotalDeliveryCharge)"]);
        }

        public static DataPoint TotalDeliveryCharge(this DataPoint dp, decimal value)
        {
            dp["sum(TotalDeliveryCharge)"] = value;
            return dp;
        }

        public static decimal TotalProductsPrice(this DataPoint dp)
        {
            return Convert.ToDecimal(dp["sum(TotalProductsPrice)"]);
        }

        public static DataPoint TotalProductsPrice(this DataPoint dp, decimal value)
        {
            dp["sum(TotalProductsPrice)"] = value;
            return dp;
        }

        /// <summary>
        /// Values go through Convert, so a stored numeric string such as "12" reads as 12.
        /// </summary>
        public static long TotalProductsQty(this DataPoint dp)
        {
            return Convert.ToInt64(dp["sum(TotalProductsQty)"]);
        }

        public static DataPoint TotalProductsQty(this DataPoint dp, long value)
        {
            dp["sum(TotalProductsQty)"] = value;
            return dp;
        }
    }
}
