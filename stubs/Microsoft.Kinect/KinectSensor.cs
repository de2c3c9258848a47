// Plain stand-in for the Kinect SDK 1.x's sensor, with only the members that Kinect Artillery
// calls. There is one connected sensor when the environment variable KINECT_RECORDING names a
// recording file that exists, and none otherwise. Started, it plays that recording on its own
// thread, about 30 frames a second, as a sensor sends frames.
//
// The recording is plain text, one line per pose; empty lines and lines starting with # are
// skipped. A line holds the number of frames the pose is held, then for each person its tracking
// id and the 20 joints' skeleton-space positions in metres (x y z), in JointType order. After the
// last line the sensor holds the last pose.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace Microsoft.Kinect
{
    public enum KinectStatus
    {
        Undefined,
        Disconnected,
        Connected,
        Initializing,
        Error,
        NotPowered,
        NotReady,
        DeviceNotGenuine,
        DeviceNotSupported,
        InsufficientBandwidth
    }

    public enum DepthImageFormat
    {
        Undefined,
        Resolution640x480Fps30
    }

    public struct DepthImagePoint
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Depth { get; set; }
    }

    public class KinectSensorCollection : ReadOnlyCollection<KinectSensor>
    {
        internal KinectSensorCollection(IList<KinectSensor> sensors) : base(sensors)
        { }
    }

    public class SkeletonStream
    {
        public bool IsEnabled { get; private set; }

        public void Enable()
        {
            IsEnabled = true;
        }
    }

    public class DepthImageStream
    {
        public bool IsEnabled { get; private set; }

        public void Enable(DepthImageFormat format)
        {
            IsEnabled = true;
        }
    }

    /// <summary>
    /// Maps skeleton space onto the 640x480 depth image like a pinhole camera whose focal length
    /// is about 571 pixels (a 58 degree wide view).
    /// </summary>
    public class CoordinateMapper
    {
        private const float FOCAL_LENGTH = 571f;

        public DepthImagePoint MapSkeletonPointToDepthPoint(SkeletonPoint point, DepthImageFormat format)
        {
            return new DepthImagePoint
            {
                X = (int)Math.Round(320 + point.X / point.Z * FOCAL_LENGTH),
                Y = (int)Math.Round(240 - point.Y / point.Z * FOCAL_LENGTH),
                Depth = (int)(point.Z * 1000)
            };
        }
    }

    public class AllFramesReadyEventArgs : EventArgs
    {
        private readonly SkeletonFrame skeletonFrame;
        private readonly DepthImageFrame depthFrame;

        public AllFramesReadyEventArgs(SkeletonFrame skeletonFrame, DepthImageFrame depthFrame)
        {
            this.skeletonFrame = skeletonFrame;
            this.depthFrame = depthFrame;
        }

        public SkeletonFrame OpenSkeletonFrame()
        {
            return skeletonFrame;
        }

        public DepthImageFrame OpenDepthImageFrame()
        {
            return depthFrame;
        }
    }

    public class KinectSensor
    {
        private static KinectSensor recordingSensor;

        private readonly List<KeyValuePair<int, Skeleton[]>> poses;
        private Thread thread;
        private volatile bool running;

        public event EventHandler<AllFramesReadyEventArgs> AllFramesReady;

        public KinectStatus Status { get; private set; }
        public SkeletonStream SkeletonStream { get; private set; }
        public DepthImageStream DepthStream { get; private set; }
        public CoordinateMapper CoordinateMapper { get; private set; }

        /// <summary>
        /// Looks again on every call, so a recording that appears later is found.
        /// </summary>
        public static KinectSensorCollection KinectSensors
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("KINECT_RECORDING");
                var sensors = new List<KinectSensor>();
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    if (recordingSensor == null)
                    {
                        recordingSensor = new KinectSensor(File.ReadAllLines(path));
                    }
                    sensors.Add(recordingSensor);
                }
                return new KinectSensorCollection(sensors);
            }
        }

        private KinectSensor(string[] lines)
        {
            Status = KinectStatus.Connected;
            SkeletonStream = new SkeletonStream();
            DepthStream = new DepthImageStream();
            CoordinateMapper = new CoordinateMapper();
            poses = new List<KeyValuePair<int, Skeleton[]>>();

            foreach (string line in lines)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                {
                    continue;
                }
                float[] values = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                    .Select(value => float.Parse(value, CultureInfo.InvariantCulture)).ToArray();
                Skeleton[] skeletons = new Skeleton[6];
                for (int i = 0; i < skeletons.Length; i++)
                {
                    skeletons[i] = new Skeleton();
                    int start = 1 + i * 61;
                    if (start + 61 > values.Length)
                    {
                        continue;
                    }
                    skeletons[i].TrackingId = (int)values[start];
                    skeletons[i].TrackingState = SkeletonTrackingState.Tracked;
                    for (int joint = 0; joint < 20; joint++)
                    {
                        skeletons[i].Joints[(JointType)joint] = new Joint { Position = new SkeletonPoint {
                            X = values[start + 1 + joint * 3], Y = values[start + 2 + joint * 3], Z = values[start + 3 + joint * 3] } };
                    }
                }
                poses.Add(new KeyValuePair<int, Skeleton[]>((int)values[0], skeletons));
            }
        }

        public void Start()
        {
            running = true;
            thread = new Thread(Play) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            running = false;
            if (thread != null && thread != Thread.CurrentThread)
            {
                thread.Join();
            }
        }

        private void Play()
        {
            int pose = 0;
            int frame = 0;
            var watch = Stopwatch.StartNew();
            while (running && poses.Count > 0)
            {
                watch.Restart();
                Skeleton[] skeletons = poses[pose].Value;
                var e = new AllFramesReadyEventArgs(
                    SkeletonStream.IsEnabled ? new SkeletonFrame(skeletons) : null,
                    DepthStream.IsEnabled ? new DepthImageFrame(CoordinateMapper, skeletons) : null);
                AllFramesReady?.Invoke(this, e);

                if (++frame >= poses[pose].Key && pose < poses.Count - 1)
                {
                    pose++;
                    frame = 0;
                }
                Thread.Sleep(Math.Max(0, 33 - (int)watch.ElapsedMilliseconds));
            }
        }
    }

    /// <summary>
    /// A 640x480 depth image. Each pixel is the depth in millimetres shifted left by three bits,
    /// with the player index (skeleton slot + 1, 0 for nobody) in the low bits. Every tracked
    /// person fills the rectangle that bounds its joints, at the depth of its hip.
    /// </summary>
    public class DepthImageFrame : IDisposable
    {
        public const int PlayerIndexBitmask = 7;
        public const int PlayerIndexBitmaskWidth = 3;

        private readonly short[] pixels;

        public int Width { get { return 640; } }
        public int Height { get { return 480; } }
        public int PixelDataLength { get { return pixels.Length; } }

        public DepthImageFrame(CoordinateMapper mapper, Skeleton[] skeletons)
        {
            pixels = new short[Width * Height];
            for (int i = 0; i < skeletons.Length; i++)
            {
                if (skeletons[i].TrackingState != SkeletonTrackingState.Tracked)
                {
                    continue;
                }
                var points = Enum.GetValues(typeof(JointType)).Cast<JointType>()
                    .Select(joint => mapper.MapSkeletonPointToDepthPoint(skeletons[i].Joints[joint].Position, DepthImageFormat.Resolution640x480Fps30)).ToList();
                short pixel = (short)((mapper.MapSkeletonPointToDepthPoint(skeletons[i].Position, DepthImageFormat.Resolution640x480Fps30).Depth << PlayerIndexBitmaskWidth) | (i + 1));
                int left = Math.Max(0, points.Min(p => p.X));
                int right = Math.Min(Width - 1, points.Max(p => p.X));
                for (int y = Math.Max(0, points.Min(p => p.Y)); y <= Math.Min(Height - 1, points.Max(p => p.Y)); y++)
                {
                    for (int x = left; x <= right; x++)
                    {
                        pixels[y * Width + x] = pixel;
                    }
                }
            }
        }

        public void CopyPixelDataTo(short[] pixelData)
        {
            Array.Copy(pixels, pixelData, pixels.Length);
        }

        public void Dispose()
        { }
    }
}
