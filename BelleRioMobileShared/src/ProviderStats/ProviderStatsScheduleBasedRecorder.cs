/*
 * Implements the stats recorder interface by forwarding every call unchanged to the recorder it
 * wraps and returning that result. A null inner recorder is rejected at construction.
 */
using System;

namespace BelleRio.Mobile.Shared.ProviderStats
{
	public class ProviderStatsScheduleBasedRecorder : IRecordProviderStats
	{
		private readonly IRecordProviderStats _liveStatsRecorder;

		public ProviderStatsScheduleBasedRecorder(IRecordProviderStats liveStatsRecorder)
		{
            if (liveStatsRecorder == null)
            {
                throw new ArgumentNullException("liveStatsRecorder");
            }
            _liveStatsRecorder = liveStatsRecorder;
		}

		public bool RecordSingleProviderStat(int productKey, ProviderStatType statType)
		{
			return _liveStatsRecorder.RecordSingleProviderStat(productKey, statType);
		}
	}
}
