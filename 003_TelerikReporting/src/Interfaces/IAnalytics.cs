using System;

namespace Telerik.Reporting.Interfaces
{
    /// <summary>
    /// Telemetry sink for exceptions, feature usage, feature timing and success rates.
    /// </summary>
    interface IAnalytics
    {
        void TrackException(Exception exception);
        void TrackException(string errorDetails);
        void TrackFeature(string feature, string property);
        void TrackSuccessRate(string featureName, bool success);
        /// <summary>
        /// Start, stop and cancel take the same feature name, which pairs the calls.
        /// </summary>
        void TrackFeatureStart(string featureName);
        void TrackFeatureStop(string featureName);
        void TrackFeatureCancel(string featureName);
        void TrackFeatureValue(string featureName, long trackedValue);
    }
}
