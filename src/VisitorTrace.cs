/*
 * Defines the walking graph: vertices with positions and weighted connections that round-trip
 * through JSON, points tied to a pair of vertices, and traces that hold a start point, an end
 * point and a vertex track. Vertices and points compute their screen position on the first read
 * and cache it.
 */
using System.Collections.Generic;
using Isometry;
using UnityEngine;

public class GraphVertex : JSONSupport
{
	public int ID;
	public Vector3 position;
	public int minDay;
	public bool visitorStopPoint;
	public bool isOnActiveWalkingPath;

	public Dictionary<int, float> connections = new Dictionary<int, float>();

	private bool has_screen_point = false;
	private Vector3 _screenPosition;

	public Vector3 screenPosition
	{
		get
		{
			// Computed only on the first read; changing position afterwards does not refresh the
			// cached value.
			if (!has_screen_point)
			{
				has_screen_point = true;
				_screenPosition = Isometric.IsoToScreen(position);
			}
			return _screenPosition;
		}
	}

	public override JSONObject toJSON()
	{
		JSONObject json = new JSONObject();
		json.set("i", ID);
		json.set("p", SerObject.vector3ToJson(position));
		// vsp and md are written only when set; fromJSON reads md only when the key is present,
		// and otherwise leaves minDay as it was.
		if (visitorStopPoint)
			json.set("vsp", visitorStopPoint);

		if (minDay > 0)
			json.set("md", minDay);

		JSONArray connectionsJson = new JSONArray();
		foreach (var con in connections)
		{
			int connectionId = con.Key;
			float connectionDist = con.Value;

			List<object> values = new List<object>();
			values.Add(connectionId);
			values.Add(connectionDist);

			// Each connection is stored as a two-element array [neighbor ID, distance], for
			// example [7, 2.5].
			connectionsJson.root.Add(values);
		}

		json.set("c", connectionsJson);

		return json;
	}

	public override void fromJSON(JSONObject obj)
	{
		ID = obj.getInt("i");
		position = SerObject.vector3FromJson(obj.getObject("p"));
		visitorStopPoint = obj.getBool("vsp");

		if (obj.hasKey("md"))
			minDay = obj.getInt("md");

		JSONArray json_connections = obj.getArray("c");
		for (int i = 0; i < json_connections.Count; i++)
		{
			JSONArray array = json_connections.getArray(i);

			int connectionId = array.getInt(0);
			float connectionDist = array.getFloat(1);
			// Entries are added to the existing dictionary rather than replacing it, and a
			// repeated ID keeps the last distance read.
			connections[connectionId] = connectionDist;
		}
	}
}

public class GraphPoint
{
	public readonly GraphVertex a;
	public readonly GraphVertex b;
	public readonly Vector3 point;

	private bool has_screen_point = false;
	private Vector3 _screenPoint;

	public GraphPoint(GraphVertex a, GraphVertex b, Vector3 point)
	{
		this.a = a;
		this.b = b;
		this.point = point;
	}

	public Vector3 screenPoint
	{
		get
		{
			if (!has_screen_point)
			{
				has_screen_point = true;
				_screenPoint = Isometric.IsoToScreen(point);
			}
			return _screenPoint;
		}
	}

	public static bool isSameSegment(GraphPoint p1, GraphPoint p2)
	{
		// Segments are compared without direction, so points on (3, 7) and (7, 3) match.
		if (p1.a.ID == p2.a.ID && p1.b.ID == p2.b.ID)
			return true;

		if (p1.a.ID == p2.b.ID && p1.b.ID == p2.a.ID)
			return true;

		return false;
	}
}

public class GraphTrace
{
	public GraphPoint startPoint;
	public GraphPoint endPoint;
	public List<GraphVertex> track = new List<GraphVertex>();

	public GraphTrace(GraphPoint start, GraphPoint end)
	{
		this.startPoint = start;
		this.endPoint = end;
	}
}
