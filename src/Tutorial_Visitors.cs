/*
 * Introduces visitors on the level map once. It marks the tutorial done, spawns three visitors at
 * the ticket office, pans the camera there and shows a welcome dialog. Two seconds after the
 * dialog closes, it hands the spawned group to the heroes controller.
 */
using UnityEngine;


public class Tutorial_Visitors
{
    /// <summary>
    /// Ticket office location in isometric coordinates; the same point is used for spawning and,
    /// converted to screen space, as the camera target.
    /// </summary>
    private static readonly Vector3 ISO_POSITION_TICKET_OFFICE = new Vector3(4.15f, 0.25f, 3.75f);

    private const int NUMBER_OF_VISITORS_NEAR_TICKET_OFFICE = 3;
    private const float VISITORS_START_WALKING_AFTER_SECONDS = 2f;
    
    private ChooseLevelScene scene;
    private Tutorial tutorial;

    private WorldVisitors worldVisitors;

    public static ChooseTutorialRunner createTutorial()
    {
        return new ChooseTutorialRunner(
            (scene, callback) => { startTutorial(scene); },
            (next_level_id) => isTimeForTutorial());
    }

    private static bool isTimeForTutorial()
    {
        // The next level id is ignored; the result depends only on the task manager's flags.
        var isTutorialAlreadyHappened = TaskManager.Instance.isVisitorsTutorialCompleted();
        
        return !isTutorialAlreadyHappened && TaskManager.Instance.canShowVisitorsTutorial();
    }

    private static void startTutorial(ChooseLevelScene scene)
    {
        var tutorial = new Tutorial_Visitors
        {
            scene = scene
        };
        EachSecond.onNextFrame(new CallbackVoid(tutorial.start));
    }

    private void start()
    {
        // Marked complete before anything is shown, so the checker returns false from now on even
        // if the sequence is cut short.
        TaskManager.Instance.markVisitorTutorialCompleted();

        spawnVisitors();
        
        var cameraPosition = ticketOfficePositionForCamera();
        TasksActionViewer.Instance.worldRenderer.input.setCameraPosition(cameraPosition, true, new CallbackVoid(startDialog));

    }

    private Vector3 ticketOfficePositionForCamera()
    {
        var position_in_world_iso_with_z = Isometry.Isometric.IsoToScreen(ISO_POSITION_TICKET_OFFICE);
        return position_in_world_iso_with_z;
    }

    private void startDialog()
    {
        TutorialManager.showDialog(scene, "welcome-visitors", new CallbackVoid(onDialogEnd));
    }

    private void onDialogEnd()
    {
        EachSecond.waitSeconds(VISITORS_START_WALKING_AFTER_SECONDS, new CallbackVoid(() =>
        {
            // The scene may be gone after the two-second wait, so every link is checked again;
            // worldVisitors stays null if spawnVisitors found no controller.
            if (scene != null && scene.worldRenderer != null && scene.worldRenderer.heroesController != null)
            {
                var herosController = scene.worldRenderer.heroesController;
                herosController._worldVisitors = this.worldVisitors;
            }
        }));
    }

    private void spawnVisitors()
    {
        if (scene != null && scene.worldRenderer != null && scene.worldRenderer.heroesController != null)
        {
            WorldHerosController herosController = scene.worldRenderer.heroesController;
            
            worldVisitors = herosController.spawnVisitorsForTutorial(ISO_POSITION_TICKET_OFFICE, NUMBER_OF_VISITORS_NEAR_TICKET_OFFICE, true);
        }
    }
}
