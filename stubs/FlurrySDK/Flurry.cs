// Stand-in for the Flurry analytics SDK (namespace FlurrySDK), an analytics service: it prints
// what it is asked to start and log, and reports nothing back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FlurrySDK
{
    public class Flurry
    {
        public enum LogLevel
        {
            VERBOSE,
        }

        public enum EventRecordStatus
        {
            FlurryEventRecorded,
        }

        public class Builder
        {
            public Builder WithCrashReporting(bool crashReporting)
            {
                return this;
            }

            public Builder WithLogEnabled(bool enableLog)
            {
                return this;
            }

            public Builder WithLogLevel(LogLevel logLevel)
            {
                return this;
            }

            public void Build(string apiKey)
            {
                Console.WriteLine("Flurry.Build(" + apiKey + ")");
            }
        }

        public static string GetAgentVersion()
        {
            return null;
        }

        public static string GetReleaseVersion()
        {
            return null;
        }

        public static void SetReportLocation(bool reportLocation)
        {
        }

        public static EventRecordStatus LogEvent(string eventId)
        {
            return LogEvent(eventId, new Dictionary<string, string>(), false);
        }

        public static EventRecordStatus LogEvent(string eventId, IDictionary<string, string> parameters, bool timed)
        {
            Console.WriteLine("Flurry.LogEvent(" + eventId + ", {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}, " + timed + ")");
            return EventRecordStatus.FlurryEventRecorded;
        }

        public static void EndTimedEvent(string eventId)
        {
        }
    }
}
