using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the panel as its user does. The install root is the test output folder, the panel's own
/// folder here as it is in an installation.
/// </summary>
static class Ui
{
 internal static readonly string Root = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
 internal const string Config = "{\"hotelName\": \"Kuzey\", \"url\": \"http://127.0.0.1\", \"ip\": \"127.0.0.1\", \"domain\": \"\", \"email\": \"admin@kuzey.example\"}";
 /// <summary>Captions of the message boxes that Run closed.</summary>
 internal static readonly List<string> Boxes = new List<string>();

 internal static string At(params string[] parts) { return Path.Combine(new[] { Root }.Concat(parts).ToArray()); }

 /// <summary>A fresh install root: this install.json, a service never started, no logs.</summary>
 internal static void Reset(string config = Config)
 {
  foreach (string dir in new[] { "run", "logs" }) { if (Directory.Exists(At(dir))) Directory.Delete(At(dir), true); Directory.CreateDirectory(At(dir)); }
  File.WriteAllText(At("config", "install.json"), config); Boxes.Clear();
 }

 internal static CybeRio Open(bool preview = false) { var panel = new CybeRio(preview); panel.Show(); Application.DoEvents(); return panel; }

 internal static T Field<T>(object owner, string name) { return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner); }

 internal static object Call(object owner, string name, params object[] args) { return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args); }

 internal static IEnumerable<Control> All(Control parent) { return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c))); }

 internal static ClassicButton Button(Control parent, string text) { return All(parent).OfType<ClassicButton>().Single(b => b.Text == text); }

 /// <summary>
 /// Does act, then pumps messages until done holds. Each 100 ms a timer closes the message boxes
 /// that are open and hands each new SettingsDialog to onDialog, after the tick returns.
 /// </summary>
 internal static void Run(Action act, Func<bool> done, Action<SettingsDialog> onDialog = null)
 {
  var seen = new HashSet<Form>();
  using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
  {
   timer.Tick += delegate
   {
    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
     if (form.GetType().Name == "MessageBoxForm") { Boxes.Add(form.Text); form.Close(); }
     else if (form is SettingsDialog && onDialog != null && seen.Add(form)) form.BeginInvoke(new Action(() => onDialog((SettingsDialog)form)));
   };
   timer.Start(); act();
   DateTime end = DateTime.UtcNow.AddSeconds(60);
   while (!done()) { Assert.True(DateTime.UtcNow < end, "timed out"); Application.DoEvents(); Thread.Sleep(20); }
  }
 }
}
