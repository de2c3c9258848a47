using Microsoft.Kinect;

namespace KinectArtillery.Main.Kinect
{
    /// <summary>
    /// Finds and starts the sensor, and tells why when there is none to use.
    /// </summary>
    public class KinectController
    {
        public bool Ready { get; private set; }

        public KinectSensor Kinect { get; private set; }

        public string LastErrorMessageTitle { get; private set; }

        public string LastErrorMessage { get; private set; }

        /// <summary>
        /// Starts the first connected sensor with its skeleton and 640x480 depth streams. Without
        /// one, Ready stays false and the last error texts say why.
        /// </summary>
        public void RegisterKinect()
        {
            KinectSensorCollection sensors = KinectSensor.KinectSensors;

            foreach (KinectSensor sensor in sensors)
            {
                if (sensor.Status == KinectStatus.Connected)
                {
                    sensor.SkeletonStream.Enable();
                    sensor.DepthStream.Enable(DepthImageFormat.Resolution640x480Fps30);
                    sensor.Start();

                    Kinect = sensor;
                    Ready = true;
                    return;
                }
            }

            if (sensors.Count == 0)
            {
                LastErrorMessageTitle = Locale.Get(Locale.KINECT_ERROR_NO_KINECT_FOUND_TITLE);
                LastErrorMessage = Locale.Get(Locale.KINECT_ERROR_NO_KINECT_FOUND);
                return;
            }

            LastErrorMessageTitle = Locale.Get(Locale.KINECT_ERROR_STATUS_TITLE);
            switch (sensors[0].Status)
            {
                case KinectStatus.Disconnected:
                    LastErrorMessage = Locale.Get(Locale.KINECT_ERROR_STATUS_DISCONNECTED);
                    break;
                case KinectStatus.NotPowered:
                    LastErrorMessage = Locale.Get(Locale.KINECT_ERROR_STATUS_NOT_POWERED);
                    break;
                case KinectStatus.NotReady:
                    LastErrorMessage = Locale.Get(Locale.KINECT_ERROR_STATUS_NOT_READY);
                    break;
                case KinectStatus.InsufficientBandwidth:
                    LastErrorMessage = Locale.Get(Locale.KINECT_ERROR_STATUS_INSUFFICIENT_BANDWIDTH);
                    break;
                case KinectStatus.DeviceNotGenuine:
                    LastErrorMessage = Locale.Get(Locale.KINECT_ERROR_STATUS_DEVICE_NOT_GENUINE);
                    break;
                case KinectStatus.DeviceNotSupported:
                    LastErrorMessage = Locale.Get(Locale.KINECT_ERROR_STATUS_DEVICE_NOT_SUPPORTED);
                    break;
                case KinectStatus.Initializing:
                    LastErrorMessage = Locale.Get(Locale.KINECT_ERROR_STATUS_INITIALIZING);
                    break;
                default:
                    LastErrorMessage = Locale.Get(Locale.KINECT_ERROR_STATUS_ERROR);
                    break;
            }
        }

        /// <summary>
        /// Stops the sensor, if one was started.
        /// </summary>
        public void TearDown()
        {
            if (Ready)
            {
                Kinect.Stop();
            }
        }
    }
}
