/*
 * Objective contract: description, ID and active flag, Start and Cleanup, completion state, float
 * progress with ProgressChanged, plus InjectCompleted.
 */
using System;

public interface IGameObjective {
    string Description {
        get;
    }

    string ID {
        get;
    }

    bool Active {
        get;
        set;
    }

    void Start();
    bool Completed {
        get;
    }
    void Cleanup();
    float Progress {
        get;
    }
    event Action<float> ProgressChanged;

    void InjectCompleted();
}
