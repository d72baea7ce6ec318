/*
 * Schedules two delayed callbacks on a GameUtility, cancels them with stopAllDelayTime, then
 * schedules a third and runs the engine past the delay. Only the one added after the cancel may
 * fire, so fired ends at 100.
 */
using UnityEngine;
using Xunit;

public class GameUtilityTests
{
    [Fact]
    public void StopAllDelayTimeDropsTheWaitingCallbacksOnly()
    {
        TestGame.BootEngine();
        var utility = new GameObject("Utility").AddComponent<GameUtility>();
        int fired = 0;
        utility.DelayTime(1f, () => fired += 1);
        utility.DelayTime<int>(1f, n => fired += n, 10);
        utility.stopAllDelayTime();
        utility.DelayTime(1f, () => fired += 100);
        Engine.Run(2f);
        Assert.Equal(100, fired);
    }
}
