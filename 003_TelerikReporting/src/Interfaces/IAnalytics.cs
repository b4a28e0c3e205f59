/*
 * Declares usage-tracking calls: exceptions as objects or detail text, feature properties, success
 * flags, numeric values, and start, stop and cancel points keyed by feature name.
 */
using System;
using System.Runtime.InteropServices;

namespace Telerik.Reporting.Interfaces
{
    [Guid("6B1D3F0A-52C4-4E8B-9D27-1A4F8C3E7B90")]
    interface IAnalytics
    {
        void TrackException(Exception exception);
        void TrackException(string errorDetails);
        void TrackFeature(string feature, string property);
        void TrackSuccessRate(string featureName, bool success);
        void TrackFeatureStart(string featureName);
        void TrackFeatureStop(string featureName);
        void TrackFeatureCancel(string featureName);
        void TrackFeatureValue(string featureName, long trackedValue);
    }
}
