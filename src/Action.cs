/*
 * Enumerates game actions, from login through playing, ads, passing and dying.
 */
using UnityEngine;

public enum Action
{
    Login,
    NewLevel,
    RestartLevel,
    Playing,
    LoginOut,
    PlayAd,
    PassLevel,
    Died,
}
