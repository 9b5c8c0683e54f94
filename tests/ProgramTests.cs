using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace CommandCam.Tests
{
    public class ProgramTests
    {
        // Runs the built program under Mono and returns its output once its process has ended, so a
        // saved PNG is whole.
        private static string Run(string arguments)
        {
            var start = new ProcessStartInfo("mono", "Program.exe " + arguments)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output;
            }
        }

        [Fact]
        public void ListCamPrintsEachCameraWithEverySize()
        {
            Assert.Equal(
                "Desk Cam, {Width=800, Height=600}\nDesk Cam, {Width=640, Height=480}\n" +
                "Desk Cam, {Width=1280, Height=720}\nLaptop Cam, {Width=640, Height=480}\n" +
                "Laptop Cam, {Width=320, Height=240}\n",
                Run("list_cam"));
        }

        [Theory]
        [InlineData(1280, 720, 1280, 720)]
        [InlineData(100, 100, 800, 600)] // not offered: the camera's default size
        public void TakeImageSavesPng(int width, int height, int savedWidth, int savedHeight)
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            Run($"take_image -c \"Desk Cam\" -f {file} -w {width} -h {height}");
            using (var image = Image.FromFile(file))
            {
                Assert.Equal(ImageFormat.Png, image.RawFormat);
                Assert.Equal(new Size(savedWidth, savedHeight), image.Size);
            }
            File.Delete(file);
        }

        [Theory]
        [InlineData("Nope", true, "")]
        [InlineData("\"Desk Cam\"", false, "Generic Error")] // the file cannot be saved
        public void TakeImageWritesNoFile(string camera, bool folderExists, string printed)
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            if (folderExists) Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, "x.png");
            Assert.StartsWith(printed, Run($"take_image -c {camera} -f {file}"));
            Assert.False(File.Exists(file));
        }
    }
}
