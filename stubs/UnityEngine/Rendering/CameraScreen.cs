// Stand-in for UnityEngine.Camera: the screen size the camera maps onto (the engine's Screen).
namespace UnityEngine
{
    public sealed partial class Camera
    {
        static int ScreenWidth => 1920;
        static int ScreenHeight => 1080;
    }
}
