using System;
using System.Collections.Generic;

// A pool of objects made by a create function from one original, popped in the order made; pop makes
// more when it runs dry.
public class CGameObjectpool<T> where T : class
{
    readonly Stack<T> objects = new Stack<T>();
    readonly T original;
    readonly Func<T, T> create;

    public CGameObjectpool(short count, T original, Func<T, T> create)
    {
        this.original = original;
        this.create = create;
        var made = new T[count];
        for (int i = 0; i < count; i++) made[i] = create(original);
        for (int i = count - 1; i >= 0; i--) objects.Push(made[i]);
    }

    public T pop()
    {
        return objects.Count > 0 ? objects.Pop() : create(original);
    }

    public void push(T obj)
    {
        if (!objects.Contains(obj)) objects.Push(obj);
    }
}
