using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The one-switch selector. Its hands turn at GameState.rotationSpeed hours per second of selector
/// time, which runs from the selector's creation and stops while paused; 12 hours make a turn. With
/// N clocks, the k-th in id order is at its click moment while floor(hours * N / 12) = k, so the
/// widgets come to noon one after another.
/// </summary>
public class Gnomon : MonoBehaviour
{
    /// <summary>The clocks by id. An id stays valid while other clocks are removed.</summary>
    public SortedDictionary<int, BClock> BClocks = new SortedDictionary<int, BClock>();
    /// <summary>The id that the next add_bclock gives.</summary>
    public int next_clock_id;

    private float created;
    private float pausedAt;
    private float pausedFor;
    private int pauses;

    public int current_number_clocks { get { return BClocks.Count; } }

    void Awake()
    {
        created = Time.time;
    }

    /// <summary>Registers the view on the widget's "Selector" child under the next id.</summary>
    public void add_bclock(GameObject widget)
    {
        IView view = widget.transform.FindChild("Selector").GetComponent<IView>();
        view.set_id(next_clock_id);
        BClocks.Add(next_clock_id++, new BClock(view));
        reinforce();
    }

    public void remove_clock(int id)
    {
        BClocks[id].view.destroy_view();
        BClocks.Remove(id);
        reinforce();
    }

    /// <summary>Stops the hands. Pauses nest: each end_pause undoes one.</summary>
    public void pause()
    {
        if (pauses++ == 0)
            pausedAt = Time.time;
    }

    public void end_pause()
    {
        if (pauses > 0 && --pauses == 0)
            pausedFor += Time.time - pausedAt;
    }

    /// <summary>The id of the clock at its click moment at that time, -1 while paused.</summary>
    public int select(float time)
    {
        if (pauses > 0 || BClocks.Count == 0)
            return -1;
        int id = BClocks.Keys.ElementAt(current(hours(time)));
        BClocks[id].view.win();
        return id;
    }

    /// <summary>Tells every view its own hour, noon being its click moment, and whether it is there.</summary>
    void Update()
    {
        float h = hours(Time.time);
        int k = 0;
        foreach (BClock clock in BClocks.Values)
        {
            float own = (h - 12f * k / BClocks.Count + 12f) % 12f;
            clock.view.update_view((int)own, pauses == 0 && current(h) == k);
            k++;
        }
    }

    /// <summary>The hours on the hands at that time, mod 12.</summary>
    private float hours(float time)
    {
        return ((pauses > 0 ? pausedAt : time) - created - pausedFor) * GameState.rotationSpeed % 12f;
    }

    private int current(float hours)
    {
        return Math.Min((int)(hours * BClocks.Count / 12f), BClocks.Count - 1);
    }

    /// <summary>Tells every view how many hours past noon its click moment lasts.</summary>
    private void reinforce()
    {
        foreach (BClock clock in BClocks.Values)
            clock.view.reinforce_click_moment(12f / BClocks.Count);
    }
}

/// <summary>One clock of the selector: the view it drives.</summary>
public class BClock
{
    public IView view;

    public BClock(IView view)
    {
        this.view = view;
    }
}
