/*
 * Declares a GameObject signal that can be read and a call that resets it.
 */
using UnityEngine;

public interface IGameObjectSignal
{
    GameObject getGameObjectSignal();
    void resetGameObjectSignal();
}
