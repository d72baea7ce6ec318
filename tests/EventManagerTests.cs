/*
 * Checks EventManager's string-keyed listeners. Plain and int-argument listeners fire on trigger,
 * and a removed listener stops firing while its event code stays registered. Registering a
 * listener with another argument type under a code already in use throws.
 */
using System;
using Xunit;

public class EventManagerTests
{
    [Fact]
    public void ListenersWithAndWithoutArgumentsAreCalledUntilRemoved()
    {
        var events = new EventManager();
        int plain = 0, sum = 0;
        Action onPlain = () => plain++;
        Action<int> onNum = n => sum += n;
        events.AddEventListener("Plain", onPlain);
        events.AddEventListener<int>("Num", onNum);

        events.TriggerEvent("Plain");
        events.TriggerEvent<int>("Num", 7);
        // After this, only the second Plain trigger goes unheard, so plain ends at 1; the code
        // itself is kept, as IsContainsEvent shows.
        events.RemoveEventListener("Plain", onPlain);
        events.TriggerEvent("Plain");

        Assert.Equal(1, plain);
        Assert.Equal(7, sum);
        Assert.True(events.IsContainsEvent("Plain"));
    }

    [Fact]
    public void ListenerOfAnotherTypeUnderTheSameCodeIsRefused()
    {
        var events = new EventManager();
        events.AddEventListener<int>("Code", n => { });
        Assert.Throws<Exception>(() => events.AddEventListener<string>("Code", s => { }));
    }
}
