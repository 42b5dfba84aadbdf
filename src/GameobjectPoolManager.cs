/*
 * Implements Life with an empty Tick, so ticking it has no effect.
 */
using UnityEngine;

public class GameobjectPoolManager : Life {
    public void Tick(float interval)
    { 
    
    }

}
