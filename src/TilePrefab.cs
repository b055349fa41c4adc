/*
 * Spawned visual for one grid cell: it lists the connections the generator matches against
 * neighbours and, per direction, the objects to show or hide when that side is joined. After
 * generation its inactive joiner objects are destroyed, and border tiles lose their playable
 * components.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TilePrefab : MonoBehaviour {
    public int TileWidth = 1, TileHeight = 1;
    public List<ConnectionSpecification> Connections;
    public List<TileJoiner> joiners;

    /// <summary>
    /// Every joiner for the direction is applied, so several joiners can share one side.
    /// </summary>
    public void Join(Direction direction) {
        foreach (TileJoiner join in joiners.Where(t => t.direction == direction).ToArray()) {
            foreach (GameObject g in join.ShowOnJoin)
                g.SetActive(true);
            foreach (GameObject g in join.HideOnJoin)
                g.SetActive(false);
        }
    }

    public void CleanUpUnusedConnections() {
        foreach (TileJoiner join in joiners) {
            foreach (GameObject g in join.ShowOnJoin) {
                if (!g.activeSelf)
                    Destroy(g);
            }
            foreach (GameObject g in join.HideOnJoin) {
                if (!g.activeSelf)
                    Destroy(g);
            }
        }
    }

    public void RemovePlayableElements() {
        IPlayableMapRequired[] playables = GetComponentsInChildren<IPlayableMapRequired>();

        foreach (var play in playables) {
            MonoBehaviour moni = play as MonoBehaviour;
            if (moni == null) { continue; }
            if (play.DestroyWholeGameObjectWhenNotPlayable)
                Destroy(moni.gameObject);
            else
                Destroy(moni);
        }
    }
}
