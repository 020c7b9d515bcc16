using System;
using System.Collections;

// One call to the game's server: the API's path, its parameters and what is done with the answer's data.
public class CApiRequest
{
    public string path { get; private set; }
    public Hashtable param { get; private set; }
    private Action<object> on_answer;

    public CApiRequest(string path, Hashtable param, Action<object> on_answer)
    {
        this.path = path;
        this.param = param;
        this.on_answer = on_answer;
    }

    public void answer(object data)
    {
        if (on_answer != null) on_answer(data);
    }
}
