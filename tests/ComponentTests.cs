/*
 * Checks the spin of ObjectRotation over time and the angle CalculateAngle gives between two
 * points.
 */
using UnityEngine;
using Xunit;

public class ComponentTests : SceneTest
{
    [Fact]
    public void ObjectRotationTurnsOnceASecondAroundZ()
    {
        var coin = new GameObject("Coin");
        coin.AddComponent<ObjectRotation>();

        // Fifteen steps of a sixtieth of a second make a quarter second, and 90 degrees in that
        // time is one full turn a second.
        Host.Step(15, 1f / 60f);

        Assert.Equal(90f, coin.transform.eulerAngles.z, 2);
        Assert.Equal(0f, coin.transform.eulerAngles.x, 2);
    }

    [Fact]
    public void CalculateAngleGivesDegreesAgainstTheHorizontal()
    {
        var from = new GameObject("From").AddComponent<CalculateAngle>();
        var to = new GameObject("To");
        from.transform.position = new Vector3(1, 1, 5);
        to.transform.position = new Vector3(2, 2, -3);

        // Only x and y count: (1,1) to (2,2) is 45 degrees whatever z is, and (0,0) to (-1,1) is
        // -45, not 135.
        Assert.Equal(45f, CalculateAngle.GetAngle(from.transform.position, to.transform.position), 3);
        Assert.Equal(-45f, CalculateAngle.GetAngle(new Vector3(0, 0, 0), new Vector3(-1, 1, 0)), 3);
        Assert.Equal(180f, CalculateAngle.RadToDegree(Mathf.PI), 3);
    }

    [Fact]
    public void CalculateAngleOnOneVerticalIsNinetyDegrees()
    {
        Assert.Equal(90f, CalculateAngle.GetAngle(new Vector3(3, 0, 0), new Vector3(3, 2, 0)), 3);
        // A zero x difference gives 90 degrees, and two equal points give NaN.
        Assert.True(float.IsNaN(CalculateAngle.GetAngle(new Vector3(3, 2, 0), new Vector3(3, 2, 0))));
    }
}
