/*
 * Top-level GUI phases: base, mission selection, moving into a game, and in game.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.SceneManagement;

public enum GUIState {
    Base,
    MissionSelect,
    GoingToGame,
    Game,

    // Other names the code uses for the phases above.
    Main = Base,
    BaseScene = Base,
    BaseMenu = Base,
    Outpost = Base,
    NORMAL = Base,
    Title = Base,
    Maker = Base,
    MidWave = Base,
    GAMEPLAY = Game
}
