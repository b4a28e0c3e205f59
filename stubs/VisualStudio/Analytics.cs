// Part of the Visual Studio stand-in: the analytics (telemetry) service, a plain stand-in that
// records what is sent to it and sends nothing anywhere.
namespace VisualStudioStandIn
{
    using System;
    using System.Collections.Generic;
    using Telerik.Reporting.Interfaces;

    internal class Analytics : IAnalytics
    {
        /// <summary>Each call as "Method: arguments".</summary>
        public readonly List<string> Sent = new List<string>();

        private void Record(string call)
        {
            lock (this.Sent)
            {
                this.Sent.Add(call);
            }
        }

        public void TrackException(Exception exception) { this.Record("TrackException: " + exception.Message); }

        public void TrackException(string errorDetails) { this.Record("TrackException: " + errorDetails); }

        public void TrackFeature(string feature, string property) { this.Record("TrackFeature: " + feature + ": " + property); }

        public void TrackSuccessRate(string featureName, bool success) { this.Record("TrackSuccessRate: " + featureName + ": " + success); }

        public void TrackFeatureStart(string featureName) { this.Record("TrackFeatureStart: " + featureName); }

        public void TrackFeatureStop(string featureName) { this.Record("TrackFeatureStop: " + featureName); }

        public void TrackFeatureCancel(string featureName) { this.Record("TrackFeatureCancel: " + featureName); }

        public void TrackFeatureValue(string featureName, long trackedValue) { this.Record("TrackFeatureValue: " + featureName + ": " + trackedValue); }
    }
}
