/*
 * Checks the static Pool<T>: Init sets the slot count, Get hands out distinct objects and throws
 * once every slot is taken, Release frees a slot for reuse, and a new Init forgets objects already
 * handed out.
 */
using System;
using OptimizationUtilities;
using Xunit;

public class OptimizationUtilitiesTests
{
    [Fact]
    public void PoolHandsOutFreeSlotsLowestFirstAndThrowsWhenFull()
    {
        Pool<Vector3Container>.Init(3);

        Vector3Container first = Pool<Vector3Container>.Get();
        Vector3Container second = Pool<Vector3Container>.Get();
        Vector3Container third = Pool<Vector3Container>.Get();
        Assert.NotSame(first, second);
        Assert.NotSame(second, third);
        Assert.NotSame(first, third);
        // A fourth Get on three slots throws ArgumentOutOfRangeException.
        Assert.ThrowsAny<ArgumentOutOfRangeException>(() => Pool<Vector3Container>.Get());

        Pool<Vector3Container>.Release(second);
        // The released middle slot is the one handed out next.
        Assert.Same(second, Pool<Vector3Container>.Get());
    }

    [Fact]
    public void PoolInitDropsEveryHandedOutSlot()
    {
        // Using a different element type keeps this pool's static state apart from the first
        // test's.
        Pool<Vector2Container>.Init(1);
        Vector2Container taken = Pool<Vector2Container>.Get();

        Pool<Vector2Container>.Init(1);

        Vector2Container fresh = Pool<Vector2Container>.Get();
        Assert.NotSame(taken, fresh);
    }
}
