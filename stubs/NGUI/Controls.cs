// Stand-in for the NGUI kit's controls: UIButton with the click callbacks a scene wires,
// EventDelegate, UITable, the scroll views and UI2DSpriteAnimation.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>A scene's wiring: a public method of a component, with its arguments.</summary>
[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;
    public object[] parameters;

    public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
    {
        this.target = target;
        this.methodName = methodName;
        this.parameters = parameters;
    }

    EventDelegate() { }

    public void Execute()
    {
        var method = target.GetType().GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == parameters.Length);
        method.Invoke(target, parameters);
    }
}

public class UIButton : MonoBehaviour
{
    /// <summary>A disabled button takes no touch (Engine.Click refuses it).</summary>
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        foreach (var d in onClick.ToList()) d.Execute();
    }
}

public class UITable : MonoBehaviour
{
    public int columns;

    /// <summary>Lays the active children out in rows (and columns), each a cell of its widget's size.</summary>
    public void Reposition()
    {
        int i = 0;
        for (int c = 0; c < transform.childCount; c++)
        {
            var child = transform.GetChild(c);
            if (!child.gameObject.activeSelf) continue;
            var w = child.GetComponent<UIWidget>();
            int col = columns > 0 ? i % columns : 0, row = columns > 0 ? i / columns : i;
            child.localPosition = new Vector3(col * (w ? w.width : 100), -row * (w ? w.height : 100), 0);
            i++;
        }
    }
}

public class UIScrollView : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

/// <summary>Shows its frames on the sprite beside it, once, at its frame rate.</summary>
public class UI2DSpriteAnimation : MonoBehaviour
{
    public Sprite[] frames;
    public int framerate = 20;
    int index = -1;
    float timer;

    public void ResetToBeginning()
    {
        index = 0;
        timer = 0;
        if (frames.Length > 0) GetComponent<UI2DSprite>().sprite2D = frames[0];
    }

    public void Play() { if (index < 0) index = 0; }

    void Update()
    {
        if (index < 0 || index >= frames.Length) return;
        timer -= Time.deltaTime;
        if (timer > 0) return;
        GetComponent<UI2DSprite>().sprite2D = frames[index++];
        timer = 1f / framerate;
        if (index >= frames.Length) index = -1;
    }
}
