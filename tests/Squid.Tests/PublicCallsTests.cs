/*
 * Calls public types of the program directly. Live packets are encoded to bytes and decoded from a
 * queue of them. Display controls are drawn to bitmaps without being shown. MainForm is opened
 * twice over one Core, and License and Core.Features are given keys that are not valid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SolvoZo.Squid.Communication.Live;
using SolvoZo.Squid.Extra;
using SolvoZo.Squid.GUI;
using SolvoZo.Squid.GUI.Live;
using SolvoZo.Squid.Instrument;
using Xunit;

namespace SolvoZo.Squid.Tests {
    public class PublicCallsTests {
        [Fact]
        public void LivePacketsSurviveEncodingAndRefuseAnotherId() {
            LiveLevelPacket level = new LiveLevelPacket { Instrument = 3, Level = 72.5f, Type = "LAeq" };
            // Decode reads from a queue built from Encode's bytes, and its result is cast back to
            // the packet type.
            LiveLevelPacket levelBack = (LiveLevelPacket)new LiveLevelPacket().Decode(new Queue<byte>(level.Encode()));
            Assert.Equal(new object[] { 3, 72.5f, "LAeq" }, new object[] { levelBack.Instrument, levelBack.Level, levelBack.Type });

            DateTime time = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Local);
            LiveAlertPacket alert = new LiveAlertPacket { Instrument = 2, Time = time, Levels = new[] { 71f, 75f }, Threshold1 = 70, Threshold2 = 80, Type = "LAeq", Complete = true };
            LiveAlertPacket alertBack = (LiveAlertPacket)new LiveAlertPacket().Decode(new Queue<byte>(alert.Encode()));
            Assert.Equal(new[] { 71f, 75f }, alertBack.Levels);
            // DateTime equality compares ticks and ignores Kind, so this checks the time itself.
            Assert.Equal(time, alertBack.Time);
            Assert.True(alertBack.Complete);
            Assert.Equal(80f, alertBack.Threshold2);

            // The bytes of a level packet must not decode as an alert packet, and decoding them
            // throws FormatException.
            Assert.Throws<FormatException>(() => new LiveAlertPacket().Decode(new Queue<byte>(level.Encode())));

            // text of multi-byte characters is cut to whole characters that fit the byte field
            LiveLevelPacket greek = new LiveLevelPacket { Instrument = 1, Level = 60f, Type = "ΛΑεq ΛΑmax" };
            // Ten characters go in and six come back, and the cut falls between whole characters.
            Assert.Equal("ΛΑεq Λ", ((LiveLevelPacket)new LiveLevelPacket().Decode(new Queue<byte>(greek.Encode()))).Type);
            LiveStoragePacket storage = new LiveStoragePacket { Progress = 50, Status = new string('é', 150) };
            // A status of 150 é characters comes back as 100.
            Assert.Equal(new string('é', 100), ((LiveStoragePacket)new LiveStoragePacket().Decode(new Queue<byte>(storage.Encode()))).Status);
        }

        [Fact]
        public void DisplaysDrawAndKeepTheOverloadRule() {
            Dictionary<TimeSpan, int> wind = new Dictionary<TimeSpan, int> { { TimeSpan.FromHours(1), 90 }, { TimeSpan.FromHours(2), 180 } };
            // Two wind readings draw an image 120 × 41 in size.
            Assert.Equal(new Size(120, 41), new WindGraph(wind).DrawImage().Size);
            using (VUMeter meter = new VUMeter { Width = 300, Height = 200 })
            using (Bitmap image = new Bitmap(300, 200)) {
                meter.Value = 1085.37f;
                // The value 1085.37 comes back as 85.4, which is 1000 less rounded to one decimal,
                // and Overload is set.
                Assert.Equal(85.4f, meter.Value);
                Assert.True(meter.Overload);
                meter.DrawToBitmap(image, new Rectangle(0, 0, 300, 200));
                // The meter is disposed here so its refresh timer can be checked, and the using
                // then disposes it a second time.
                meter.Dispose();
                Assert.False(FormHelper.Get<Timer>(meter, "tmrRefresh").Enabled);
            }
            using (LineGraph line = new LineGraph()) {
                // Clear on a new graph followed by a value must not throw.
                line.Clear();
                line.Value = 61f;
            }
            using (EventGraph graph = new EventGraph { Width = 300, Height = 200, Threshold1 = 65, Threshold2 = 75 })
            using (Bitmap image = new Bitmap(300, 200)) {
                graph.DrawToBitmap(image, new Rectangle(0, 0, 300, 200));
            }
        }

        [Fact]
        public void TheMainWindowComesBackWhereItWasLeft() {
            using (TestData data = new TestData()) {
                Core core = new Core(data.Folder);
                using (MainForm form = new MainForm(core)) {
                    form.Show();
                    // The bounds are set after Show. Closing this form must leave them for the
                    // next MainForm over the same Core.
                    form.Bounds = new Rectangle(40, 50, 500, 350);
                    form.Close();
                }
                using (MainForm form = new MainForm(core)) {
                    form.Show();
                    // Only the size is compared, not the position.
                    Assert.Equal(new Size(500, 350), form.Size);
                    form.Close();
                }
            }
        }

        [Fact]
        public void AKeyThatIsNotValidGivesNoFeatures() {
            string edition;
            // Both a key that is too short and a key of 36 'A' characters give null.
            Assert.Null(License.DecodeKey("Name", "Company", "short", out edition));
            Assert.Null(License.DecodeKey("Name", "Company", new string('A', 36), out edition));
            using (TestData data = new TestData()) {
                Core core = new Core(data.Folder);
                // The Name and LicenseKey settings are written together. ReloadSettings then makes
                // the Core read the key, and an empty Features shows it was refused.
                TestData.Execute(core.SettingsDatabase, "UPDATE Settings SET Value = 'Name' WHERE Name = 'Name'; UPDATE Settings SET Value = '" +
                    "01234" + "3" + "0123456" + "9" + "012345" + "0" + "012345" + "B" + "0123456789" + "' WHERE Name = 'LicenseKey'");
                core.ReloadSettings();
                Assert.Empty(core.Features);
            }
        }
    }
}
