/*
 * Abstract pooled-object base with a recycle flag and abstract Do and Recycle hooks.
 */
using UnityEngine;

public abstract class GameobjectPool : MonoBehaviour{
    public bool recycle = false;
    public abstract void Do();
    public abstract void Recycle();

}
