/*
 * On left mouse release, turns the click into world space and takes its depth from the nearest
 * graph vertex on screen. It converts the point to isometric coordinates, forces the task day to
 * dayId and walks the hero there. getHero loads the world and wires the graph and input on first
 * use, so graph is set before getIsoCoordinated reads it.
 */
using UnityEngine;

public class WalkDebugger : MonoBehaviour
{
    public WorldRoot root;
    public int dayId;
    
    Hero3D _hero;
    Graph graph;


    Hero3D getHero()
    {
        if (_hero == null)
        {
            _hero = FindObjectOfType<Hero3D>();
            WorldHolder.Instance.loadWorld();
            graph = WorldHolder.Instance.world.graph;
            _hero.walkContorller.setGraph(graph);
            _hero.walkContorller.input = FindObjectOfType<IsoInput>();
        }
        return _hero;
    }
 

    Vector3 getIsoCoordinated(Vector3 point )
    {
        point.z = 0;
        GraphVertex f = null;
        float dist = 0;
        foreach(var entry in graph.getAllVertex())
        {
            GraphVertex gv = entry.Value;
            Vector3 p = gv.screenPosition;
            p.z = 0;
            float dd = Vector3.Distance(p, point);
            // f==null accepts the first vertex even though dist starts at 0. After that, only a
            // strictly closer vertex replaces it. Only z is taken from the winner; x and y stay at
            // the click.
            if( dd< dist || f==null)
            {
                f = gv;
                dist = dd;
                Debug.Log("Pos: "+p + "/"+point + "/"+dd );
            }
        }
        if (f != null)
        {
            point.z = f.screenPosition.z;
        }
        return point;
    }


    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            point.z = 0;
            Hero3D h = getHero();
            Vector3 nattach = point;
            nattach = getIsoCoordinated(nattach);
            Vector3 re = Isometry.Isometric.ScreenToIso(nattach);
            Debug.Log("Click point=" + point + "/" + re);

            TaskManager.Instance.overrideDayId = dayId;
            h.walkContorller.walkStrictToPoint(re, WalkTargetAction.Auto, (bool success) => { });
        }
    }

 }
