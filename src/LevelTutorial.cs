/*
 * Base for in-level tutorials. It keeps one visible overlay at a time, highlights a suggested move
 * and limits swipes to that move's two points, converts world and board positions into the scene's
 * local space for placing circle cutouts, and tears everything down once. Subclasses build
 * overlays with createMoveOverlay or createCircleOverlay, show them through showMoveOverlay or
 * addOverlay, and finish with passed or skip. Both paths end in onEnd, which then calls the
 * onEndAdditionalAction hook.
 */
using System.Collections.Generic;

using UnityEngine;


public class LevelTutorial
{
    /// <summary>
    /// Centre and per-axis radius of the clear cutout in a circle overlay; a circle is an oval with
    /// equal radii.
    /// </summary>
    public class CircleConfig
    {
        public readonly Vector2 center;
        public readonly Vector2 radius;
        
        private CircleConfig(Vector2 center, Vector2 radius)
        {
            this.center = center;
            this.radius = radius;
        }
        
        public static CircleConfig createCircle(Vector2 center, float radius)
        {
            return new CircleConfig(center, new Vector2(radius, radius));
        }
        
        public static CircleConfig createOval(Vector2 center, Vector2 radius)
        {
            return new CircleConfig(center, radius);
        }
    }
    

    protected LevelScene level_scene;
    protected TutorialStatus tutorial_status;

    protected Tutorial active_overlay;

    protected bool ended;

    protected LevelTutorial(string id, LevelScene scene)
    {
        level_scene = scene;
        tutorial_status = new TutorialStatus(id);
    }
    
    protected void skip()
    {
        onEnd();
    }

    /// <summary>
    /// Marks the status passed before onEnd runs, so the fullTutorialSkipped call inside onEnd
    /// returns early and the passed result stands.
    /// </summary>
    protected void passed()
    {
        tutorial_status.fullTutorialPassed();
        onEnd();        
    }

    protected void onEnd()
    {
        // Guard so that a second passed or skip call does nothing.
        if(ended)
        {
            return;
        }
        
        level_scene.unblockUI();
        tutorial_status.fullTutorialSkipped();
        ended = true;
        addOverlay(null);
        level_scene.user_input.setOnlySwipePoints(null);

        level_scene._animation.removeHintArrow();
        
        onEndAdditionalAction();
    }
    
    protected void showMoveOverlay(Tutorial tutorial, GameMove move = null)
    {
        addOverlay(tutorial);

        if(move != null)
        {
            //show arrow hint for the possible move
            level_scene._animation.setHintInfo(move);
            level_scene._animation.showHint(true);
            // Only the swipe start and target stay swipeable; onEnd lifts this by passing null.
            level_scene.user_input.setOnlySwipePoints(new List<Point> { move.swipe, move.to });
        }
        else
        {
            level_scene._animation.setHintInfo(null);
            level_scene.user_input.setOnlySwipePoints(null);
        }
    }

    protected void showNextMove()
    {
        this.level_scene.manager.findMoves.findPossibleMoves();
        this.level_scene._animation.showHint(true);
    }

    protected Tutorial createMoveOverlay(string text, GameMove move, TutorialConfig tutorialConfig)
    {
        // The cells shown through the overlay are the swipe pair, every cell the move detonates
        // and any extra highlight cells.
        var points_to_effect = new List<Point> { move.swipe, move.to };

        points_to_effect.AddRange(move.detonate);

        if(move.highlight != null)
        {
            points_to_effect.AddRange(move.highlight);
        }

        var tutorial = Tutorial.createWithConfig(
            level_scene,
            level_scene.levelTutorialTableMove,
            tutorialConfig);
        tutorial.tutorialText = text;

        level_scene.prepareTutorialOverlay(tutorial.tableRenderer, points_to_effect);

        return tutorial;
    }

    public static Vector2 getCenterPosition(GameScene scene, GameObject obj)
    {
        var local_pos = obj.transform.position;
        // Converts the object's world position into the scene transform's local space; z is
        // dropped.
        var pos = scene.transform.InverseTransformPoint(local_pos);

        return new Vector2(pos.x, pos.y);
    }
    
    protected Vector2 getCenterPosition(GameObject obj)
    {
        return getCenterPosition(level_scene, obj);
    }

    protected Vector2 getPointPosition(Point p)
    {
        // Maps a board point to world space via the animation helper, then into the scene's local
        // space, as getCenterPosition does.
        var pos = level_scene._animation.tablePointToRealWorldSpace(p);
        var pos_world = level_scene.transform.InverseTransformPoint(new Vector3(pos.x, pos.y, 0));

        return new Vector2(pos_world.x, pos_world.y);
    }

    public static Tutorial createCircleOverlayStatic(ISceneLayer scene, GameObject prefab, string text, CircleConfig circleConfig, TutorialConfig tutorialConfig)
    {
        var tutorial = Tutorial.createWithConfig(scene, prefab, tutorialConfig);
        tutorial.tutorialText = text;
        var uiPanel = tutorial.overlay.uipanel;
        // The clip region takes a centre and a full size, so each radius is doubled: a circle of
        // radius 75 at (10, 20) gives (10, 20, 150, 150).
        uiPanel.baseClipRegion = new Vector4(circleConfig.center.x, circleConfig.center.y, circleConfig.radius.x * 2, circleConfig.radius.y * 2);
        return tutorial;
    }
    
    protected Tutorial createCircleOverlay(string text, CircleConfig circleConfig, TutorialConfig tutorialConfig)
    {
        return createCircleOverlayStatic(level_scene, level_scene.levelTutorialCircle, text, circleConfig, tutorialConfig);
    }

    protected void hideOverlay()
    {
        if(!ended)
        {
            addOverlay(null);
        }
    }

    protected void addOverlay(Tutorial overlay)
    {
        // Hides the previous overlay before replacing it; passing null only clears it.
        if(active_overlay != null)
        {
            active_overlay.hide();
            active_overlay = null;
        }
        if(overlay != null)
        {
            active_overlay = overlay;
        }
    }

    virtual protected void onEndAdditionalAction()
    {
        
    }
}
