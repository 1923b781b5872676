/*
 * Defines five fixed road positions as shared instances with no state of their own. Positions are
 * told apart by reference.
 */
using System.Collections.Generic;

public class RoadPosition
{
    private static readonly RoadPosition left = new RoadPosition();
    private static readonly RoadPosition subLeft = new RoadPosition();
    private static readonly RoadPosition middle = new RoadPosition();
    private static readonly RoadPosition subRight = new RoadPosition();
    private static readonly RoadPosition right = new RoadPosition();

    /// <summary>
    /// Lists the positions from left to right. These initializers read the backing fields declared
    /// above, so they must stay after them. CirculablePositions leaves out the two sub positions.
    /// </summary>
    public static readonly List<RoadPosition> OrderedPositions = new List<RoadPosition> { Left, SubLeft, Middle, SubRight, Right };
    public static readonly List<RoadPosition> CirculablePositions = new List<RoadPosition> { Left, Middle, Right };

    public static RoadPosition Left => left;
    public static RoadPosition SubLeft => subLeft; 
    public static RoadPosition Middle => middle;
    public static RoadPosition SubRight => subRight; 
    public static RoadPosition Right => right;
    
}
