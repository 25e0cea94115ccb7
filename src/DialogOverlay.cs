/*
 * Plays a Dialog as a series of speech widgets over the level-choice scene. create instantiates
 * the overlay prefab and calls init, which resets the scene index, makes background clicks advance
 * and shows the first scene. Each advance shrinks the current TutorialGirl widget and then builds
 * the next one from the scene's text and sprite layers. After the last scene the backdrop fades,
 * the object is destroyed and signalOnFinish fires. The hiding and hide_started flags keep rapid
 * clicks from building two widgets or ending the dialog twice.
 */
using UnityEngine;

public class DialogOverlay : MonoBehaviour {

    public ChildPrefab prefabDialogSceneLeft;
    public ChildPrefab prefabDialogSceneRight;

    public GGButton background;
    
    public Sprite heroPositive;
    public Sprite heroNegative;

    public float MoveDialogUp = 100;
    public TutorialOverlay overlay;
    
    [System.NonSerialized]
    public SignalVoid signalOnFinish = new SignalVoid();
    
    TutorialGirl activeWidget;

    Dialog dialog;
    /// <summary>
    /// Index of the scene to show next. It is already incremented when showContent runs, and
    /// getDialogY relies on that.
    /// </summary>
    int next_scene = 0;

    /// <summary>
    /// Set on the first end request, so later clicks cannot start a second hide or fire
    /// signalOnFinish again.
    /// </summary>
    bool hide_started;

    /// <summary>
    /// True while the active widget is shrinking; advances are ignored until it has finished.
    /// </summary>
    bool hiding;

    public void hideAndRemove(CallbackVoid callback)
    {
        overlay.hide();
        hideActiveWidget(()=>
        {
            // Destruction waits for the widget's shrink to finish. With no active widget it
            // happens at once.
            NGUITools.Destroy(gameObject);
            callback();
        });
    }
    
    void init(Dialog dialog_info)
    {
        dialog = dialog_info;
        next_scene = 0;

        background.signalOnClick.AddListener(showNextScene);

        showNextScene();
    }

    void hideActiveWidget(CallbackVoid callback)
    {
        // With no widget the callback runs synchronously, so the first scene is built inside init.
        if (activeWidget == null)
        {
            callback();
        }
        else
        {
            hiding = true;
            activeWidget.hide(() =>
            {
                // Reset before the callback, so a showNextScene call made from inside it is not
                // blocked.
                hiding = false;
                callback();
            });
            // Cleared right away so the shrinking widget is not hidden a second time. The hiding
            // flag covers the gap until its callback runs.
            activeWidget = null;
        }
    }

    void showNextScene()
    {
        if (hiding)
            return;

        // Background clicks and continue-button clicks both land here. Once past the last scene
        // they end the dialog.
        if(next_scene < dialog.scenes.Count)
        {
            var scene = dialog.scenes[next_scene];
            next_scene++;
            createScene(scene);
        }
        else
        {
            onDialogEnd();
        }
    }

    float getDialogY()
    {
        // A lone scene stays centred. Otherwise scenes alternate: after the first scene next_scene
        // is 1 (odd), giving +MoveDialogUp; the second gives 2 and -MoveDialogUp.
        if (dialog.scenes.Count == 1)
            return 0;

        return next_scene % 2 == 0 ? -MoveDialogUp : MoveDialogUp;
    }

    void showContent(DialogLayer text_layer, DialogLayer image_layer)
    {
        var dialog_y = getDialogY();
        var dialog_scene = prefabDialogSceneLeft;

        // Negative y picks the right-hand prefab. Scene 1 therefore uses the left prefab, scene 2
        // the right one, and a single scene (y 0) the left one.
        if (dialog_y < 0)
            dialog_scene = prefabDialogSceneRight;

        var widget_transform = dialog_scene.parent.transform;
        var pos = widget_transform.localPosition;
        pos.y = dialog_y;
        widget_transform.localPosition = pos;
        NGUITools.DestroyChildren(dialog_scene.parent.transform);

        activeWidget = dialog_scene.create<TutorialGirl>();
        activeWidget.label.text = Translation._(text_layer.text);
        activeWidget.continueButton.signalOnClick.AddListener(showNextScene);

        activeWidget.heroSprite.flip = UIBasicSprite.Flip.Nothing;
        activeWidget.heroSprite.flip = UIBasicSprite.Flip.Horizontally;

        if (image_layer != null)
        {
            if (image_layer.sprite == "dialog-hero-positive")
            {
                activeWidget.heroSprite.sprite2D = heroPositive;
            }
            else if (image_layer.sprite == "dialog-hero-negative")
            {
                activeWidget.heroSprite.sprite2D = heroNegative;
            }
        }
    }

    void createScene(DialogScene scene)
    {
        hideActiveWidget(()=>
        {
            DialogLayer text_layer = null;
            DialogLayer image_layer = null;

            // If several layers share a type, the last one wins.
            foreach (var layer in scene.layers)
            {
                if (layer.type == DialogLayer.Type.Text)
                {
                    text_layer = layer;
                }

                if (layer.type == DialogLayer.Type.Sprite)
                {
                    image_layer = layer;
                }
            }

            // A scene without text is skipped by moving straight on. A dialog whose scenes all
            // lack text ends without showing anything.
            if (text_layer == null)
            {
                Debug.LogWarning("No text in dialog found");
                showNextScene();
                return;
            }

            showContent(text_layer, image_layer);
        });
    }

    void onDialogEnd()
    {
        if (!hide_started)
        {
            hide_started = true;
            hideAndRemove(() =>
            {
                signalOnFinish.Invoke();
            });
        }
    }
    
    public static DialogOverlay create(ChooseLevelScene scene, Dialog dialog_info)
    {
        var dialog_overlay = NGUITools.AddChild(scene.gameObject, scene.prefabDialogOverlay);
        var component = dialog_overlay.GetComponent<DialogOverlay>();
        component.init(dialog_info);
        return component;
    }

    public static void showDialogBeforeLevel(ChooseLevelScene choose_level_scene, CallbackVoid callback)
    {
        var collection = choose_level_scene._params.collection;
        var next_level = LevelManager.Instance.playerNextLevel;

        // Dialogs are keyed by the player's next level. With none for that level, the callback
        // runs immediately.
        if (collection.dialogs.ContainsKey(next_level))
        {
            var dialog_info = collection.dialogs[next_level];
            var runner = new DialogRunner();
            runner.dialog_info = dialog_info;
            runner.next_level = next_level;
            runner.scene = choose_level_scene;
            runner.callback = callback;
            runner.runDialog();
        }
        else
        {
            callback();
        }
    }
}
