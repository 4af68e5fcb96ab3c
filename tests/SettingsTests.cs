using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

public class SettingsTests
{
 /// <summary>
 /// A valid IP-mode baseline; each case changes a single key so that only that key fails.
 /// </summary>
 static Dictionary<string, string> Good() { return new Dictionary<string, string> { { "hotelName", "Kuzey Otel" }, { "ip", "127.0.0.1" }, { "domain", "" }, { "email", "admin@kuzey.example" }, { "mode", "ip" } }; }

 /// <summary>
 /// Reads the editor's private fields dictionary, keyed by setting name.
 /// </summary>
 static TextBox Box(SettingsDialog dialog, string key) { return Ui.Field<Dictionary<string, TextBox>>(Ui.All(dialog).OfType<EndpointEditor>().Single(), "fields")[key]; }

 [Fact]
 public void SavingThroughTheDialogRunsTheUpdateScriptAndRefreshesThePanel()
 {
  Ui.Reset();
  using (var panel = Ui.Open())
  {
   // The wait ends only after an "Otel ayarları" entry appears in Ui.Boxes and the panel is no
   // longer busy.
   Ui.Run(Ui.Button(panel, "Otel ayarları").PerformClick, () => Ui.Boxes.Contains("Otel ayarları") && !Ui.Field<bool>(panel, "busy"), dialog =>
   {
    Box(dialog, "hotelName").Text = "Güney Otel"; Box(dialog, "email").Text = "info@guney.example";
    Ui.Button(dialog, "Kaydet ve etkinleştir").PerformClick();
   });
   string config = File.ReadAllText(Ui.At("config", "install.json"));
   // The mode is written back as ip even though the dialog never touched it.
   Assert.Contains("\"hotelName\": \"Güney Otel\"", config); Assert.Contains("\"email\": \"info@guney.example\"", config); Assert.Contains("\"mode\": \"ip\"", config);
   Assert.Equal("Güney Otel", Ui.Field<Label>(panel, "hotelTitle").Text); Assert.Equal("http://127.0.0.1", Ui.Field<Label>(panel, "address").Text);
   string log = Ui.Field<TextBox>(panel, "log").Text;
   // The panel log starts with the script's first line and drops its PROGRESS lines.
   Assert.StartsWith("Ayarlar okunuyor" + Environment.NewLine, log); Assert.DoesNotContain("PROGRESS", log);
   Assert.Contains("Z Ayarlar kaydedildi", File.ReadAllText(Ui.At("logs", "settings.log")));
  }
 }

 [Fact]
 public void AFailingUpdateScriptShowsItsErrorAndLeavesInstallJson()
 {
  Ui.Reset();
  using (var panel = Ui.Open())
  {
   // Calling UpdateSettings directly skips Validate, so the bad mode reaches the script.
   var values = Good(); values["mode"] = "uzay";
   var update = (Task)Ui.Call(panel, "UpdateSettings", values);
   Ui.Run(() => { }, () => update.IsCompleted);
   Assert.Contains("Geçersiz erişim türü: uzay", Ui.Field<TextBox>(panel, "log").Text);
   // install.json must be byte-for-byte what Reset wrote.
   Assert.Equal(Ui.Config, File.ReadAllText(Ui.At("config", "install.json")));
   Assert.Equal(new[] { "Otel ayarları" }, Ui.Boxes);
  }
 }

 [Fact]
 public void TheDialogFillsFromInstallJsonSwitchesModeShowsABadFieldAndCancels()
 {
  Ui.Reset("{\"hotelName\": \"Kuzey\", \"url\": \"https://kuzey.example\", \"ip\": \"203.0.113.5\", \"domain\": \"kuzey.example\", \"email\": \"a@kuzey.example\"}");
  bool domainMode = false, ipMode = true, closed = false; string help = null, note = null;
  using (var panel = Ui.Open())
   Ui.Run(Ui.Button(panel, "02   Otel ayarları").PerformClick, () => closed, dialog =>
   {
    var editor = Ui.All(dialog).OfType<EndpointEditor>().Single(); var mode = Ui.All(editor).OfType<ComboBox>().Single();
    // A config with a domain and no mode opens in domain mode, index 1.
    domainMode = mode.SelectedIndex == 1 && Box(dialog, "domain").Enabled && Box(dialog, "domain").Text == "kuzey.example";
    mode.SelectedIndex = 0; ipMode = Box(dialog, "domain").Enabled; help = Ui.All(editor).OfType<Label>().Last().Text;
    Box(dialog, "ip").Text = "300.1.2.3"; Ui.Button(dialog, "Kaydet ve etkinleştir").PerformClick();
    // The validation note sits in the label at Top 481, and the dialog stays open.
    note = Ui.All(dialog).OfType<Label>().Single(l => l.Top == 481).Text;
    // Subscribe before cancelling, because the closing is what ends the wait.
    dialog.FormClosed += delegate { closed = true; }; Ui.Button(dialog, "Vazgeç").PerformClick();
   });
  Assert.True(domainMode); Assert.False(ipMode); Assert.StartsWith("IP modunda HTTP kullanılır.", help);
  Assert.Equal("Geçerli bir VDS IPv4 adresi girin.", note); Assert.Equal(new[] { "Ayarlar" }, Ui.Boxes);
  Assert.Contains("203.0.113.5", File.ReadAllText(Ui.At("config", "install.json")));
 }

 [Fact]
 public void ValidateRejectsEachBadFieldAndRewritesIpAndDomain()
 {
  var bad = new[] {
   new[] { "ip", "300.1.2.3", "Geçerli bir VDS IPv4 adresi girin." }, new[] { "ip", "::1", "Geçerli bir VDS IPv4 adresi girin." },
   new[] { "hotelName", "K", "Otel adı 2–50 karakter olmalı; harf, sayı, boşluk, nokta, tire kullanabilirsiniz." },
   new[] { "mode", "uzay", "Bir erişim türü seçin." },
   new[] { "email", "admin", "Geçerli bir iletişim e-postası girin." }, new[] { "email", "Ad <a@kuzey.example>", "Geçerli bir iletişim e-postası girin." } };
  foreach (var row in bad)
  {
   var values = Good(); values[row[0]] = row[1];
   // Assert.Throws matches the exact type, so Validate must throw a plain Exception.
   Assert.Equal(row[2], Assert.Throws<Exception>(() => ConnectionSettings.Validate(values)).Message);
  }
  var domain = Good(); domain["mode"] = "domain";
  // A scheme with a trailing slash and a last label ending in a digit are both refused.
  foreach (string name in new[] { "https://kuzey.example/", "kuzey.example1" })
  {
   domain["domain"] = name;
   Assert.Equal("Alan adını https:// veya yol eklemeden yazın.", Assert.Throws<Exception>(() => ConnectionSettings.Validate(domain)).Message);
  }
  // The domain is trimmed, lowercased, stripped of its trailing dot and converted to punycode; the
  // short form 127.1 expands to 127.0.0.1.
  domain["domain"] = " Örnek.Example. "; domain["ip"] = "127.1";
  ConnectionSettings.Validate(domain);
  Assert.Equal("xn--rnek-4qa.example", domain["domain"]); Assert.Equal("127.0.0.1", domain["ip"]);
  var ip = Good(); ip["domain"] = "kuzey.example";
  ConnectionSettings.Validate(ip);
  // IP mode clears the domain.
  Assert.Equal("", ip["domain"]);
 }

 static string Dns(string mode, string domain, string ip)
 {
  var values = new Dictionary<string, string> { { "mode", mode }, { "domain", domain }, { "ip", ip } };
  // GetResult rethrows the original exception rather than an AggregateException, which the
  // exact-type asserts below rely on.
  return Task.Run(() => ConnectionSettings.CheckDns(values)).GetAwaiter().GetResult();
 }

 [Fact]
 public void CheckDnsAcceptsIpModeAndANameOnTheVdsAndRefusesOthers()
 {
  // localhost resolves from the hosts file, and a name with an empty label sends no query at all.
  Assert.StartsWith("IP üzerinden HTTP erişimi.", Dns("ip", "", "127.0.0.1"));
  Assert.Equal("DNS kaydı VDS IP adresine yönleniyor.", Dns("domain", "localhost", "127.0.0.1"));
  Assert.StartsWith("Alan adı VDS IP adresine yönlenmiyor.", Assert.Throws<Exception>(() => Dns("domain", "localhost", "127.0.0.2")).Message);
  Assert.StartsWith("Alan adı henüz çözümlenemiyor.", Assert.Throws<Exception>(() => Dns("domain", "otel..invalid", "127.0.0.1")).Message);
 }
}
