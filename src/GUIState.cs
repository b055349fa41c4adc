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
    Game
}
