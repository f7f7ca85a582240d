/*
 * Defines the string keys under which fields are stored on data points. DimensionNames derives
 * from DataFields, which derives from SystemFields. Because of that chain, every constant along it
 * can be reached as DimensionNames.X.
 */
using DraririxKernel.Repositories.DynamoDB;

namespace GaldaFen.DataCollector.Extensions
{
    public class DataFields : SystemFields
    {
        public const string EndTime = "ENDTIME";
        public const string CreatedDay = "CreatedDay";
        public const string StartTime = "STARTTIME";
        public const string Period = "PERIOD";
        public const string AsOfDate = "ASOFDATE";

        public const string Rank = "RANK";
    }

    /// <summary>
    /// Inheriting DataFields lets callers write DimensionNames.EndTime as well as
    /// DimensionNames.PID from one type.
    /// </summary>
    public class DimensionNames : DataFields
    {
        public const string UI = "UI";
        public const string PID = "PID";
        public const string ParentPID = "PARENTPID";
        public const string ProductType = "PT";
        public const string RecommendationIndex = "RecommendationIndex";
        public const string DisplayPosition = "POS";
        /// <summary>
        /// Some keys are aggregate expressions kept as text. The key is the whole string,
        /// parentheses included, and DataPointExtensions reads and writes these same literals.
        /// </summary>
        public const string Count = "COUNT()";
        public const string StartDate = "SD";
        public const string EventType = "ET";
        public const string Company = "COM";
        public const string Category = "CAT";
        public const string UserGroup = "UG";
        public const string UserCohorts = "UC";
        public const string CubeId = "CUBEID";
        public const string TimeStamp = "TS";

        /// <summary>
        /// The key text spells out the expression, so it must match character for character
        /// wherever it is used.
        /// </summary>
        public const string Revenue = "SUM(PRODUCTSQTY*PRODUCTPRICE)";
        public const string SumPurchaseQty = "SUM(PRODUCTSQTY)";
        public const string Grade = "GRADE";
        public const string RevenuePerClick = "REVENUEPERCLICK";
        public const string Et4PerClick = "ET4PERCLICK";
        public const string PaymentId = "PAYMENTID";
        public const string ParentPName = "PARENTPNAME";
        /// <summary>
        /// These lowercase sum(...) keys differ in case from the uppercase ones and are used
        /// exactly as written in DataPointExtensions.
        /// </summary>
        public const string TotalProductsPrice = "sum(TotalProductsPrice)";
        public const string TotalDeliveryCharge = "sum(TotalDeliveryCharge)";
        public const string TotalProductsQty = "sum(TotalProductsQty)";
        public const string InvoiceId = "INVOICEID";
        public const string ProductName = "PNAME";
        public const string Suppliers = "SUPPLIERS";
    }
}
