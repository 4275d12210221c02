/*
 * Shared grid vocabulary: what a grid cell holds, the four neighbour directions, kinds of grid
 * object, construction animation styles, and a serializable set of neighbouring sections.
 */
using System;
using UnityEngine;

public enum GridSectionType 
{
    Empty, Exit, PlayerStart, Object, Blocking
}

public enum NeighbourDirection
{
    Left, Right, Up, Down
}

public enum GridObjectType
{
    None, Light, Map, Token, Boot, Warp, BadToken, Reshuffle, Random
}

public enum ConstructionAnimationType 
{
    None, Random, Movement, MovementRandomDirection, ScaleUp
} 

[Serializable]
public struct Neighbours
{
    public GridSection leftNeighbour;
    public GridSection rightNeighbour;
    public GridSection upNeighbour;
    public GridSection downNeighbour;
}
