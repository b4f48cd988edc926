/*
 * Checks that changing Preferences' decimals, rounding type and allowed value changes what
 * AngleMath and TraverseAdjustment use at once. The three old values are restored in finally, so
 * later tests in the same collection see the earlier settings. The static constructor gives
 * LEVELLING_DATA a fresh temporary folder unless it is already set.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Algorithm;
using InterfaceClass;
using Xunit;

namespace Tests
{
    // The screens' settings (Preferences) are the calculators' statics: a change made in the app reaches them.
    [Collection("Algorithm statics")]
    public class ScreenSettingsTests
    {
        static ScreenSettingsTests()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("LEVELLING_DATA")))
            {
                Environment.SetEnvironmentVariable("LEVELLING_DATA", Path.Combine(Path.GetTempPath(), "levelling-tests-" + Guid.NewGuid().ToString("N")));
            }
        }

        [Fact]
        public void SettingsChangeReachesTheCalculatorsStatics()
        {
            // With the invariant culture the formatted text uses a point, so "2.13" can be
            // compared as written.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            int decimals = Preferences.Decimal, rounding = Preferences.RoundingType;
            double allowed = Preferences.fh_allow;
            try
            {
                Preferences.Decimal = 2;
                Preferences.RoundingType = 1;
                Preferences.fh_allow = 30;
                // 2.125 is exact in binary, so with 2 decimals the result depends only on the
                // rounding type: 2.13 under type 1 and 2.12 under type 2.
                Assert.Equal("2.13", AngleMath.FormatRoundedDefault(2.125));
                Assert.Equal(30, TraverseAdjustment.fh_allow);
                Preferences.RoundingType = 2;
                Assert.Equal("2.12", AngleMath.FormatRoundedDefault(2.125));
            }
            finally
            {
                Preferences.Decimal = decimals;
                Preferences.RoundingType = rounding;
                Preferences.fh_allow = allowed;
            }
        }
    }
}
