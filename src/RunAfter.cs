using System;
using UnityEngine;

/// <summary>
/// Runs an action once after some seconds of game time, through a component that then removes itself.
/// </summary>
public class RunAfter : MonoBehaviour
{
    private Action m_action;
    private float m_seconds;

    public static void runAfter(GameObject target, Action action, float seconds)
    {
        RunAfter runner = target.AddComponent<RunAfter>();
        runner.m_action = action;
        runner.m_seconds = seconds;
    }

    void Update()
    {
        m_seconds -= Time.deltaTime;
        if (m_seconds > 0)
            return;
        Destroy(this);
        m_action();
    }
}
