/*
 * Tests drive the real Form1 by setting listBox1's SelectedIndex and pumping the message loop with
 * WaitFor until OutputTextBox shows the expected text. The static constructor puts HeldTimers in
 * as Rx's timer layer before any Rx timer exists. Each instance snapshots HeldTimers.Running, and
 * tests compare the count with it afterwards to show that a demo's periodic timers were disposed.
 * xUnit builds a new instance for each test, so every test gets its own shown form, and Dispose
 * clicks Stop before disposing it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.PlatformServices;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RxDemo.Tests
{
    /// <summary>
    /// Drives the real Form1 as Program.Main does: shows it, picks a row of listBox1 and pumps the
    /// message loop until the expected output appears.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// SplitAtRemovals counts and splits on this marker, so three removals split the output
        /// into four parts.
        /// </summary>
        const string Removed = " ****Removing an Observer***";
        readonly Form1 form = new Form1();
        readonly ListBox listBox1;
        readonly RichTextBox richTextBox1;
        readonly TextBox outputTextBox;
        readonly Button stopBton;
        /// <summary>
        /// Periodic timers running before the test, Rx's clock monitor among them.
        /// </summary>
        readonly int running = HeldTimers.Running;

        static Form1Tests()
        {
#pragma warning disable CS0618 // Rx's own way to change its timers, set before any Rx timer starts.
            // Only the concurrency layer is replaced: GetService hands every other service to the
            // wrapped provider. This must run before DefaultScheduler is first touched, or the
            // clock monitor would start on Rx's own timers and never be counted.
            PlatformEnlightenmentProvider.Current = new HeldTimers(PlatformEnlightenmentProvider.Current);
#pragma warning restore CS0618
            // The first default scheduler starts Rx's clock monitor, a periodic timer that stays.
            // Starting it here keeps it out of every test's own count.
            _ = DefaultScheduler.Instance;
        }

        /// <summary>
        /// Find searches child controls too, and [0] throws if a control with that name is missing.
        /// </summary>
        public Form1Tests()
        {
            // From src/bin/Debug, the program's ..\..\Data\ is src/Data.
            Environment.CurrentDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "..", "..", "..", "..", "..", "src", "bin", "Debug");
            this.form.Show();
            this.listBox1 = (ListBox)this.form.Controls.Find("listBox1", true)[0];
            this.richTextBox1 = (RichTextBox)this.form.Controls.Find("richTextBox1", true)[0];
            this.outputTextBox = (TextBox)this.form.Controls.Find("OutputTextBox", true)[0];
            this.stopBton = (Button)this.form.Controls.Find("StopBton", true)[0];
        }

        public void Dispose()
        {
            // Button.PerformClick does nothing while the button is disabled, so this only stops a
            // demo that is still running.
            this.stopBton.PerformClick();
            this.form.Dispose();
        }

        /// <summary>
        /// Pumps the message loop until the condition holds or the seconds pass.
        /// </summary>
        bool WaitFor(Func<bool> condition, double seconds)
        {
            // The deadline uses wall-clock time, so a 0.5 s wait pumps for about that long
            // whatever the condition does.
            var until = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < until)
            {
                // Each pass processes pending messages on this thread, so the form's handlers and
                // anything posted to its UI thread run between checks.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // The condition is checked once more, so a condition that becomes true right at the
            // deadline still counts.
            return condition();
        }

        bool WaitFor(string text, double seconds) => this.WaitFor(() => this.outputTextBox.Text.Contains(text), seconds);

        /// <summary>
        /// Waits for the unsubscribe timer's removals, checks that the output then stays still, and
        /// returns it split at each removal.
        /// </summary>
        string[] SplitAtRemovals(int count, double quietSeconds)
        {
            // Waits up to 40 s for exactly count markers and shows the output on failure.
            Assert.True(this.WaitFor(() => Regex.Matches(this.outputTextBox.Text, Regex.Escape(Removed)).Count == count, 40),
                this.outputTextBox.Text);
            var text = this.outputTextBox.Text;
            // The condition is never true, so this is a plain timed pump. Output that stays
            // unchanged afterwards shows that no further ticks or removals came.
            this.WaitFor(() => false, quietSeconds);
            Assert.Equal(text, this.outputTextBox.Text);
            // For example, count 3 gives four parts: before the first removal, between the
            // removals, and after the last.
            return text.Split(new[] { Removed }, StringSplitOptions.None);
        }

        /// <summary>
        /// Returns capture group 1 of each match, in order of appearance.
        /// </summary>
        static string[] Values(string text, string pattern) =>
            Regex.Matches(text, pattern).Cast<Match>().Select(match => match.Groups[1].Value).ToArray();

        [Fact]
        public void StartListsSixDemosWithNoneSelectedAndTheFirstPickRuns()
        {
            Assert.Equal(6, this.listBox1.Items.Count);
            Assert.Equal(-1, this.listBox1.SelectedIndex);
            Assert.False(this.stopBton.Enabled);

            // The selection handler runs synchronously, so the assertions below need no wait.
            this.listBox1.SelectedIndex = 4;

            Assert.Equal("Using Events with Rx", this.richTextBox1.Lines[0]);
            Assert.Contains("Event demo", this.outputTextBox.Text);
            Assert.True(this.stopBton.Enabled);
        }

        [Fact]
        public void ColdObservableGivesTheSecondObserverItsOwnCountFromZero()
        {
            this.listBox1.SelectedIndex = 0;
            Assert.Equal("Cold Observable", this.richTextBox1.Lines[0]);

            // Waiting for First Observer's 2 as well gives the join marker time to appear.
            Assert.True(this.WaitFor(() => this.outputTextBox.Text.Contains("Second Observer: Observed 0")
                && this.outputTextBox.Text.Contains("First Observer: Observed 2"), 30), this.outputTextBox.Text);
            var text = this.outputTextBox.Text;
            var joined = text.IndexOf("***New Subscriber Joined***");
            // If the marker or the line is missing, IndexOf returns -1 and the range check fails.
            Assert.InRange(text.IndexOf("First Observer: Observed 0"), 0, joined);
            Assert.True(text.IndexOf("Second Observer: Observed 0") > joined, text);
        }

        [Fact]
        public void HotObservableGivesTheLateObserverTheCurrentCount()
        {
            this.listBox1.SelectedIndex = 1;
            Assert.Equal("Hot Observerable", this.richTextBox1.Lines[0]);

            Assert.True(this.WaitFor("Second Observer: Observed", 30), this.outputTextBox.Text);
            // The late observer's first value must be nonzero and must also have been printed by
            // the first observer, so both see one shared count.
            var first = Values(this.outputTextBox.Text, @"Second Observer: Observed (\d+)")[0];
            Assert.NotEqual("0", first);
            Assert.Contains("First Observer: Observed " + first, this.outputTextBox.Text);
        }

        [Fact]
        public void ObservablePatternRemovesTheOldestObserverEverySixSecondsUntilNoneIsLeft()
        {
            this.listBox1.SelectedIndex = 2;
            Assert.Equal("Observable Pattern", this.richTextBox1.Lines[0]);

            // Quiet past 24 s: the second observer leaves with the connection at 18 s, not on a
            // fourth tick.
            var parts = this.SplitAtRemovals(3, 7);
            Assert.Contains("First Observer", parts[0]);
            Assert.Contains("Anonymous", parts[0]);
            Assert.Contains("Second Observer", parts[0]);
            Assert.DoesNotContain("First Observer", parts[1]);
            Assert.Contains("Anonymous", parts[1]);
            Assert.DoesNotContain("Anonymous", parts[2]);
            Assert.Contains("Second Observer", parts[2]);
            // The pattern matches both "Observed n" and "observed. n", so every observer's value
            // is checked.
            Assert.All(Values(this.outputTextBox.Text, @"[Oo]bserved\.? (\d+)"), value => Assert.InRange(int.Parse(value), 1, 99));
            // The published interval ends with the last observer.
            Assert.Equal(this.running, HeldTimers.Running);
        }

        [Fact]
        public void SubjectRelaysTheSameNumbersAndRemovesTheSecondSubscriberWithTheSource()
        {
            this.listBox1.SelectedIndex = 3;
            Assert.Equal("Observable Pattern using Subject", this.richTextBox1.Lines[0]);

            // Quiet past the third tick at 18 s, which finds nothing left to remove.
            var parts = this.SplitAtRemovals(2, 7);
            var firstValues = Values(parts[0], @"First Subscriber observed\. (\d+)");
            Assert.True(firstValues.Length >= 3, parts[0]);
            // The second subscriber's values must begin with exactly the first subscriber's values
            // from before its removal, in the same order.
            Assert.Equal(firstValues, Values(this.outputTextBox.Text, @"Second Subscriber observed\. (\d+)").Take(firstValues.Length));
            Assert.DoesNotContain("First Subscriber", parts[1]);
            Assert.Contains("Second Subscriber", parts[1]);
        }

        [Fact]
        public void EventDemoPrintsOnlyPointsWhereXAndYAreMultiplesOfTen()
        {
            this.listBox1.SelectedIndex = 4;
            Assert.Equal("Using Events with Rx", this.richTextBox1.Lines[0]);

            // OnMouseMove is protected, so reflection is used to raise MouseMove on the output box
            // as a real move would.
            var onMouseMove = typeof(Control).GetMethod("OnMouseMove", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True(this.WaitFor(() =>
            {
                // Only (30, 120) has both coordinates as multiples of ten. The moves repeat on
                // every pass until it shows up or 10 s pass.
                foreach (var point in new[] { new Point(30, 125), new Point(35, 120), new Point(30, 120) })
                    onMouseMove.Invoke(this.outputTextBox, new object[] { new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0) });
                return this.outputTextBox.Text.Contains(new Point(30, 120).ToString());
            }, 10), this.outputTextBox.Text);
            // A further half second lets any wrongly passed point reach the output before the
            // negative checks.
            this.WaitFor(() => false, 0.5);
            Assert.DoesNotContain(new Point(30, 125).ToString(), this.outputTextBox.Text);
            Assert.DoesNotContain(new Point(35, 120).ToString(), this.outputTextBox.Text);
        }

        [Fact]
        public void BufferedDemoReportsEachPairOverFortyAndEndsWhenTenSecondsPassWithoutOne()
        {
            this.listBox1.SelectedIndex = 5;
            Assert.Equal("Buffering Observables with Rx", this.richTextBox1.Lines[0]);

            Assert.True(this.WaitFor(() => Regex.IsMatch(this.outputTextBox.Text, "MonitorB observed|Exception raised"), 60),
                this.outputTextBox.Text);
            // Held is static, so it is reset in finally to keep a failed wait from freezing
            // periodic timers in later tests. While it is set, Interval ticks are skipped until
            // the demo's Timeout raises its exception.
            HeldTimers.Held = true;
            try
            {
                Assert.True(this.WaitFor("Exception raised: ", 20), this.outputTextBox.Text);
            }
            finally
            {
                HeldTimers.Held = false;
            }
            // The demo ending on its own also disables Stop, and its Interval timer must be gone.
            Assert.False(this.stopBton.Enabled);
            Assert.Equal(this.running, HeldTimers.Running);

            var text = this.outputTextBox.Text;
            var generated = Values(text, @"Generated (\d+)").Select(int.Parse).ToArray();
            // Pairs adjacent generated values where both exceed 40. For example, 41, 55, 12 gives
            // only "41 55".
            var pairs = generated.Zip(generated.Skip(1), (first, last) => new[] { first, last })
                .Where(pair => pair[0] > 40 && pair[1] > 40)
                .Select(pair => pair[0] + " " + pair[1]);
            Assert.Equal(pairs, Values(text, @"MonitorA observed\. (\d+ \d+)"));
            Assert.Equal(pairs, Values(text, @"MonitorB observed\. (\d+ \d+)"));
        }

        [Fact]
        public void StopEndsTheDemoAndAnotherPickEndsTheRunningOneFirst()
        {
            this.listBox1.SelectedIndex = 1;
            Assert.True(this.WaitFor("First Observer: Observed 0", 10), this.outputTextBox.Text);

            this.listBox1.SelectedIndex = 4;
            this.WaitFor(() => false, 2.5);
            // No "Observed" text remains after the new pick, so the earlier demo's output was
            // cleared and its observers stopped writing.
            Assert.DoesNotContain("Observed", this.outputTextBox.Text);
            Assert.Equal(this.running, HeldTimers.Running);

            this.listBox1.SelectedIndex = 1;
            Assert.True(this.WaitFor("First Observer: Observed 0", 10), this.outputTextBox.Text);
            this.stopBton.PerformClick();
            // Stop clears the selection, disables itself and disposes the demo's timers. The 4 s
            // quiet check then shows nothing keeps writing.
            Assert.Equal(-1, this.listBox1.SelectedIndex);
            Assert.False(this.stopBton.Enabled);
            Assert.Equal(this.running, HeldTimers.Running);
            var text = this.outputTextBox.Text;
            this.WaitFor(() => false, 4);
            Assert.Equal(text, this.outputTextBox.Text);

            // A new pick still starts a demo after Stop.
            this.listBox1.SelectedIndex = 0;
            Assert.True(this.WaitFor("First Observer: Observed 0", 10), this.outputTextBox.Text);
        }
    }
}
