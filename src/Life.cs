/*
 * Contract for objects that LifeManager advances through Tick with an interval.
 */
using UnityEngine;

public interface Life
{
    void Tick(float interval);
}
