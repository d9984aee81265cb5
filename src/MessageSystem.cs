/*
 * Queues messages. Each frame it hands the oldest one to the first label whose position tween is
 * idle, then plays that tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageSystem : SingletonMonoBehaviour<MessageSystem> {

    public UILabel[] label;

    private TweenPosition[] tween;
    private List<string> message = new List<string>();
	void Awake () {
        // A second copy destroys only this component and skips setup.
        if (this != SingletonMonoBehaviour<MessageSystem>.Instance)
        {
            Destroy(this);
            return;
        }
        tween = new TweenPosition[label.Length];
        for (int i = 0; i < label.Length; i++)
        {
            tween[i] = label[i].gameObject.GetComponent<TweenPosition>();
            // Label i rests at y = -300 + i * fontSize, so font size 20 gives -300, -280 and so
            // on; the tweens move only along x.
            tween[i].from.y = tween[i].to.y = -300 + i * label[i].fontSize;
        }
	}

    void Update()
    {
        if (message.Count == 0)
        {
            return;
        }
        for (int i = 0; i < tween.Length; i++)
        {
            if (tween[i].enabled == false)
            {
                label[i].text = message[0];
                message.RemoveAt(0);
                tween[i].PlayForward();
                break;
            }
        }
    }

    public void Add(string mes)
    {
        message.Add(mes);
    }
}
