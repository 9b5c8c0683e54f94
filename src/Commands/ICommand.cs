/*
 * Lets Program run any parsed verb through a single Execute.
 */
namespace CommandCam.Commands
{
    public interface ICommand
    {
        void Execute();
    }
}
