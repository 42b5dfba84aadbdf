/*
 * Keeps a list of Life objects and forwards each Tick to them in registration order.
 */
using UnityEngine;
using System.Collections.Generic;

public class LifeManager : SingleInstance<LifeManager>
{
    List<Life> manager = new List<Life>();

	public void Init()
    {
        // Register appends without checks, so calling Init twice ticks each manager twice.
        Register();
    }

    public void Register()
    {
        manager.Add(SingleInstance<EventManager>.Instance);
        manager.Add(SingleInstance<WindowsManger>.Instance);
    }
    
    public void Tick(float interval)
    {
        foreach (Life life in manager)
        {
            life.Tick(interval);
        }
    }
}
