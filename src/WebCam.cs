/*
 * Wraps AForge DirectShow capture to list cameras and save one frame. TakeImage finds the camera
 * by name, starts it and spins until the NewFrame handler, running on the capture thread, has
 * written a PNG, then signals the device to stop. The handler and loop share the volatile saved
 * and error flags.
 */
using AForge.Video;
using AForge.Video.DirectShow;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace CommandCam
{
    public class WebCam
    {
        private readonly string SelectedCam;
        private readonly string FileName;
        private readonly Size ImageSize;
        private VideoCaptureDevice vd;
        private volatile bool saved;
        private volatile Exception error;

        public WebCam(string selectedCam, Size imageSize, string file)
        {
            this.SelectedCam = selectedCam;
            this.ImageSize = imageSize;
            this.FileName = file;
        }

        public static void ListCameras()
        {
            // Opens a VideoCaptureDevice per camera only to read its capabilities; none of them is
            // started.
            foreach (var camera in GetAvailableCams())
            {
                foreach (var size in GetAvailableSizes(new VideoCaptureDevice(camera.Value)))
                {
                    Console.WriteLine($@"{camera.Key}, {size}");
                }
            }
        }

        public void TakeImage()
        {
            // An empty or unknown camera name returns quietly, with no error and no output.
            if (!IsCameraExists()) return;
            vd = new VideoCaptureDevice(GetAvailableCams()[this.SelectedCam]);
            // Takes the first capability whose frame size equals ImageSize exactly; with no match
            // the resolution is set to null.
            vd.VideoResolution = vd.VideoCapabilities.Where(x => x.FrameSize == ImageSize).FirstOrDefault();
            vd.NewFrame += Vd_NewFrame;
            vd.Start();


            // Busy-waits until the first frame is saved, then stops the camera; the loop also
            // ends if the device stops by itself.
            bool exists = false;
            do
            {
                if (saved)
                {
                    exists = true;
                    StopCam();
                }
            } while (!exists && vd.IsRunning);
            // A failed save ends the command with its error.
            if (error != null) throw error;

        }

        private void Vd_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            try
            {
                using (var b = (Bitmap)eventArgs.Frame.Clone())
                    b.Save(FileName, ImageFormat.Png);
                saved = true;
            }
            catch (Exception ex)
            {
                error = ex;
                // Stopping the device also ends TakeImage's loop through IsRunning, after which
                // that loop rethrows error.
                StopCam();
            }

        }

        private void StopCam()
        {
            // Only signals a running device; SignalToStop returns without waiting for the capture
            // thread to finish.
            if (vd?.IsRunning ?? false)
                vd.SignalToStop();
        }

        private bool IsCameraExists()
        {
            return !String.IsNullOrEmpty(SelectedCam) && GetAvailableCams().ContainsKey(SelectedCam);
        }

        private static Size[] GetAvailableSizes(VideoCaptureDevice captureDevice)
        {
            return captureDevice.VideoCapabilities.Select(x => x.FrameSize).ToArray();
        }

        private static Dictionary<string, string> GetAvailableCams()
        {
            var cams = new FilterInfoCollection(FilterCategory.VideoInputDevice).Cast<FilterInfo>();

            // Keyed by display name, so two devices with the same name make ToDictionary throw
            // ArgumentException.
            return cams.Select(x => new { x.Name, x.MonikerString }).ToDictionary(x => x.Name, y => y.MonikerString);
        }
    }   
}
