/*
 * How a map chunk generator finished a section: it failed, completed it, or divided it into sub-sections
 * (listed in the message) that other generators fill.
 */
namespace MapGeneration
{
    public enum GenerationCompletionCode
    {
        failed,
        complete,
        subDivision
    }
}
