/// <summary>
/// Objective source built from sub-sources that exposes them and the LastSource, and can skip one
/// sub-source on the next draw.
/// </summary>
public interface ICompositeObjectiveSource : IGameObjectiveSource, IIgnoreSubsource {
    IGameObjectiveSource[] Sources {
        get;
    }

    IGameObjectiveSource LastSource {
        get;
    }
}

public interface IIgnoreSubsource {
    void IgnoreOnNextDraw(IGameObjectiveSource source);
}
