// Stand-in for SRDebugger.SRDebug (an in-app debug panel): Init and ShowDebugPanel write to the console.
using System;

namespace SRDebugger
{
    public static class SRDebug
    {
        public static DebugPanel Instance { get; private set; }

        public static void Init()
        {
            Instance = new DebugPanel();
            Console.WriteLine("[SRDebugger] ready");
        }
    }

    public sealed class DebugPanel
    {
        public void ShowDebugPanel(bool requireEntryCode)
        {
            Console.WriteLine("[SRDebugger] debug panel shown");
        }
    }
}
