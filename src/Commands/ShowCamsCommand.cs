/*
 * The list_cam verb prints each video input device with every frame size it reports.
 */
using CommandCam;
using CommandLine;

namespace CommandCam.Commands
{
    [Verb("list_cam", false, HelpText = "Listuje kamery zainstalowane w systemie")]
    public class ShowCamsCommand : ICommand
    {
        public void Execute()
        {
            WebCam.ListCameras();
        }
    }
}
