using UnityEngine;

/// <summary>
/// The Ball control style: a ball that rolls along a track of twelve hours; the click moment is the
/// goal at the track's start, as wide as the click moment lasts.
/// </summary>
public class BallView : ClockView
{
    protected override string face(int hour)
    {
        char[] track = new char[12];
        for (int i = 0; i < 12; i++)
            track[i] = i == hour ? 'o' : i < range ? '=' : '-';
        return "ball " + new string(track);
    }
}
