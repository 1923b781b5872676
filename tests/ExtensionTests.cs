/*
 * Checks the helpers in CustomExtensions and StaticHelpers: array search, clamping, number
 * formatting, joining a date with a time, enum listing, recursive layers and particle emission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomExtensions;
using StaticHelpers;
using UnityEngine;
using Xunit;

public class ExtensionTests : SceneTest
{
    private enum Lane { Left, Middle, Right }

    [Fact]
    public void ExtensionMethodsFollowTheirRules()
    {
        string[] names = { "ann", "bob" };
        Assert.True(names.Contains("bob"));
        Assert.False(names.Contains("carl"));
        Assert.True(names.Contains(n => n.StartsWith("a")));
        Assert.Equal("bob", names.Find(n => n.Length == 3 && n[0] == 'b'));
        Assert.Null(names.Find(n => n == "carl"));
        Assert.Equal(1, names.FindIndex(n => n == "bob"));
        Assert.Equal(-1, names.FindIndex(n => n == "carl"));

        Assert.Equal(9, new List<int> { 3, 9, 1 }.Max());
        // Enclose clamps into the closed range: 0 becomes 1, 7 becomes 5, and 3 stays 3.
        Assert.Equal(1, 0.Enclose(1, 5));
        Assert.Equal(5, 7.Enclose(1, 5));
        Assert.Equal(3, 3.Enclose(1, 5));

        // Thousands are grouped with dots, and numbers under 1000 get none.
        Assert.Equal("1.234.567", 1234567.FormatNumberWithDots());
        Assert.Equal("999", 999.FormatNumberWithDots());
        Assert.Equal("0", 0.FormatNumberWithDots());

        var date = new DateTime(2026, 3, 4, 22, 0, 0, DateTimeKind.Utc).GetDateWithTime(new TimeSpan(1, 8, 30, 15));
        // The result keeps the source's calendar date and takes only the span's hours, minutes and
        // seconds, dropping both its one day and the source's 22:00. It is marked Local even
        // though the source was UTC.
        Assert.Equal(new DateTime(2026, 3, 4, 8, 30, 15), date);
        Assert.Equal(DateTimeKind.Local, date.Kind);

        // Values come back in declaration order.
        Assert.Equal(new[] { Lane.Left, Lane.Middle, Lane.Right }, EnumHelpers.GetValues<Lane>().ToArray());
    }

    [Fact]
    public void SetLayerRecursivelyReachesEveryDescendant()
    {
        var root = new GameObject("Root");
        var child = new GameObject("Child");
        var grandchild = new GameObject("Grandchild");
        child.transform.parent = root.transform;
        grandchild.transform.parent = child.transform;

        // The layer reaches the grandchild, two levels down.
        root.SetLayerRecursively(8);

        Assert.Equal(new[] { 8, 8, 8 }, new[] { root.layer, child.layer, grandchild.layer });
    }

    [Fact]
    public void EmissionCanBeSwitchedOffAndOn()
    {
        var particles = new GameObject("Sparks").AddComponent<ParticleSystem>();

        particles.DisableEmission();
        Assert.False(particles.emission.enabled);
        particles.EnableEmission();
        Assert.True(particles.emission.enabled);
    }
}
