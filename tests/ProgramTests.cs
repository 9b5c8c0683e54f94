/*
 * These tests run the built program as a separate Mono process and check what it prints, its exit
 * code and the PNG file it writes. Run starts the process, collects all its output, waits for it
 * to end and checks the exit code. Each test then inspects that output or the saved file.
 */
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
        private static string Run(string arguments, int exitCode = 0)
        {
            var start = new ProcessStartInfo("mono", "Program.exe " + arguments)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                RedirectStandardOutput = true,
                UseShellExecute = false
            };
            using (var process = Process.Start(start))
            {
                // Standard output is read to the end before waiting, because the process could
                // block on a full output pipe and never exit.
                var output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(exitCode, process.ExitCode);
                return output;
            }
        }

        [Fact]
        public void ListCamPrintsEachCameraWithEverySize()
        {
            // The expected text is each camera's sizes in the order they are listed, each on its
            // own line ending in "\n".
            Assert.Equal(
                "Desk Cam, {Width=800, Height=600}\nDesk Cam, {Width=640, Height=480}\n" +
                "Desk Cam, {Width=1280, Height=720}\nLaptop Cam, {Width=640, Height=480}\n" +
                "Laptop Cam, {Width=320, Height=240}\n",
                Run("list_cam"));
        }

        [Theory]
        [InlineData(1280, 720, 1280, 720, false)]
        [InlineData(100, 100, 800, 600, false)] // not offered: the camera's default size
        [InlineData(1280, 720, 1280, 720, true)] // a file from an earlier run is replaced
        public void TakeImageSavesPng(int width, int height, int savedWidth, int savedHeight, bool fileExists)
        {
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            if (fileExists) File.WriteAllText(file, "");
            Run($"take_image -c \"Desk Cam\" -f {file} -w {width} -h {height}");
            using (var image = Image.FromFile(file))
            {
                Assert.Equal(ImageFormat.Png, image.RawFormat);
                Assert.Equal(new Size(savedWidth, savedHeight), image.Size);
            }
            File.Delete(file);
        }

        [Theory]
        [InlineData("Nope", true, "", 0)]
        [InlineData("\"Desk Cam\"", false, "Generic Error", 255)] // the file cannot be saved: exit code -1
        public void TakeImageWritesNoFile(string camera, bool folderExists, string printed, int exitCode)
        {
            // A random name keeps runs apart. When folderExists is false, the file's parent folder
            // does not exist, so saving fails.
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            if (folderExists) Directory.CreateDirectory(folder);
            var file = Path.Combine(folder, "x.png");
            // An empty printed string makes StartsWith pass for any output, so the "Nope" case
            // checks only exit code 0 and that no file was written.
            Assert.StartsWith(printed, Run($"take_image -c {camera} -f {file}", exitCode));
            Assert.False(File.Exists(file));
        }
    }
}
