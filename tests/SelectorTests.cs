/*
 * Checks the Gnomon selector directly on the Welcome scene's three widgets. Each test restarts the
 * host and keeps the first active Gnomon and its start time in statics. The tests cover which
 * clock select reports at given times, pausing, removal and speed zero.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The selector's rules, on the Welcome scene's three widgets at one hour a second.</summary>
public class SelectorTests
{
    private static Gnomon selector;
    private static float created;

    private static void Welcome()
    {
        Start();
        // The first active Gnomon found is the Welcome scene's selector.
        selector = Engine.objects.Select(o => o.GetComponent<Gnomon>()).First(g => g != null && g.gameObject.activeInHierarchy);
        created = Time.time;
    }

    [Fact]
    public void SelectAnswersTheClockAtItsClickMomentInTurn()
    {
        Welcome();
        // The click moments fall 1, 5 and 9 seconds after the start, then cycle back to clock 0 at
        // 13.
        Assert.Equal(new[] { 0, 1, 2, 0 }, new[] { 1f, 5f, 9f, 13f }.Select(t => selector.select(created + t)));
    }

    [Fact]
    public void WhilePausedNothingIsSelectedAndTheHandsStop()
    {
        Welcome();
        selector.pause();
        // The short wait lets the views settle before the snapshot.
        Do("wait 0.02");
        string[] before = Widgets().Select(View).ToArray();
        Do("wait 5");
        Assert.Equal(-1, selector.select(Time.time));
        Assert.Equal(before, Widgets().Select(View).ToArray());
        selector.end_pause();
        // After end_pause, clock 0 answers again one second on.
        Assert.Equal(0, selector.select(Time.time + 1f));
    }

    [Fact]
    public void IdsStayAfterARemoval()
    {
        Welcome();
        // Removing clock 1 leaves two clocks; clock 2 keeps id 2 and its moment at 7 seconds.
        selector.remove_clock(1);
        Assert.Equal(2, selector.current_number_clocks);
        Assert.Equal(new[] { 0, 2 }, new[] { 1f, 7f }.Select(t => selector.select(created + t)));
        Assert.Equal(2, selector.BClocks[2].view.get_id());
    }

    [Fact]
    public void AtSpeedZeroTheFirstClockStaysAtItsClickMoment()
    {
        Welcome();
        // With the hands stopped, clock 0 stays at its click moment however long the wait.
        GameState.rotationSpeed = 0;
        Do("wait 6");
        Assert.EndsWith("CLICK", View(Widgets()[0]));
        Assert.Equal(0, selector.select(Time.time));
    }
}
