/*
 * Supplies a scroll list with its cell count, each cell's size, and a factory that builds the cell
 * for an index.
 */
using UnityEngine;

public interface IScrollDelegate {
    float CellSize(int index);
    int CellCount { get; }
    GameObject CreateCellAtIndex(int index);
}
