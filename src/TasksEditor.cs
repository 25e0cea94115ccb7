/*
 * Scene that loads the world and draws it with no completed tasks; OnEnable defers setup one
 * frame, which first sets Launcher.disableCameras.
 */
using System.Collections.Generic;
using UnityEngine;

public class TasksEditor : GameScene
{
    public WorldRenderer world;
    public bool isTestEditor;

    void OnEnable()
    {
        EachSecond.onNextFrame(initEditor);
    }

    void initEditor()
    {
        Launcher.disableCameras = true;
        WorldHolder.Instance.loadWorld(() =>
        {
            world.drawAllWorld(new List<CompletedTask>());
        }, isTestEditor);
    }

    public override bool shouldStartFromLaunch()
    {
        return false;
    }
}
