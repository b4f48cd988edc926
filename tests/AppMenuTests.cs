/*
 * Drives the menu scene through its frame loop. The scene tests clear the scene's roots, add a
 * MainManager and run frames, then find dialogs on the Canvas by their clone names and click their
 * buttons. They set Preferences fields before the start, because the first frame decides from them
 * which dialog to show. Results are checked in Preferences, PlayerPrefs, ObscuredPrefs and the
 * system copy buffer. The last four tests use HistoryBuffer, NumberEntry and CoordinateClipboard
 * directly, without starting the scene.
 */
using System;
using System.Globalization;
using System.IO;
using Algorithm;
using CodeStage.AntiCheat.Storage;
using InterfaceClass;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    // The menu scene (MainManager) and its dialogs on the engine stand-in. The engine and the app keep their
    // state in statics, so these tests run one at a time, with the app's data in a temporary folder.
    [Collection("Engine")]
    public class AppMenuTests
    {
        /// <summary>
        /// The variable is set only when it is empty, so a folder chosen by the runner, or by the
        /// same constructor in ScreenSettingsTests, is kept. The GUID in "N" format gives each run
        /// its own folder: "levelling-tests-" followed by 32 hex digits.
        /// </summary>
        static AppMenuTests()
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("LEVELLING_DATA")))
            {
                Environment.SetEnvironmentVariable("LEVELLING_DATA", Path.Combine(Path.GetTempPath(), "levelling-tests-" + Guid.NewGuid().ToString("N")));
            }
        }

        // Starts the menu scene as the host does, on an empty scene, and runs its first frame (Start).
        static void StartMenu()
        {
            // Destroy takes effect at the end of a frame, so one frame is run before the new
            // MainManager is added; otherwise old roots would still be in the scene beside it.
            foreach (GameObject root in EngineLoop.Roots)
            {
                Object.Destroy(root);
            }
            EngineLoop.RunFrame();
            new GameObject("MainManager").AddComponent(typeof(MainManager));
            EngineLoop.RunFrame();
        }

        // The dialog of that prefab on the canvas, or null.
        static Transform Dialog(string name)
        {
            // Instantiated prefabs get a "(Clone)" suffix, so a dialog is matched by that exact
            // name among the Canvas's direct children only, and the first match wins. If no Canvas
            // object exists, Find returns null and this line throws instead of returning null.
            Transform canvas = GameObject.Find("Canvas").transform;
            for (int i = 0; i < canvas.childCount; i++)
            {
                if (canvas.GetChild(i).name == name + "(Clone)")
                {
                    return canvas.GetChild(i);
                }
            }
            return null;
        }

        /// <summary>
        /// The listeners are invoked directly, and one frame is then run so that destroyed dialogs
        /// are gone before the caller asserts. A button without a Button component throws a
        /// NullReferenceException here.
        /// </summary>
        static void Click(Transform button)
        {
            button.GetComponent<Button>().onClick.Invoke();
            EngineLoop.RunFrame();
        }

        [Fact]
        public void FirstStartAsksForPrivacyConsentAndKeepsTheAnswer()
        {
            // The flag is reset first, so the consent MessageDialog appears whatever an earlier
            // test left in this static. If the dialog is missing, the Find on null below throws.
            Preferences.isAgreePrivacyPolicy = false;
            StartMenu();
            Click(Dialog("MessageDialog").Find("ConfirmButton"));
            Assert.Null(Dialog("MessageDialog"));
            Assert.True(Preferences.isAgreePrivacyPolicy);
            // The answer is stored as the text "True", the string form of a true bool, under a key
            // taken from StringDecoder.dgz.
            Assert.Equal("True", PlayerPrefs.GetString(StringDecoder.dgz("")));
            StartMenu();
            Assert.Null(Dialog("MessageDialog"));
        }

        [Fact]
        public void DecliningThePrivacyPolicyIsNotTakenAsConsent()
        {
            Preferences.isAgreePrivacyPolicy = false;
            StartMenu();
            // Cancel closes the dialog but leaves the flag false, so the next start sees the same
            // state as a first start.
            Click(Dialog("MessageDialog").Find("CancelButton"));
            Assert.Null(Dialog("MessageDialog"));
            Assert.False(Preferences.isAgreePrivacyPolicy);
            StartMenu();
            Assert.NotNull(Dialog("MessageDialog"));    // asked again at the next start
        }

        [Fact]
        public void UpdateCheckFailsQuietlyWithoutANetwork()
        {
            Preferences.isAgreePrivacyPolicy = false;
            StartMenu();
            // Console output is captured so that the logged request error can be checked. The
            // original writers are restored in finally, so a throwing frame cannot leave later
            // tests writing into these StringWriters.
            TextWriter console = Console.Out, errors = Console.Error;
            StringWriter log = new StringWriter(), thrown = new StringWriter();
            Console.SetOut(log);
            Console.SetError(thrown);
            try
            {
                Click(Dialog("MessageDialog").Find("ConfirmButton"));    // agreeing starts the check, 2 s later
                DateTime giveUp = DateTime.Now.AddSeconds(20);    // the request runs in the background
                // Frames are run until no work is pending or 20 seconds pass. Both the 2 s delay
                // and the background request need frames to advance, and the deadline stops a
                // hanging request from blocking the test forever.
                while (EngineLoop.HasPendingWork && DateTime.Now < giveUp)
                {
                    EngineLoop.RunFrame();
                }
            }
            finally
            {
                Console.SetOut(console);
                Console.SetError(errors);
            }
            // Only the deadline ends the loop with work still pending, so this assertion tells a
            // timeout apart from completion.
            Assert.False(EngineLoop.HasPendingWork);
            Assert.NotEqual("", log.ToString().Trim());    // the request's error, logged
            // An empty error stream means no exception escaped the frames. The normal log only has
            // to be non-empty.
            Assert.Equal("", thrown.ToString());
            Assert.Null(Dialog("MessageDialog"));    // no update dialog
        }

        [Fact]
        public void ActivationCodeEntryRefusesAWrongCodeAndLocksAfterThreeTries()
        {
            // With consent already given, the start shows no MessageDialog, which leaves
            // ConfirmDialog as the only dialog the loop looks for.
            Preferences.isAgreePrivacyPolicy = true;
            StartMenu();
            string lockKey = StringDecoder.cnp("");
            // A date four days back lies outside the three-day window checked below, so the first
            // attempts are not refused as already locked.
            ObscuredPrefs.SetString(lockKey, DateTime.Now.AddDays(-4).ToString());    // an earlier lock has run out
            for (int attempt = 1; attempt <= 3; attempt++)
            {
                MainManager.mainManager.ShowCopyKeyDialog();
                Transform dialog = Dialog("ConfirmDialog");
                dialog.Find("Input").GetComponent<InputField>().text = "12-3456-78";
                Click(dialog.Find("ConfirmButton"));
                Assert.Null(Dialog("ConfirmDialog"));
                Assert.False(Preferences.isSeniorAccount);
                // The date is written with ToString and read with Parse, both in the current
                // culture, so it round-trips. The first two wrong codes must leave it at least 3
                // days old, and the third must make it newer. For example, after try 1 the date is
                // still 4 days back; 4 < 3 is false, which matches attempt == 3 being false.
                bool locked = (DateTime.Now - DateTime.Parse(ObscuredPrefs.GetString(lockKey, ""))).TotalDays < 3;
                Assert.Equal(attempt == 3, locked);
            }
        }

        [Fact]
        public void HistoryBufferRecallsEntriesNewestFirstAndDropsTheOldest()
        {
            // Trace with capacity 3: after 1.5, 2.5 and 3.5 the buffer is full. Submitting 1.5
            // again moves the existing entry to the newest end, giving 2.5$3.5$1.5, and 4.5 then
            // pushes out 2.5. ToString joins the entries oldest first with $.
            HistoryBuffer history = new HistoryBuffer(3);
            foreach (string entry in new[] { "1.5", "2.5", "3.5", "1.5", "4.5" })
            {
                history.ReplaceCurrent(entry);
                history.SubmitEntry();
            }
            Assert.Equal("3.5$1.5$4.5", history.ToString());    // 1.5 moved up, then 2.5 dropped
            // Recall starts from the newest entry. Moving forward past the newest entry returns
            // the text that was set before the first MovePrevious.
            history.ReplaceCurrent("9");
            Assert.Equal("4.5", history.MovePrevious());
            Assert.Equal("1.5", history.MovePrevious());
            Assert.Equal("4.5", history.MoveNext());
            Assert.Equal("9", history.MoveNext());    // back to the text being typed
        }

        [Fact]
        public void HistoryBufferStoresAnEditedEntryAsNewAndKeepsTheOriginal()
        {
            // With capacity 5, ToString writes every slot, so the two empty slots show as the
            // trailing "$$". Editing the recalled b adds bxy as a new entry and leaves b in place.
            // Recalling bxy and submitting it unchanged adds no duplicate.
            HistoryBuffer history = new HistoryBuffer(5);
            foreach (string entry in new[] { "a", "b" })
            {
                history.ReplaceCurrent(entry);
                history.SubmitEntry();
            }
            history.MovePrevious();
            history.ReplaceCurrent("bx");    // typed key by key
            history.ReplaceCurrent("bxy");
            history.SubmitEntry();
            Assert.Equal("a$b$bxy$$", history.ToString());
            history.MovePrevious();
            history.ReplaceCurrent("bxy");    // recalled and submitted unchanged: stays the newest
            history.SubmitEntry();
            Assert.Equal("a$b$bxy$$", history.ToString());
        }

        [Fact]
        public void NumberEntryBuildsNumbersKeyByKey()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");    // the keypad's point stays the decimal point
            try
            {
                NumberEntry entry = new NumberEntry();
                // PressKey returns the current text, so the call after this loop shows what the
                // six keys built.
                foreach (char key in "12.5s5")
                {
                    entry.PressKey(key);
                }
                Assert.Equal("12.5", entry.PressKey('.'));    // one decimal point only
                Assert.True(entry.TryGetValue(out double value));
                Assert.Equal(12.5, value);
                // The exponent scales the quotient, not the divisor alone: -3/4 = -0.75, and E2
                // gives -0.75 × 100 = -75. Reading 4E2 as 400 would give -0.0075.
                Assert.True(NumberEntry.TryEvaluateText("-3/4E2", out value));
                Assert.Equal(-75.0, value);
                // Under de-DE the points are still read as decimal points: 1.5/0.5 = 3.
                Assert.True(NumberEntry.TryEvaluateText("1.5/0.5", out value));
                Assert.Equal(3.0, value);
                // A trailing operator makes the text fail, and the out value is then 1E-08 rather
                // than 0, so callers must check the returned bool.
                Assert.False(NumberEntry.TryEvaluateText("1/", out value));
                Assert.Equal(1E-08, value);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CoordinateClipboardCopiesPointsAndCoordinatesAsText()
        {
            // DistanceFlag is set before any point is turned into text.
            Preferences.DistanceFlag = true;
            Point3D kept = new Point3D(1.5, 2, 3);
            CoordinateClipboard.Point = kept;
            Assert.Same(kept, CoordinateClipboard.GetPoint());
            // The Point setter keeps the object itself and puts its text on the system copy
            // buffer. That text is the coordinates joined by underscores, with 2.0 printed as 2,
            // followed by a suffix from StringDecoder.can.
            Assert.Equal("1.5_2_3" + StringDecoder.can("k4Cz"), GUIUtility.systemCopyBuffer);
            CoordinateClipboard.SetLastPoint(new Point3D(4, 5, 6));
            Assert.Equal("4_5_6" + StringDecoder.can("k4Cz"), GUIUtility.systemCopyBuffer);
            Assert.Equal("7_8_9" + StringDecoder.can("k4Cz"), new Point3D(7, 8, 9).ToString());    // its own point, not the clipboard's
            // A Coordinate is copied in another form, with x and y in parentheses separated by a
            // comma, for example (10.25,-3).
            CoordinateClipboard.Coordinate = new Coordinate(10.25, -3);
            Assert.Equal("(10.25,-3)", GUIUtility.systemCopyBuffer);
            Assert.Equal(10.25, CoordinateClipboard.GetCoordinate().x);
        }
    }
}
