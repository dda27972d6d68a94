/*
 * Tests a file logger that keeps only messages whose level is strictly below a configured
 * threshold and writes them into a subfolder named for today's date, unless the date is turned
 * off. Each test makes a GUID-named temp folder so runs never share files, logs through the
 * writer, closes it, and then reads the file back.
 */
using System;
using System.IO;
using WpfPicture.CommonFunction;
using Xunit;

namespace WpfPicture.Tests
{
    public class WritePicLogTests
    {
        [Fact]
        public void Writes_only_levels_below_the_configured_one_into_a_per_day_folder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "piclog_" + Guid.NewGuid().ToString("N")) + "/";
            // With threshold 11, levels 4, 5 and 10 pass while 11 is dropped, so the comparison is
            // strict.
            var log = new WritePicLog(dir + "kLinePicError.log", 11);
            log.log(4, "error kept");
            log.log(10, "info kept");
            log.log(11, "level 11 dropped");
            // The three-argument form with level 50 is still above the threshold and is dropped.
            log.log(50, 11, "level 50 dropped");
            log.log(5, "warn kept", "PicBack.OnRender");
            log.close();

            // The dated subfolder is named from the current date as yyyyMMdd.
            string text = File.ReadAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd"), "kLinePicError.log"));
            Assert.Contains("logLevel=4 ;configLevel=11 ;error kept", text);
            Assert.Contains("info kept", text);
            Assert.Contains("method=PicBack.OnRender;content=warn kept", text);
            Assert.DoesNotContain("dropped", text);

            // Without the date the file goes straight into the folder, and a second writer appends.
            var plain = new WritePicLog(dir + "tick.log", 11, false);
            plain.log(1, "first");
            plain.close();
            // A new writer on the same path appends rather than overwrites, which gives exactly
            // two lines.
            plain = new WritePicLog(dir + "tick.log", 11, false);
            plain.log(1, "second");
            plain.close();
            string[] lines = File.ReadAllLines(Path.Combine(dir, "tick.log"));
            Assert.Equal(2, lines.Length);
            Assert.EndsWith("first", lines[0]);
        }

        [Fact]
        public void Without_a_configured_level_nothing_is_written()
        {
            string dir = Path.Combine(Path.GetTempPath(), "piclog_" + Guid.NewGuid().ToString("N")) + "/";
            // With no level given, not even level 0 passes, yet an empty file is still created.
            var log = new WritePicLog(dir + "a.log");
            log.log(0, "dropped");
            log.close();
            Assert.Equal("", File.ReadAllText(Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd"), "a.log")));
        }
    }
}
