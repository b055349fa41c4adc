/*
 * Asset counting the map pieces found in this run. Each piece has a sprite while it lies on the map and
 * one once revealed; when all pieces are found, the final wave can be chosen. Adding a piece raises
 * OnPiecesUpdated with the new count.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "MapPieceManager", menuName = "RA/Map Piece Manager")]
public class MapPieceManager : ScriptableObject {
    [SerializeField]
    private Sprite[] pieceRepresentations;

    [SerializeField]
    private Sprite[] revealedPieceRepresentations;

    public Sprite[] PieceRepresentations => pieceRepresentations;

    public Sprite[] RevealedPieceRepresentations => revealedPieceRepresentations;

    public int CurrentPieces { get; set; }

    public bool HasEnoughPieces => CurrentPieces >= pieceRepresentations.Length;

    public event Action<int> OnPiecesUpdated;

    public void AddPiece() {
        CurrentPieces++;
        OnPiecesUpdated?.Invoke(CurrentPieces);
    }
}
