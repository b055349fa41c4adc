// Stand-in for Easy Save 2's ES2 class: the flag that ES2Init sets once its types are registered.
public class ES2
{
    public static bool initialised;
}
