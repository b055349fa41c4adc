/*
 * Generator that decorates its own section of the map (placing prefabs in it) once started.
 */
namespace MapGeneration
{
    public interface ISubSectionGenerator
    {
        void StartDecoration();
    }
}
