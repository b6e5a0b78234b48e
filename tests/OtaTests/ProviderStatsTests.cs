/*
 * Tests the stats recorders against the shared DMS server: the HTTP recorder's request URL and its
 * argument checks, and the schedule-based recorder passing a stat on to another
 * IRecordProviderStats.
 */
using System;
using BelleRio.Mobile.Shared.ProviderStats;
using Xunit;

namespace BelleRio.Mobile.Shared.OtaTests
{
    [Collection("DmsServer")]
    public class ProviderStatsTests
    {
        private readonly DmsServerFixture _dms;

        public ProviderStatsTests(DmsServerFixture dms)
        {
            _dms = dms;
        }

        [Fact]
        public void A_stat_is_sent_to_the_stats_host()
        {
            // stats.example is reached through the proxy set by the fixture, so its requests
            // arrive at the local server.
            var recorder = new DMSProviderStatsRecorder(new Uri("http://stats.example/record.ashx"), "android");

            // More stats than the connection limit: each response must be closed to free its connection
            for (int key = 40; key <= 42; key++)
                recorder.RecordSingleProviderStat(key, ProviderStatType.ProductDetailsDisplayed);

            // Logged waits up to five seconds for each line, because requests may be logged after
            // the calls return.
            for (int key = 40; key <= 42; key++)
                Assert.True(_dms.Logged("GET http://stats.example/record.ashx?p=" + key + "&pr=VIEWED&c=android"));
        }

        [Fact]
        public void Bad_channel_or_stat_type_is_refused()
        {
            var recorder = new DMSProviderStatsRecorder(new Uri("http://stats.example/"), "android");

            // A stat type cast from 99 is refused as out of range, and a blank channel is refused
            // when the recorder is built.
            Assert.Throws<ArgumentOutOfRangeException>(() => recorder.RecordSingleProviderStat(1, (ProviderStatType)99));
            Assert.Throws<ArgumentException>(() => new DMSProviderStatsRecorder(new Uri("http://stats.example/"), " "));
        }

        private class Live : IRecordProviderStats
        {
            /// <summary>
            /// Keeps the last call as text so the test can see what was passed on.
            /// </summary>
            public string Recorded;
            public bool RecordSingleProviderStat(int productKey, ProviderStatType statType)
            {
                Recorded = productKey + " " + statType;
                return true;
            }
        }

        [Fact]
        public void The_schedule_based_recorder_records_through_the_live_recorder()
        {
            var live = new Live();

            // The schedule-based recorder returns true and hands key 8 and the stat type to the
            // live recorder unchanged.
            Assert.True(new ProviderStatsScheduleBasedRecorder(live).RecordSingleProviderStat(8, ProviderStatType.ProviderEmailed));
            Assert.Equal("8 ProviderEmailed", live.Recorded);
        }
    }
}
