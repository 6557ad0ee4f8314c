// Stand-in for the AForge.NET camera libraries (AForge.Video, AForge.Video.DirectShow,
// AForge.Controls), which no package registry here serves. A camera is a device, so this is a
// plain stand-in: the capture devices are the picture files in the folder named by the
// environment variable FENVILIA_CAMERA_FOLDER (none when it is unset), and each delivers its
// picture as frames from a background thread. Only the members that frmAddImage calls are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace AForge.Video
{
    public delegate void FrameHandler(object sender, Bitmap frame);

    public interface IVideoSource
    {
        /// <summary>
        /// Frames come as a bare Bitmap through this Frame event, unlike AForge, whose IVideoSource
        /// raises NewFrame with a NewFrameEventArgs that holds the frame.
        /// </summary>
        event FrameHandler Frame;
        bool IsRunning { get; }
        void Start();
        void SignalToStop();
        void Stop();
    }
}

namespace AForge.Video.DirectShow
{
    using AForge.Video;

    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public string Name;
        public string MonikerString;
    }

    public class FilterInfoCollection : IEnumerable
    {
        private List<FilterInfo> lDevices = new List<FilterInfo>();

        public FilterInfoCollection(Guid category)
        {
            string sFolder = Environment.GetEnvironmentVariable("FENVILIA_CAMERA_FOLDER");
            if (category != FilterCategory.VideoInputDevice || String.IsNullOrEmpty(sFolder) || !Directory.Exists(sFolder))
            {
                return;
            }
            string[] aFiles = Directory.GetFiles(sFolder);
            Array.Sort(aFiles, StringComparer.Ordinal);
            foreach (string sFile in aFiles)
            {
                string sExt = Path.GetExtension(sFile).ToLowerInvariant();
                if (sExt == ".jpg" || sExt == ".jpeg" || sExt == ".png" || sExt == ".bmp")
                {
                    lDevices.Add(new FilterInfo { Name = Path.GetFileNameWithoutExtension(sFile), MonikerString = sFile });
                }
            }
        }

        public int Count
        {
            get { return lDevices.Count; }
        }

        public FilterInfo this[int iIndex]
        {
            get { return lDevices[iIndex]; }
        }

        public IEnumerator GetEnumerator()
        {
            return lDevices.GetEnumerator();
        }
    }

    public class VideoCapabilities
    {
    }

    public class VideoCaptureDevice : IVideoSource
    {
        private string sPicturePath;
        private Thread thread;
        private ManualResetEvent stopEvent = new ManualResetEvent(false);

        public event FrameHandler Frame;

        public VideoCaptureDevice(string sMonikerString)
        {
            sPicturePath = sMonikerString;
        }

        public VideoCapabilities[] SnapshotCapabilities
        {
            // There is always exactly one capability with no fields, unlike AForge, whose
            // VideoCapabilities carry the device's frame size and frame rates.
            get { return new VideoCapabilities[] { new VideoCapabilities() }; }
        }

        public bool IsRunning
        {
            get { return thread != null && thread.IsAlive; }
        }

        public void Start()
        {
            if (IsRunning)
            {
                return;
            }
            stopEvent.Reset();
            thread = new Thread(Deliver) { IsBackground = true, Name = "camera " + sPicturePath };
            thread.Start();
        }

        public void SignalToStop()
        {
            stopEvent.Set();
        }

        // A frame handler that waits on a busy UI thread may hold the thread; it is left to end
        // by itself then, as a background thread.
        public void Stop()
        {
            stopEvent.Set();
            if (thread != null)
            {
                thread.Join(1000);
            }
        }

        private void Deliver()
        {
            using (Bitmap picture = new Bitmap(sPicturePath))
            {
                while (!stopEvent.WaitOne(100))
                {
                    FrameHandler handler = Frame;
                    if (handler != null)
                    {
                        // Each frame is a new copy that the receiver keeps and the player later
                        // disposes, unlike AForge, which disposes the frame itself once the
                        // handlers return.
                        handler(this, new Bitmap(picture));
                    }
                }
            }
        }
    }
}

namespace AForge.Controls
{
    using AForge.Video;

    public class VideoSourcePlayer : Control
    {
        public delegate void NewFrameHandler(object sender, ref Bitmap image);

        public event NewFrameHandler NewFrame;

        private IVideoSource videoSource;
        private Bitmap currentFrame;
        private object oFrameLock = new object();

        public IVideoSource VideoSource
        {
            get { return videoSource; }
            set
            {
                if (videoSource != null)
                {
                    videoSource.Frame -= OnFrame;
                }
                videoSource = value;
                if (videoSource != null)
                {
                    videoSource.Frame += OnFrame;
                }
            }
        }

        public bool IsRunning
        {
            get { return videoSource != null && videoSource.IsRunning; }
        }

        public void Start()
        {
            if (videoSource != null)
            {
                videoSource.Start();
            }
        }

        public void SignalToStop()
        {
            if (videoSource != null)
            {
                videoSource.SignalToStop();
            }
        }

        public void Stop()
        {
            if (videoSource != null)
            {
                videoSource.Stop();
            }
        }

        private void OnFrame(object sender, Bitmap frame)
        {
            NewFrameHandler handler = NewFrame;
            if (handler != null)
            {
                handler(this, ref frame);
            }
            // The frame handed to NewFrame is the player's own: it is painted until the next one
            // comes, then disposed.
            lock (oFrameLock)
            {
                if (currentFrame != null)
                {
                    currentFrame.Dispose();
                }
                currentFrame = frame;
            }
            try
            {
                if (IsHandleCreated)
                {
                    BeginInvoke((MethodInvoker)Invalidate);
                }
            }
            catch (InvalidOperationException)
            {
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            lock (oFrameLock)
            {
                if (currentFrame != null)
                {
                    e.Graphics.DrawImage(currentFrame, ClientRectangle);
                }
            }
            base.OnPaint(e);
        }
    }
}
