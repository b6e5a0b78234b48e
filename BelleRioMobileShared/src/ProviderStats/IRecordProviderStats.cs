namespace BelleRio.Mobile.Shared.ProviderStats
{
    public interface IRecordProviderStats
    {
        /// <summary>
        /// Records a single statistic, for the specific provider.
        /// </summary>
        /// <param name="productKey">Product key.</param>
        /// <param name="statType">Stat type.</param>
        bool RecordSingleProviderStat (int productKey, ProviderStatType statType);
    }
}
