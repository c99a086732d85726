/*
 * Scope of a change: one terrain, one area, or all areas.
 */
using UnityEngine;

public enum ApplyChanges
{
    Terrain = 0,
    TerrainArea = 1,
    AllTerrainAreas = 2,
}
