// Stand-in for Vuforia's IVideoBackgroundEventHandler (device SDK stand-in, see README).
namespace Vuforia
{
    public interface IVideoBackgroundEventHandler
    {
        void OnVideoBackgroundConfigChanged();
    }
}
