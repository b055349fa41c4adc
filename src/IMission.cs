/*
 * Mission with name key, display name, description, picture and a settable id, started through
 * StartMission.
 */
using UnityEngine;

public interface IMission {
    string NameKey {
        get;
    }
    string Name {
        get;
    }
    string Description {
        get;
    }
    Sprite Picture {
        get;
    }
    string MissionId { get; set; }

    void StartMission();
}
