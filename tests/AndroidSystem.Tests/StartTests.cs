using System;
using System.IO;
using System.Threading;
using Android.App;
using AndroidHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AndroidSystem.Tests
{
    /// <summary>One stand-in phone for all tests (the Android system is one per process), with its data folder in
    /// a temporary folder.</summary>
    public static class TestPhone
    {
        static TestPhone()
        {
            Host.DataDir = Path.Combine(Path.GetTempPath(), "AndroidSystem.Tests." + Environment.ProcessId);
            Directory.CreateDirectory(Host.DataDir);
            Phone.LoadApp();
        }

        public static Phone Start(string activity = null)
        {
            var phone = new Phone();
            phone.Start(activity);
            return phone;
        }

        /// <summary>Waits until the screen shows the text (the app works on its own threads too).</summary>
        public static string WaitFor(Phone phone, string text, int timeoutMillis = 15000)
        {
            var until = DateTime.UtcNow.AddMilliseconds(timeoutMillis);
            string screen;
            while (!(screen = phone.Screen()).Contains(text) && DateTime.UtcNow < until) Thread.Sleep(100);
            return screen;
        }
    }

    public class StartTests
    {
        [Fact]
        public void Start_without_licence_reply_shows_the_refusal_dialog_and_OK_finishes()
        {
            var phone = TestPhone.Start();
            Assert.Contains("SystemStart_textView1", phone.Screen());

            var screen = TestPhone.WaitFor(phone, "程式當機原因");
            Assert.Contains("程式當機原因", screen);

            phone.Do("tap 確定");
            Assert.True(phone.Ended);
            Assert.Null(Host.Current);
        }
    }
}
