/*
 * Moves a character along graph routes. WalkController snaps start and target positions to the
 * graph, builds a trace for the current day, flags its vertices as on an active walking path so
 * other searches avoid them, and wraps it in a WalkRoute. Each Update smooths the animator speed,
 * asks the route for the next target, steps toward it and turns toward the movement. WalkRoute
 * leads to the start point, then through the track from its last entry back, then to the end
 * point, clearing each vertex's flag on arrival. finishWalking releases leftover flags, applies
 * the finish turn on success and calls the callback once.
 */
using System;
using System.Collections.Generic;
using Isometry;
using UnityEngine;
using UnityEngine.Serialization;

public class WalkRoute {
    public WalkTargetAction targetAction;
    public IsoTransform walkingTo;
    public GraphTrace trace;
    public bool startPointReached = false;
    public bool endPointReached = false;
    /// <summary>
    /// Copy of the trace's track, consumed from the end; vertices not yet reached stay here for
    /// finishWalking to release.
    /// </summary>
    public List<GraphVertex> keyPoints;
    /// <summary>
    /// Point on the start edge, walked to before any vertex.
    /// </summary>
    private readonly Vector3 nextPoint;
    private GraphVertex nextVertex = null;

    public WalkRoute(IsoTransform target, GraphTrace trace, WalkTargetAction last_action) {
        walkingTo = target;
        this.trace = trace;
        targetAction = last_action;
        keyPoints = new List<GraphVertex>(trace.track);
        nextPoint = trace.startPoint.point;
    }

    public bool isFinished() {
        return endPointReached;
    }

    private bool isPointReached(Vector3 a, Vector3 b) {
        // Heights are ignored, so only the horizontal distance must fall under 0.02, e.g. (1,5,1)
        // and (1.01,0,1) count as reached.
        a.y = 0;
        b.y = 0;
        return Vector3.Distance(a, b) < 0.02f;
    }

    public List<GraphVertex> getRemainingVertices() {
        return keyPoints;
    }

    public Vector3 getNextTarget(Vector3 current_pos, WalkController controller) {
        // When corners may not be cut, onScreen stays true and every teleport below is skipped.
        bool onScreen = true;
        if (controller.canCutCorners) {
            onScreen = controller.isVisibleIsoPoint(current_pos);
        }

        if (!startPointReached) {
            // Teleports only when both the character and the target are outside the camera
            // rectangle; current_pos then equals the target, so it counts as reached at once.
            if (controller.canTeleport && !onScreen && !controller.isVisibleIsoPoint(nextPoint)) {
                controller.teleport(nextPoint);
                current_pos = nextPoint;
            }
            if (isPointReached(nextPoint, current_pos)) { //Дошли до первой точки
                startPointReached = true;
                //Если новая точка есть, то выберем ее
                if (keyPoints.Count > 0) {
                    // The last track entry is the vertex at the start side, because
                    // reconstruct_path lists the track from the end side.
                    nextVertex = keyPoints[keyPoints.Count - 1];
                }
            } else {
                return nextPoint;
            }
        }
        
        if (keyPoints.Count > 0) {
            //Если дошли до какой-то точки, переходим к следующей
            if (nextVertex != null) {
                if (controller.canTeleport && !onScreen && !controller.isVisibleScreenPoint(nextVertex.screenPosition)) {
                    controller.teleport(nextVertex.position);
                    current_pos = nextVertex.position;
                }
                // A reached vertex no longer blocks other searches.
                if (isPointReached(nextVertex.position, current_pos)) {
                    nextVertex.isOnActiveWalkingPath = false;
                    nextVertex = null;
                }
            }

            //Если сейчас все-таки не выбрана точка и есть еще что-то в списке
            if (nextVertex == null && keyPoints.Count > 0) {
                // Drops the vertex just reached and takes the next one from the end; when the list
                // empties, the end point becomes the target.
                keyPoints.RemoveAt(keyPoints.Count - 1);
                if (keyPoints.Count > 0) {
                    nextVertex = keyPoints[keyPoints.Count - 1];
                }
            }

            if (nextVertex != null) {
                return nextVertex.position;
            }     
        }

        //Конечная точка
        if (controller.canTeleport && !onScreen && !controller.isVisibleScreenPoint(trace.endPoint.screenPoint)) {
            controller.teleport(trace.endPoint.point);
            current_pos = trace.endPoint.point;
        }
        // isFinished turns true only here, and the next animateWalk call ends the walk.
        if (isPointReached(trace.endPoint.point, current_pos)) {
            endPointReached = true;
        }
        
        return trace.endPoint.point;
    }
}

public class WalkController : MonoBehaviour {
    public IsoTransform isoTr;
    public Animator animator;
    /// <summary>
    /// Current route; null when idle, which isWalking reports.
    /// </summary>
    private WalkRoute _walkingTo;
    /// <summary>
    /// Smoothed speed factor easing toward target_walk_speed; it scales each step and drives the
    /// animator.
    /// </summary>
    private float walk_speed;
    private float target_walk_speed;
    private float walk_velocity;
    /// <summary>
    /// Heading in degrees that animateRotation turns toward each frame.
    /// </summary>
    private float target_rotate_angle;
    private CallbackSuccess walkCallback = null;
    public IsoInput input;
    /// <summary>
    /// Refreshed on each walking frame by updateCameraRect; the teleport visibility checks read it.
    /// </summary>
    private Rect lastCameraRect;
    private Graph graph;
    /// <summary>
    /// Paths shorter than this skip walking and place the character at once.
    /// </summary>
    private const float MIN_DISTANCE = 0.005f;
    public bool canTeleport = true;
    public float walkingSpeed = 1f;

    [NonSerialized]
    public SignalVoid signalOnWalkStart = new SignalVoid();

    /// <summary>
    /// A heading of zero points along +Z; angles are measured from this direction around the up
    /// axis.
    /// </summary>
    private readonly Vector3 InitialFaceDirection = new Vector3(0, 0, 1);
    
    [NonSerialized]
    public bool canCutCorners = true;
    
    /// <summary>
    /// The field is cleared before the call, so a callback that starts a new walk can store its own
    /// callback without it being wiped.
    /// </summary>
    private void callWalkCallback(bool success) {
        if (walkCallback != null) {
            CallbackSuccess callback = walkCallback;
            walkCallback = null;
            callback(success);
        }
    }

    public void cancelCurrentWalking() {
        finishWalking(false);
    }
    
    public GraphPoint getMyGraphPoint() {
        // Uses the default 5-unit search radius; null when no vertex is near the character.
        GraphPoint start = graph.getNearestPoint(isoTr.Position);
        return start;
    }
    
    public void walkTo(IsoTransform target, WalkTargetAction action, CallbackSuccess callback) {
        Vector3 targetPos = target.Position;
        GraphPoint end = graph.getNearestPoint(targetPos);
        _walkToInner(target, action, end, callback);
    }

    public void walkTo(SerObject target, WalkTargetAction action, CallbackSuccess callback) {
        Vector3 targetPos = target.position;
        GraphPoint end = graph.getNearestPoint(targetPos);
        _walkToInner(target.objectTransform, action, end, callback);
    }

    public void walkStrictToPoint(Vector3 point, WalkTargetAction action, CallbackSuccess callback) {    
        GraphPoint end = graph.getNearestPoint(point);
        if (end != null) {
            // Keeps the edge of the nearest graph point but takes x and z from the requested point
            // and y from the graph, so the walk ends at the requested spot.
            _walkToInner(null, action, new GraphPoint(end.a, end.b, new Vector3(point.x, end.point.y, point.z)), callback);
        } else if (callback != null) {
            callback(false);
        }
    }
    
    private void markTraceAsActive(List<GraphVertex> trace) {
        foreach (GraphVertex p in trace) {
            p.isOnActiveWalkingPath = true;
        }
    }

    private void releaseTrace(List<GraphVertex> trace) {
        foreach (GraphVertex p in trace) {
            p.isOnActiveWalkingPath = false;
        }
    }
    
    private void _walkToInner(IsoTransform target, WalkTargetAction action, GraphPoint p_to, CallbackSuccess callback) {
        // Ends any current walk first, reporting failure to its callback and releasing its flagged
        // vertices before the new search runs.
        finishWalking(false);
        
        GraphPoint p_from = getMyGraphPoint();
        
        if (p_from == null || p_to == null) {
            Debug.LogWarning("No start or end points found");
            if (callback != null) {
                callback(false);
            }
            return;
        }
        
        //Двигаться обязательно надо
        float dist = Vector3.Distance(p_from.point, p_to.point);
        // Already at the target: place the character, apply the finish action and report success
        // without building a trace.
        if (dist < MIN_DISTANCE) {
            _walkToImmediatePositionInner(target, p_to, action);
            if (callback != null) {
                callback(true);
            }
            return;
        }
        
        // The current day feeds the minDay checks in the search.
        int day = TaskManager.Instance.getCurrentDayId();
        GraphTrace trace = graph.buildTrace(p_from, p_to, day);
        if (trace != null) {
            // Flags are set after the search, so the new route's own vertices do not block it.
            markTraceAsActive(trace.track);
            walkCallback = callback;
            _walkingTo = new WalkRoute(target, trace, action);
            signalOnWalkStart.Invoke();
        } else if (callback != null) {
            callback(false);
        }
    }

    public void walkToPoint(GraphPoint point, WalkTargetAction action, CallbackSuccess callback) {
        _walkToInner(null, action, point, callback);     
    }

    public void walkToImmediate(IsoTransform target, WalkTargetAction action) {
        finishWalking(false);
        _walkingTo = null;
        
        Vector3 targetPos = target.Position;
        walkToImmediatePosition(target, targetPos, action);
    }

    public void walkToImmediate(SerObject target, WalkTargetAction action) {
        finishWalking(false);
        _walkingTo = null;
        
        Vector3 targetPos = target.position;
        walkToImmediatePosition(target.objectTransform, targetPos, action);
    }

    public void walkToImmediatePosition(IsoTransform target, Vector3 to, WalkTargetAction action) {
        GraphPoint p_to = graph.getNearestPoint(to);
        _walkToImmediatePositionInner(target, p_to, action);
    }

    public void walkToGraphVertex(GraphVertex vertex, WalkTargetAction action, CallbackSuccess callback) {
        // Both ends of the edge are the same vertex, so the end point lies exactly on it.
        GraphPoint p_to = new GraphPoint(vertex, vertex, vertex.position);
        _walkToInner(null, action, p_to, callback);
    }

    /// <summary>
    /// Follows a ready-made trace without a search, flagging its vertices the same way as
    /// _walkToInner.
    /// </summary>
    public void walkUsingTrace(GraphTrace trace, WalkTargetAction action, CallbackSuccess callback) {
        finishWalking(false);
        
        if (trace != null) {
            markTraceAsActive(trace.track);
            walkCallback = callback;
            _walkingTo = new WalkRoute(null, trace, action);
            signalOnWalkStart.Invoke();
        } else if (callback != null) {
            callback(false);
        }
    }

    
    //Переместится без анимации в ближайщую точку к заданной, дополнительно задается, куда нужно будет повернуться
    //return экранная координата точки, в которую встали
    public Vector3 appearAtThePosition(IsoTransform target, Vector3 to, WalkTargetAction action) {
        GraphPoint point_to = graph.getNearestPoint(to);
        _walkToImmediatePositionInner(target, point_to, action);
        // Screen position of the snapped spot.
        return point_to.screenPoint;
    }
    
    private void _walkToImmediatePositionInner(IsoTransform target, GraphPoint p_to, WalkTargetAction action) {
        //Перемещаемся
        isoTr.Position = p_to.point;
        //Поворачиваем
        performFinishAction(target, action);
    }
    
    /// <summary>
    /// Signed angle in degrees from v1 to v2 around n, between -180 and 180. Example: v1 (0,0,1),
    /// v2 (1,0,0) and n up give a cross product of (0,1,0), then atan2(1, 0), which is 90.
    /// </summary>
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n) {
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)),
                           Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }
    
    private float isoAngle(Vector3 a, Vector3 b) {
        return WalkController.AngleSigned(a, b, Vector3.up);
    }
    
    public void performFinishAction(IsoTransform target, WalkTargetAction action) {
        //Поворачиваем
        if (action == WalkTargetAction.RotateToCamera) {
            rotateToFaceCamera();
        } else if (action == WalkTargetAction.FaceTarget) {
            if (isoTr == null || target == null) {
                return;
            }
            Vector3 ourPos = isoTr.Position;
            Vector3 targetPos = target.Position;
            // Heading from +Z toward the target; FaceTarget does nothing when either transform is
            // missing.
            target_rotate_angle = isoAngle(InitialFaceDirection, targetPos - ourPos);
        } else if (action == WalkTargetAction.Angle180) {
            target_rotate_angle = 180;
        } else if (action == WalkTargetAction.Angle270) {
            target_rotate_angle = 270;
        }
    }

    private void finishWalking(bool success) {
        if (_walkingTo != null) {
            // Remaining vertices are released whether the walk succeeded or was cancelled.
            releaseTrace(_walkingTo.getRemainingVertices());
            if (success) {
                performFinishAction(_walkingTo.walkingTo, _walkingTo.targetAction);
            }
            
            // Cleared before the callback, so isWalking is false inside it and a new walk can
            // start there.
            _walkingTo = null;
            callWalkCallback(success);
            // Lets updateWalkSpeed ease the character to a stop.
            target_walk_speed = 0;
        }
    }
    
    public bool isWalking() {
        return _walkingTo != null;
    }

    private void updateCameraRect() {
        Rect r = input.getCameraSize();
        // Camera size passed through changeRectSize with factor 1.2.
        lastCameraRect = WorldHerosController.changeRectSize(r, 1.2f);
    }

    public bool isVisibleScreenPoint(Vector3 screen_point) {
        return lastCameraRect.Contains(screen_point);
    }
    
    public bool isVisibleIsoPoint(Vector3 iso_point) {
        return lastCameraRect.Contains(Isometric.IsoToScreen(iso_point));
    }

    //Анимация передвижения
    private void animateWalk() {
        // A finished route ends with success one frame after the end point is reached.
        if (_walkingTo.isFinished()) {
            finishWalking(true);
            return;
        }

        Vector3 pos = isoTr.Position;
        updateCameraRect();
        Vector3 to_point = _walkingTo.getNextTarget(pos, this);
        // Re-read because getNextTarget may have teleported the character.
        pos = isoTr.Position;
        Vector3 moveDirection = to_point - pos;
        
        float maxAllowedDistance = moveDirection.magnitude;

        target_walk_speed = 1f;

        moveDirection = moveDirection.normalized;
        float rotDir = isoAngle(InitialFaceDirection, moveDirection);
        target_rotate_angle = rotDir;
        // Step length is walkingSpeed times frame time times the smoothed speed, so motion ramps
        // up from rest.
        moveDirection *= walkingSpeed * Time.deltaTime * walk_speed;

        // Never overshoots: with 0.03 remaining, walkingSpeed 1, frame time 0.02 and walk_speed 1,
        // it moves 0.02, then on the next frame snaps onto the target because 0.02 exceeds the
        // remaining 0.01.
        if (moveDirection.magnitude > maxAllowedDistance) {
            isoTr.Position = to_point;
        } else {
            isoTr.Position = pos + moveDirection;
        }
    }

    public void teleport(Vector3 pos) {
        // Does nothing when canTeleport is false.
        if (canTeleport) {
            isoTr.Position = pos;    
        }
    }

    private void animateRotation() {
        // Turns at most 500 degrees per second, along the shorter way round.
        isoTr.Rotation = Mathf.MoveTowardsAngle(isoTr.Rotation, target_rotate_angle, Time.deltaTime * 500);
    }

    private void updateWalkSpeed() {
        // Eases toward the target speed with a smoothing time of 0.2 seconds.
        walk_speed = Mathf.SmoothDamp(walk_speed, target_walk_speed, ref walk_velocity, 0.2f);
        animator.SetFloat("WalkSpeed", walk_speed);
    }

    private void Update() {
        // Runs every frame, also after a walk ends, so the animator slows down smoothly.
        updateWalkSpeed();
        if (_walkingTo != null) {
            animateWalk();    
        }
        animateRotation();      
    }

    public void setGraph(Graph newGraph) {
        graph = newGraph;
    }

    //Повернуть к камере
    public void rotateToFaceCamera() {
        // Fixed heading used as facing the camera.
        target_rotate_angle = -135f;
    }

    //Получить путь, по которому т.б. пройдет персонаж
    public List<GraphVertex> getSupposedTrace(GraphVertex to) {
        // Runs the same search as a walk but flags and moves nothing, returning only the track,
        // which lists the end side first.
        GraphPoint p_from = getMyGraphPoint();
        
        if (p_from == null || to == null) {
            return null;
        }
        
        GraphPoint p_to = graph.getNearestPoint(to.position);
        
        if (p_to == null) {
            return null;
        }
        
        int day = TaskManager.Instance.getCurrentDayId();
        GraphTrace trace = graph.buildTrace(p_from, p_to, day);
        
        if (trace == null) {
            return null;
        }

        return trace.track;
    }
}
