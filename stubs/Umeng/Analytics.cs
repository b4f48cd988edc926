// Stand-in for Umeng.Analytics (usage analytics): each event is written to the console, nothing is sent.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void bby(string eventId)
        {
            Console.WriteLine("[Analytics] " + eventId);
        }

        public static void TrackEvent(string eventId)
        {
            Console.WriteLine("[Analytics] " + eventId);
        }

        public static void StartCustomEvent(string eventId)
        {
            Console.WriteLine("[Analytics] " + eventId);
        }
    }
}
