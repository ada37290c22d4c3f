using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Clock control style, on the "Selector" child of a widget or balloon: a hand that reaches noon
/// at the click moment. It draws itself as its object's Text, so a text screen shows it.
/// </summary>
public class ClockView : MonoBehaviour, IView
{
    private int id;
    protected float range;

    public void set_id(int id)
    {
        this.id = id;
    }

    public int get_id()
    {
        return id;
    }

    public GameObject get_gameObject()
    {
        return gameObject;
    }

    /// <summary>Code 1 lights the view up for its click moment, any other code puts it back.</summary>
    public void highlight(int Code)
    {
        GetComponent<Image>().color = Code == 1 ? Color.yellow : Color.white;
    }

    public void update_view(int current_hour, bool reinforcement_on)
    {
        GetComponent<Text>().text = face(current_hour) + (reinforcement_on ? " CLICK" : "");
        highlight(reinforcement_on ? 1 : 0);
    }

    /// <summary>Keeps how many hours past noon the click moment lasts.</summary>
    public void reinforce_click_moment(float range)
    {
        this.range = range;
    }

    /// <summary>Shows that this view was picked.</summary>
    public void win()
    {
        GetComponent<Text>().text = "picked";
    }

    public void destroy_view()
    {
        GetComponent<Text>().text = string.Empty;
        Destroy(this);
    }

    /// <summary>The hand at the given hour, 0 being noon.</summary>
    protected virtual string face(int hour)
    {
        return "clock " + (hour == 0 ? 12 : hour) + "h";
    }
}
