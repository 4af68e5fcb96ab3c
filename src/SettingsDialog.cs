using System.Drawing;
using System.Windows.Forms;
using System;
using System.Collections.Generic;

internal sealed class SettingsDialog : Form
{
 /// <summary>
 /// Values is assigned only after validation and the DNS check both pass. busy blocks repeat saves
 /// and closing while the check runs.
 /// </summary>
 internal Dictionary<string,string> Values; bool busy;
 internal SettingsDialog(IDictionary<string,string> current)
 {
     ClassicUi.Apply(this, "Otel ayarları • Habbo Nitro", new Size(760, 650));

     var banner = new ClassicBanner
     {
         Text = "Otel Ayarları",
         HabboTitle = true,
         Subtitle = "Bağlantı ve erişim tercihleri"
     };
     banner.SetBounds(0, 36, 760, 80);
     Controls.Add(banner);

     var editor = new EndpointEditor(current);
     editor.SetBounds(32, 139, 696, 326);
     Controls.Add(editor);

     var note = ClassicUi.Label(this,
         "Kaydetmek servisleri yeniden başlatır. Yeni adres doğrulanamazsa önceki\nayarlara dönülür. Hesaplar, odalar ve eşyalar korunur.",
         32, 481, 696, 43, false);
     note.Font = ClassicUi.Font(8.3f);
     note.ForeColor = ClassicUi.Muted;

     ClassicUi.Rule(this, 32, 532, 696);

     var save = ClassicUi.Button(this, "Kaydet ve etkinleştir",
         450, 547, 278, true);
     var cancel = ClassicUi.Button(this, "Vazgeç", 32, 547, 150, false);
     cancel.Click += delegate { Close(); };

     ClassicUi.Footer(this, 32, 614, 696);

     save.Click += async delegate
     {
         // Ignores a second click while the DNS await is pending.
         if (busy) return;
         busy = true;
         save.Enabled = cancel.Enabled = editor.Enabled = false;
         note.Text = "DNS ve bağlantı bilgileri kontrol ediliyor…";

         try
         {
             var values = editor.Values;
             ConnectionSettings.Validate(values);
             string info = await ConnectionSettings.CheckDns(values);
             // The DNS outcome message is passed back to the caller with the settings.
             values["dnsInfo"] = info;
             Values = values;
             // Cleared before Close; otherwise the FormClosing handler would cancel it.
             busy = false;
             DialogResult = DialogResult.OK;
             Close();
         }
         catch (Exception ex)
         {
             note.Text = ex.Message;
             MessageBox.Show(this, ex.Message, "Ayarlar", MessageBoxButtons.OK, MessageBoxIcon.Warning);
         }
         finally
         {
             busy = false;
             // The finally block also runs after a successful Close, when the form may already be
             // disposed.
             if (!IsDisposed)
             {
                 save.Enabled = cancel.Enabled = editor.Enabled = true;
             }
         }
     };

     FormClosing += delegate (object sender, FormClosingEventArgs e)
     {
         // This also blocks the title-bar close button while busy.
         if (busy) e.Cancel = true;
     };
 }
}
