/*
 * A singleton that fulfils Life with an empty constructor and a Tick that does nothing.
 */
using UnityEngine;

public class EventManager : SingleInstance<EventManager>, Life
{

    public EventManager()
    {

    }

    public void Tick(float interval)
    {

    }
}
