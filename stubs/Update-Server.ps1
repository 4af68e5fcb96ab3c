# Stand-in for the installer's installer/Update-Server.ps1. It reads the panel's settings as JSON
# on stdin, reports PROGRESS|n|text lines and rewrites config/install.json. It sets up no web
# server, certificate or service.
$ErrorActionPreference = 'Stop'
try { $settings = [Console]::In.ReadToEnd() | ConvertFrom-Json }
catch { [Console]::Error.WriteLine('Ayarlar okunamadı: geçerli JSON bekleniyor.'); exit 1 }
Write-Output 'PROGRESS|10|Ayarlar okunuyor'
foreach ($key in 'hotelName', 'ip', 'email', 'mode') {
  if ([string]::IsNullOrWhiteSpace($settings.$key)) { [Console]::Error.WriteLine("Eksik ayar: $key"); exit 1 }
}
if ($settings.mode -eq 'ip') { $url = 'http://' + $settings.ip }
elseif ($settings.mode -eq 'domain' -and $settings.domain) { $url = 'https://' + $settings.domain }
else { [Console]::Error.WriteLine("Geçersiz erişim türü: $($settings.mode)"); exit 1 }
Write-Output "PROGRESS|60|Adres: $url"
$config = [ordered]@{ hotelName = $settings.hotelName; url = $url; ip = $settings.ip; domain = [string]$settings.domain; email = $settings.email; mode = $settings.mode }
$config | ConvertTo-Json | Set-Content -Path (Join-Path $PSScriptRoot '..' 'config' 'install.json') -Encoding utf8
Write-Output 'PROGRESS|100|Ayarlar kaydedildi'
exit 0
