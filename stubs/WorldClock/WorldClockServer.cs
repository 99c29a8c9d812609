// Stand-in for the world clock web service: a small local HTTP server answering the date from a clock a test can move.
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class WorldClockServer : IDisposable
{
    readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

    public Func<DateTime> Now = () => DateTime.Now;
    public int StatusCode = 200;              // a test may set e.g. 500 to make the service fail
    public int Port { get; }
    public string Url => "http://127.0.0.1:" + Port + "/api/json/est/now";

    public WorldClockServer()
    {
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(AcceptLoop);
    }

    async Task AcceptLoop()
    {
        while (true)
        {
            TcpClient c;
            try { c = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }  // stopped
            _ = Task.Run(() => Serve(c));
        }
    }

    // Reads the request head, then answers any method and path with the clock's date.
    async Task Serve(TcpClient c)
    {
        using (c)
        {
            try
            {
                var s = c.GetStream(); var buf = new byte[4096]; var head = new StringBuilder();
                while (!head.ToString().Contains("\r\n\r\n"))
                {
                    int n = await s.ReadAsync(buf, 0, buf.Length);
                    if (n == 0) return;
                    head.Append(Encoding.ASCII.GetString(buf, 0, n));
                }
                DateTime now = Now();
                string body = string.Format(CultureInfo.InvariantCulture,
                    "{{\"currentDateTime\":\"{0:yyyy-MM-ddTHH:mm}-05:00\",\"dayOfTheWeek\":\"{1}\",\"timeZoneName\":\"Eastern Standard Time\",\"ordinalDate\":\"{2}-{3}\",\"serviceResponse\":null}}",
                    now, now.DayOfWeek, now.Year, now.DayOfYear);
                byte[] b = Encoding.UTF8.GetBytes(body);
                string h = "HTTP/1.1 " + StatusCode + (StatusCode == 200 ? " OK" : " Error") + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
                    + b.Length + "\r\nConnection: close\r\n\r\n";
                byte[] hb = Encoding.ASCII.GetBytes(h);
                await s.WriteAsync(hb, 0, hb.Length);
                await s.WriteAsync(b, 0, b.Length);
            }
            catch (Exception) { }  // a client that went away
        }
    }

    public void Dispose() => listener.Stop();
}
