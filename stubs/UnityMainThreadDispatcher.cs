// Stand-in for the UnityMainThreadDispatcher script: what is queued starts as a coroutine in the next frame's
// Update, on the main thread.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    static UnityMainThreadDispatcher instance;
    readonly Queue<IEnumerator> queue = new Queue<IEnumerator>();

    public static UnityMainThreadDispatcher Instance()
    {
        if (!instance) throw new Exception("UnityMainThreadDispatcher is not in the scene");
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    public void Enqueue(IEnumerator action)
    {
        lock (queue) queue.Enqueue(action);
    }

    void Update()
    {
        lock (queue)
            while (queue.Count > 0) StartCoroutine(queue.Dequeue());
    }
}
