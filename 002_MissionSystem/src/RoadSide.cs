/*
 * Defines a fixed pair of road sides, each pairing a position with an angle vector, exposed as
 * shared static instances and as an ordered array.
 */
using UnityEngine;

public class RoadSide
{
    private Vector3 sidePosition;
    private Vector3 sideAngle;

    /// <summary>
    /// The constructor is private, so Left and Right stay the only instances and can be compared by
    /// reference.
    /// </summary>
    private RoadSide(Vector3 sidePosition, Vector3 sideAngle)
    {
        this.sidePosition = sidePosition;
        this.sideAngle = sideAngle;
    }

    private readonly static RoadSide left = new RoadSide(new Vector3(-3,0,12),new Vector3(0,180,0));
    private readonly static RoadSide right = new RoadSide(new Vector3(3,0,16),new Vector3(0,0,0));
    /// <summary>
    /// The order is Left then Right, and OrderedSides returns this same array on every call.
    /// </summary>
    private readonly static RoadSide[] orderedSides = new[] { left, right };

    public static RoadSide Left
    {
        get
        {
            return left;
        }
    }

    public static RoadSide Right
    {
        get
        {
            return right;
        }
    }

    public static RoadSide[] OrderedSides
    {
        get
        {
            return orderedSides;
        }
    }
    public Vector3 Position
    {
        get
        {
            return sidePosition;
        }
    }

    public Vector3 Angle
    {
        get
        {
            return sideAngle;
        }
    }
}
