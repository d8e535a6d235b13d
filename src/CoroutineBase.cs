/*
 * Base for components whose work is one Execute coroutine. Play and Stop start and stop it by its
 * string name, which Unity needs for the string form of StopCoroutine to reach it.
 */
using System.Collections;
using UnityEngine;

public abstract class CoroutineBase : MonoBehaviour
{
    public abstract IEnumerator Execute();
    public virtual void Play()
    {
        StartCoroutine("Execute");
    }
    public virtual void Stop()
    {
        StopCoroutine("Execute");
    }
}
