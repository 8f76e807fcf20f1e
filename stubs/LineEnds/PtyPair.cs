// Line stand-in (not part of the product): a serial line made of two ptys joined by socat.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace LineEnds
{
    /// <summary>
    /// Starts socat with two raw ptys in a fresh directory: ChannelEnd is the port name the channel
    /// opens, DeviceEnd the one the device (or modem) stand-in opens. Bytes written on one come out
    /// of the other.
    /// </summary>
    public sealed class PtyPair : IDisposable
    {
        private readonly Process _socat;
        private readonly string _directory;

        public PtyPair()
        {
            _directory = Path.Combine(Path.GetTempPath(), "lineends-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_directory);
            ChannelEnd = Path.Combine(_directory, "line");
            DeviceEnd = Path.Combine(_directory, "device");
            _socat = Process.Start(new ProcessStartInfo("socat",
                $"pty,raw,echo=0,link={ChannelEnd} pty,raw,echo=0,link={DeviceEnd}") { UseShellExecute = false });
            var watch = Stopwatch.StartNew();
            while (!(File.Exists(ChannelEnd) && File.Exists(DeviceEnd)))
            {
                if (watch.ElapsedMilliseconds > 5000 || _socat.HasExited)
                {
                    Dispose();
                    throw new InvalidOperationException("socat did not create the pty pair");
                }
                Thread.Sleep(20);
            }
        }

        public string ChannelEnd { get; }

        public string DeviceEnd { get; }

        public void Dispose()
        {
            if (!_socat.HasExited)
            {
                _socat.Kill();
                _socat.WaitForExit(2000);
            }
            _socat.Dispose();
            Directory.Delete(_directory, true);
        }
    }
}
