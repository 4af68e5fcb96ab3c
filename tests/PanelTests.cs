using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class PanelTests
{
 [Fact]
 public void StartShowsTheHotelFromInstallJsonAndFailsWithoutIt()
 {
  // The config has a url but no mode, so the panel's address label shows the url as written.
  Ui.Reset("{\"hotelName\": \"Kuzey\", \"url\": \"https://kuzey.example\", \"ip\": \"203.0.113.5\", \"domain\": \"kuzey.example\", \"email\": \"a@kuzey.example\"}");
  using (var panel = Ui.Open())
  {
   Assert.Equal("Kuzey", Ui.Field<Label>(panel, "hotelTitle").Text);
   Assert.Equal("https://kuzey.example", Ui.Field<Label>(panel, "address").Text);
  }
  // With install.json gone, constructing the panel fails with FileNotFoundException.
  File.Delete(Ui.At("config", "install.json"));
  Assert.Throws<FileNotFoundException>(() => new CybeRio(false));
 }

 [Fact]
 public void PreviewShowsSampleValuesAndItsButtonsDoNothing()
 {
  Ui.Reset();
  // A state that can't be read: any service query would show it.
  File.WriteAllText(Ui.At("run", "AlrinoHotel.state"), "?");
  using (var panel = Ui.Open(true))
  {
   var state = Ui.Field<Label>(panel, "state");
   // Every ClassicButton is clicked with an always-true wait, so this only checks that no click
   // throws or opens anything.
   Ui.Run(() => { foreach (var button in Ui.All(panel).OfType<ClassicButton>()) button.PerformClick(); }, () => true);
   Application.DoEvents();
   Assert.Equal("● ARAYÜZ ÖNİZLEMESİ", state.Text);
   Assert.Equal("Alrino", Ui.Field<Label>(panel, "hotelTitle").Text);
   Assert.Equal("https://otel.example", Ui.Field<Label>(panel, "address").Text);
   Assert.Equal("?", File.ReadAllText(Ui.At("run", "AlrinoHotel.state")));
   Assert.Empty(Application.OpenForms.OfType<SettingsDialog>());
  }
 }

 [Fact]
 public void StartAndStopButtonsChangeTheService()
 {
  Ui.Reset();
  using (var panel = Ui.Open())
  {
   var state = Ui.Field<Label>(panel, "state"); var log = Ui.Field<TextBox>(panel, "log");
   var start = Ui.Field<ClassicButton>(panel, "start"); var stop = Ui.Field<ClassicButton>(panel, "stop");
   // Wait for the first state read before checking which buttons are enabled.
   Ui.Run(() => { }, () => state.Text == "● OTEL KAPALI");
   Assert.True(start.Enabled); Assert.False(stop.Enabled);
   Ui.Run(start.PerformClick, () => state.Text == "● OTEL ÇALIŞIYOR");
   Assert.False(start.Enabled); Assert.True(stop.Enabled); Assert.Contains("Servisler başlatıldı.", log.Text);
   Ui.Run(stop.PerformClick, () => state.Text == "● OTEL KAPALI");
   Assert.True(start.Enabled); Assert.False(stop.Enabled); Assert.Contains("Servisler durduruldu.", log.Text);
   // A plain start/stop round trip leaves Ui.Boxes empty.
   Assert.Empty(Ui.Boxes);
  }
 }

 [Fact]
 public void RefreshReadsTheStateTheStatusFileAndTheLogTail()
 {
  Ui.Reset();
  using (var panel = Ui.Open())
  {
   var state = Ui.Field<Label>(panel, "state");
   var start = Ui.Field<ClassicButton>(panel, "start"); var stop = Ui.Field<ClassicButton>(panel, "stop");
   File.WriteAllText(Ui.At("run", "AlrinoHotel.state"), "Running");
   Ui.Call(panel, "RefreshState");
   // Without status.json, a Running service is only shown as preparing, but it can already be
   // stopped.
   Assert.Equal("● SERVİSLER HAZIRLANIYOR", state.Text); Assert.True(stop.Enabled);
   File.WriteAllText(Ui.At("run", "status.json"), "{\"state\": \"running\"}");
   Ui.Call(panel, "RefreshState");
   Assert.Equal("● OTEL ÇALIŞIYOR", state.Text);
   File.WriteAllText(Ui.At("run", "AlrinoHotel.state"), "bozuk");
   Ui.Call(panel, "RefreshState");
   // An unreadable state disables both buttons.
   Assert.Equal("● SERVİS BİLGİSİ ALINAMADI", state.Text); Assert.False(start.Enabled); Assert.False(stop.Enabled);
   File.WriteAllText(Ui.At("run", "AlrinoHotel.state"), "Stopped");
   // Of the 12500 characters written, the box shows exactly the last 12000.
   File.WriteAllText(Ui.At("logs", "service.log"), new string('a', 500) + new string('b', 12000));
   Ui.Call(panel, "RefreshState");
   Assert.Equal("● OTEL KAPALI", state.Text); Assert.Equal(new string('b', 12000), Ui.Field<TextBox>(panel, "log").Text);
  }
 }

 [Fact]
 public void VisitAndLogFolderGoToTheShell()
 {
  Ui.Reset();
  using (var panel = Ui.Open())
   // Mono on Linux reaches no desktop opener, so the shell's call fails in Process.Start.
   foreach (string item in new[] { "04   Otele git ↗", "03   Günlük klasörü" })
    Assert.Contains("Process.Start", Assert.Throws<Win32Exception>(() => Ui.Button(panel, item).PerformClick()).StackTrace);
 }

 [Fact]
 public void WizardControlsPaintTheStepAndTheClampedFill()
 {
  using (var side = new SetupSide { Step = 1 })
  using (var bar = new WinterProgress { Value = 150 })
  {
   // 150 is clamped to 100.
   Assert.Equal(100, bar.Value);
   // Step is zero-based, so Step = 1 highlights the second row. Half of the 204-pixel track ends
   // near x = 102, which puts x = 50 inside the fill and x = 150 outside it.
   bar.Value = 50; side.SetBounds(0, 0, 225, 524); bar.SetBounds(0, 0, 204, 20);
   Bitmap sideImage = new Bitmap(225, 524), barImage = new Bitmap(204, 20);
   side.DrawToBitmap(sideImage, side.ClientRectangle); bar.DrawToBitmap(barImage, bar.ClientRectangle);
   // Step 2's row is highlighted and step 1's is not; the bar is filled up to half its track.
   Assert.Equal(Color.FromArgb(50, 74, 144).ToArgb(), sideImage.GetPixel(22, 100).ToArgb());
   Assert.NotEqual(sideImage.GetPixel(22, 100), sideImage.GetPixel(22, 47));
   Assert.NotEqual(ClassicUi.Card.ToArgb(), barImage.GetPixel(50, 10).ToArgb());
   Assert.Equal(ClassicUi.Card.ToArgb(), barImage.GetPixel(150, 10).ToArgb());
  }
 }
}
