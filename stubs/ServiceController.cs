// Stand-in for Windows' service control (System.ServiceProcess), compiled into the panel off
// Windows only, where Mono's ServiceController throws NotImplementedException. It keeps the state
// of a pretend service in run/<name>.state under the install root, so every process sees it, and
// does what the hotel service does for the panel to read: run/status.json and logs/service.log.
using System.IO;

namespace System.ServiceProcess
{
 internal enum ServiceControllerStatus { Stopped = 1, StartPending = 2, StopPending = 3, Running = 4 }

 /// <summary>
 /// One service by name. To put it into another state by hand, write Stopped, StartPending,
 /// StopPending or Running into run/&lt;name&gt;.state; any other text makes Status throw.
 /// </summary>
 internal sealed class ServiceController : IDisposable
 {
  readonly string name, root = AppDomain.CurrentDomain.BaseDirectory;

  internal ServiceController(string name) { this.name = name; }

  string StateFile { get { return Path.Combine(root, "run", name + ".state"); } }

  /// <summary>
  /// A service never started is Stopped; a state file that can't be read throws.
  /// </summary>
  internal ServiceControllerStatus Status
  {
   get
   {
    if (!File.Exists(StateFile)) return ServiceControllerStatus.Stopped;
    ServiceControllerStatus status;
    if (!Enum.TryParse(File.ReadAllText(StateFile).Trim(), out status) || !Enum.IsDefined(typeof(ServiceControllerStatus), status)) throw new InvalidOperationException(name + " servisinin durumu okunamadı.");
    return status;
   }
  }

  internal void Start() { Set(ServiceControllerStatus.Running, "running", "Servisler başlatıldı."); }
  internal void Stop() { Set(ServiceControllerStatus.Stopped, "stopped", "Servisler durduruldu."); }

  void Set(ServiceControllerStatus status, string state, string line)
  {
   File.WriteAllText(StateFile, status.ToString());
   File.WriteAllText(Path.Combine(root, "run", "status.json"), "{\"state\": \"" + state + "\"}");
   File.AppendAllText(Path.Combine(root, "logs", "service.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + name + ": " + line + Environment.NewLine);
  }

  /// <summary>
  /// Polls the state until it is the one asked for, and throws after the timeout.
  /// </summary>
  internal void WaitForStatus(ServiceControllerStatus desired, TimeSpan timeout)
  {
   DateTime end = DateTime.UtcNow + timeout;
   while (Status != desired)
   {
    if (DateTime.UtcNow >= end) throw new TimeoutException(name + " servisi istenen duruma zamanında geçmedi.");
    Threading.Thread.Sleep(250);
   }
  }

  public void Dispose() { }
 }
}
