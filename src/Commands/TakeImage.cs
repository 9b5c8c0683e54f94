/*
 * The take_image verb: CommandLine fills these options from the arguments, and Execute passes them
 * to WebCam to capture one frame as a PNG file.
 */
using CommandCam;
using CommandLine;
using System.Drawing;

namespace CommandCam.Commands
{
    [Verb("take_image", false, HelpText = "Robi zdjęcie i zapisuje do pliku")]
    public class TakeImage : ICommand
    {
        #region Opcje  
        /// <summary>
        /// Width and Height must together equal one of the sizes list_cam prints; a pair with no
        /// match makes WebCam set a null resolution.
        /// </summary>
        [Option('w', "width", Required = false, HelpText = "Szerokość zdjęcia", Default = 640)]
        public int Width { get; set; }

        [Option('h', "height", Required = false, HelpText = "Wysokość zdjęcia", Default = 480)]
        public int Height { get; set; }

        /// <summary>
        /// The file is written with PNG encoding whatever its extension.
        /// </summary>
        [Option('f', "file", Required = true, HelpText = "Nazwa ze ścieżką do pliku ze zdjęciem .png")]
        public string FileName { get; set; }

        [Option('c', "camera", Required = true, HelpText = "Nazwa kamery")]
        public string Camera { get; set; }
        #endregion

        public void Execute()
        {
            // Runs synchronously; returns once the frame is saved or capture has stopped.
            WebCam webCam = new WebCam(Camera, new Size(Width, Height), FileName);
            webCam.TakeImage();          
        }
    }
}
