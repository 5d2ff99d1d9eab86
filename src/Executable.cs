/*
 * Contract for an executable task that exposes completion, readiness, a priority, and whether it
 * persists or runs between scenes.
 */
using UnityEngine;

public interface Executable {
    void Execute();
    bool Completed {
        get;
    }
    bool CanExecute {
        get;
    }
    bool PersistsBetweenScenes {
        get;
    }
    int Priority {
        get;
    }
    bool ExecutesBetweenScenes {
        get;
    }
}
