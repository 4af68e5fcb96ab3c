using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Linq;

/// <summary>
/// Editor for the hotel name, IP, domain, e-mail and access mode. It uses the same keys
/// ConnectionSettings reads.
/// </summary>
internal sealed class EndpointEditor : Panel
{
 private readonly Dictionary<string,TextBox> fields;
 private readonly ComboBox mode;
 private readonly Label help;
 private readonly Dictionary<string,Label> captions;
 private readonly WinterCard helpCard;

 internal EndpointEditor(IDictionary<string,string> current)
 {
  fields=new Dictionary<string,TextBox>();captions=new Dictionary<string,Label>();
  Size=new Size(611,326);
  BackColor=ClassicUi.Paper;
  ClassicUi.Label(this,"Erişim türü",0,0,600,20,true);
  mode=new ComboBox{DropDownStyle=ComboBoxStyle.DropDownList,FlatStyle=FlatStyle.Flat,BackColor=ClassicUi.Input,ForeColor=ClassicUi.InputInk,Font=ClassicUi.Font(9f)};
  mode.Items.AddRange(new object[]{"IP adresiyle başla • alan adını sonra ekle","Alan adıyla kur • otomatik HTTPS"});mode.SetBounds(0,24,611,31);Controls.Add(mode);
    string[] names = { "hotelName", "ip", "domain", "email" };
    string[] titles = { "Otel adı", "Sunucu (VDS) IPv4 adresi", "Alan adı (isteğe bağlı)", "İletişim / HTTPS e-postası" };
      for (int i = 0; i < names.Length; i++)
      {
          captions.Add(names[i], ClassicUi.Label(this, titles[i], 0, 0, 290, 20, true));
          // Keys missing from current start as empty fields.
          fields.Add(names[i], ClassicUi.InputBox(this, current.ContainsKey(names[i]) ? current[names[i]] : "", 0, 0, 290, false));
      }
      helpCard=ClassicUi.CardBox(this,0,237,611,85);helpCard.Fill=Color.FromArgb(12,24,38);
  help=ClassicUi.Label(helpCard,"",14,12,580,65,false);help.ForeColor=ClassicUi.Muted;help.Font=ClassicUi.Font(8.3f);
  // Disabling the domain box in IP mode does not clear it; Values still returns its text.
  mode.SelectedIndexChanged+=delegate{fields["domain"].Enabled=mode.SelectedIndex==1;help.Text=mode.SelectedIndex==1?"Cloudflare proxy desteklenir. SSL/TLS: Full (strict).\nDNS kaydı VDS'ye yönlenmeli; 80 ve 443 portları açık olmalı.":"IP modunda HTTP kullanılır. Alan adı ve ücretsiz HTTPS'yi\nsonradan servis panelinin Ayarlar bölümünden etkinleştirebilirsin.";};
  // The handler is attached first, so this assignment sets the initial enabled state and help
  // text. Anything but "ip", even a missing key, starts in domain mode.
  mode.SelectedIndex=current.ContainsKey("mode") && current["mode"]=="ip"?0:1;
  SizeChanged+=delegate{Arrange();};Arrange();
 }
 private void Arrange()
 {
  // Two columns with an 18 px gutter and a 400 px minimum width; at 611 px each column is 296.
  int width=Math.Max(400,Width);int w=(width-18)/2;mode.Width=width;
    string[] names = { "hotelName", "ip", "domain", "email" };
      for (int i = 0; i < names.Length; i++)
      {
          int left = i % 2 == 0 ? 0 : w + 18; int top = i < 2 ? 75 : 156;
          // The text box's parent container is positioned, not the TextBox itself.
          captions[names[i]].SetBounds(left, top, w, 20); fields[names[i]].Parent.SetBounds(left, top + 24, w, 38);
      }
      helpCard.Width=width;help.Width=width-28;
 }
 /// <summary>
 /// Each read builds a new, trimmed dictionary, so edits to it don't touch the fields.
 /// </summary>
 internal Dictionary<string,string> Values{get{var values=new Dictionary<string,string>();foreach(var f in fields)values[f.Key]=f.Value.Text.Trim();values["mode"]=mode.SelectedIndex==0?"ip":"domain";return values;}}
}
