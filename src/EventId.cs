/*
 * Lists event identifiers; Undefine is first, so it is the default zero value.
 */
using UnityEngine;

public enum EventId
{
    Undefine,
    OnStartGame,
    OnGameOver,
}
