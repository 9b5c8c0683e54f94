// Stand-in for the camera library and DirectShow, which are not served here and need a camera:
// the cameras are the lines of cameras.txt beside the program, and every frame is a blank bitmap.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace AForge.Video
{
    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            this.Frame = frame;
        }

        public Bitmap Frame { get; }
    }
}

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        // The file that lists the devices of this category, one "NAME:WIDTHxHEIGHT,..." a line.
        public const string VideoInputDevice = "cameras.txt";
    }

    public class FilterInfo
    {
        public FilterInfo(string line)
        {
            this.Name = line.Substring(0, line.LastIndexOf(':')).Trim();
            this.MonikerString = line;
        }

        public string Name { get; }

        public string MonikerString { get; }
    }

    public class FilterInfoCollection : List<FilterInfo>
    {
        public FilterInfoCollection(string category)
            : base(File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, category))
                       .Select(x => new FilterInfo(x)))
        {
        }
    }

    public class VideoCapabilities
    {
        public Size FrameSize { get; set; }
    }

    public class VideoCaptureDevice
    {
        private volatile bool stopping;
        private Thread thread;

        public VideoCaptureDevice(string moniker)
        {
            this.VideoCapabilities = moniker.Substring(moniker.LastIndexOf(':') + 1).Split(',')
                .Select(x => x.Split('x').Select(int.Parse).ToArray())
                .Select(x => new VideoCapabilities { FrameSize = new Size(x[0], x[1]) }).ToArray();
        }

        public event NewFrameEventHandler NewFrame;

        // The first capability is the camera's default size.
        public VideoCapabilities[] VideoCapabilities { get; }

        public VideoCapabilities VideoResolution { get; set; }

        public bool IsRunning => thread?.IsAlive ?? false;

        public void Start()
        {
            stopping = false;
            var size = (VideoResolution ?? VideoCapabilities[0]).FrameSize;
            // A foreground thread, so a frame being saved is written whole before the process exits.
            thread = new Thread(() =>
            {
                // Like a real camera, the first frame comes a moment after the start.
                Thread.Sleep(200);
                while (!stopping)
                    using (var frame = new Bitmap(size.Width, size.Height))
                        NewFrame?.Invoke(this, new NewFrameEventArgs(frame));
            });
            thread.Start();
        }

        public void SignalToStop()
        {
            stopping = true;
        }
    }
}
