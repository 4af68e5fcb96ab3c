using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

internal static class ConnectionSettings
{
 /// <summary>
 /// IPv4 CIDR blocks used by IsCloudflare to spot a proxied A record.
 /// </summary>
 private static readonly string[] CloudflareRanges={"173.245.48.0/20","103.21.244.0/22","103.22.200.0/22","103.31.4.0/22","141.101.64.0/18","108.162.192.0/18","190.93.240.0/20","188.114.96.0/20","197.234.240.0/22","198.41.128.0/17","162.158.0.0/15","104.16.0.0/13","104.24.0.0/14","172.64.0.0/13","131.0.72.0/22"};

 /// <summary>
 /// IP mode yields a plain HTTP origin and domain mode an HTTPS one.
 /// </summary>
 internal static string Origin(IDictionary<string,string> values){return values["mode"]=="ip"?"http://"+values["ip"]:"https://"+values["domain"];}

 /// <summary>
 /// Throws on the first bad field, with a message meant for the user. It also rewrites values in
 /// place: ip in canonical form, and domain as lowercase ASCII, or empty in IP mode.
 /// </summary>
 internal static void Validate(IDictionary<string,string> values)
 {
  IPAddress address; if(!IPAddress.TryParse(values["ip"],out address)||address.AddressFamily!=AddressFamily.InterNetwork) throw new Exception("Geçerli bir VDS IPv4 adresi girin."); values["ip"]=address.ToString();
  if(!Regex.IsMatch(values["hotelName"],@"^[\p{L}\p{N} ._-]{2,50}$")) throw new Exception("Otel adı 2–50 karakter olmalı; harf, sayı, boşluk, nokta, tire kullanabilirsiniz.");
  if(values["mode"]!="ip"&&values["mode"]!="domain")throw new Exception("Bir erişim türü seçin.");
  string domain=""; if(values["mode"]=="domain"){
   // The IDN mapping turns international names into ASCII, and the trailing root dot is dropped
   // first.
   try{domain=new IdnMapping().GetAscii(values["domain"].Trim().TrimEnd('.')).ToLowerInvariant();}catch{throw new Exception("Geçerli bir alan adı girin (https:// veya yol eklemeden).");}
   // Caps the whole name at 253 chars. Each label must be 1–63 chars with no edge hyphen, and the
   // last label must be letters only.
   if(domain.Length>253||!Regex.IsMatch(domain,@"^(?:[a-z0-9](?:[a-z0-9-]{0,61}[a-z0-9])?\.)+[a-z]{2,63}$")) throw new Exception("Alan adını https:// veya yol eklemeden yazın."); values["domain"]=domain;
  }else values["domain"]="";
  MailAddress mail; try{mail=new MailAddress(values["email"]);}catch{throw new Exception("Geçerli bir iletişim e-postası girin.");}
  if(mail.Address!=values["email"]||values["email"].IndexOfAny(new char[]{' ','{','}','"','\r','\n'})>=0) throw new Exception("Geçerli bir iletişim e-postası girin.");
 }
 private static uint Number(IPAddress address){byte[] b=address.GetAddressBytes();return ((uint)b[0]<<24)|((uint)b[1]<<16)|((uint)b[2]<<8)|b[3];}
 /// <summary>
 /// A /20 gives the mask uint.MaxValue&lt;&lt;12 = 0xFFFFF000.
 /// </summary>
 private static bool IsCloudflare(IPAddress address){uint v=Number(address);return CloudflareRanges.Any(r=>{string[] parts=r.Split('/');uint mask=uint.MaxValue<<(32-int.Parse(parts[1]));return (v&mask)==(Number(IPAddress.Parse(parts[0]))&mask);});}
 internal static async Task<string> CheckDns(IDictionary<string,string> values)
 {
  if(values["mode"]=="ip") return "IP üzerinden HTTP erişimi. Alan adını daha sonra Ayarlar'dan ekleyebilirsin.";
  // After 10 s the lookup is abandoned, not cancelled.
  var lookup=Dns.GetHostAddressesAsync(values["domain"]); if(await Task.WhenAny(lookup,Task.Delay(10000))!=lookup)throw new Exception("DNS yanıtı zamanında alınamadı. DNS kaydını ve VDS internet bağlantısını kontrol edin; dilerseniz IP moduyla kurabilirsiniz.");
  // Only IPv4 results count; AAAA records are ignored.
  IPAddress[] addresses; try{addresses=(await lookup).Where(a=>a.AddressFamily==AddressFamily.InterNetwork).ToArray();}catch{throw new Exception("Alan adı henüz çözümlenemiyor. Nameserver ve A kaydını kontrol edin; dilerseniz IP moduyla kurabilirsiniz.");}
  // A direct match wins. A proxy is accepted only if every IPv4 address is in the ranges. An empty
  // result falls through to the error.
  if(addresses.Any(a=>a.Equals(IPAddress.Parse(values["ip"]))))return "DNS kaydı VDS IP adresine yönleniyor."; if(addresses.Length>0&&addresses.All(IsCloudflare))return "Cloudflare proxy algılandı. SSL/TLS ayarı Full (strict) olmalı. Origin bağlantısı etkinleştirme sırasında doğrulanacak.";
  throw new Exception("Alan adı VDS IP adresine yönlenmiyor. A kaydı, varsa eski AAAA kaydı ve nameserver ayarlarını kontrol edin. Cloudflare proxy desteklenir. DNS yayılımını bekleyebilir veya IP modunu seçebilirsiniz.");
 }
}
