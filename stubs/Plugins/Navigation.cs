/*
 * Stand-in for the waypoint navigation plug-in the scripts call: waypoints joined by connections,
 * the nearest enabled waypoint, and a Navigator that plans the shortest path over the enabled
 * waypoints to its targetPosition.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Enabled waypoints join the shared list that GetNearestNode searches; setting a Navigator's
/// targetPosition makes its next Update plan a shortest path between the enabled waypoints nearest
/// to itself and to the target, then send OnNewPath with the Path, or OnPathUnavailable, and
/// Path.ArrivedAt drops a matching first node.
/// </summary>
public class Connection
{
	public Waypoint From;
	public Waypoint To;

	public Connection( Waypoint from, Waypoint to )
	{
		From = from;
		To = to;
	}
}

public class Waypoint : MonoBehaviour
{
	public List<Connection> Connections = new List<Connection>();

	public bool Enabled { get; set; } = true;

	void OnEnable()
	{
		Navigation.waypoints.Add( this );
	}

	void OnDisable()
	{
		Navigation.waypoints.Remove( this );
	}

	internal IEnumerable<Waypoint> Neighbours
	{
		get { return Connections.Select( c => c.From == this ? c.To : c.From ); }
	}
}

public static class Navigation
{
	internal static List<Waypoint> waypoints = new List<Waypoint>();

	static IEnumerable<Waypoint> Usable
	{
		get { return waypoints.Where( w => w != null && w.Enabled ); }
	}

	public static Waypoint GetNearestNode( Vector3 position )
	{
		return Usable.OrderBy( w => Vector3.Distance( w.transform.position, position ) ).FirstOrDefault();
	}
}

public class Path
{
	List<Waypoint> nodes;

	public Path( List<Waypoint> nodes )
	{
		this.nodes = nodes;
	}

	public Waypoint StartNode
	{
		get { return nodes.Count > 0 ? nodes[0] : null; }
	}

	public void ArrivedAt( Waypoint node )
	{
		if( node != null && node == StartNode )
		{
			nodes.RemoveAt( 0 );
		}
	}
}

public class Navigator : MonoBehaviour
{
	Vector3 target;
	bool planPending;

	public Vector3 targetPosition
	{
		get { return target; }
		set { target = value; planPending = true; }
	}

	void Update()
	{
		if( !planPending )
		{
			return;
		}
		planPending = false;
		var path = Plan( Navigation.GetNearestNode( transform.position ), Navigation.GetNearestNode( target ) );
		if( path != null )
		{
			SendMessage( "OnNewPath", path, SendMessageOptions.DontRequireReceiver );
		}
		else
		{
			SendMessage( "OnPathUnavailable", SendMessageOptions.DontRequireReceiver );
		}
	}

	// Dijkstra by distance over the enabled waypoints.
	static Path Plan( Waypoint start, Waypoint goal )
	{
		if( start == null || goal == null )
		{
			return null;
		}
		var distance = new Dictionary<Waypoint, float> { { start, 0 } };
		var previous = new Dictionary<Waypoint, Waypoint>();
		var open = new List<Waypoint> { start };
		while( open.Count > 0 )
		{
			var node = open.OrderBy( w => distance[w] ).First();
			open.Remove( node );
			if( node == goal )
			{
				var nodes = new List<Waypoint>();
				for( var w = goal; w != null; w = previous.ContainsKey( w ) ? previous[w] : null )
				{
					nodes.Insert( 0, w );
				}
				return new Path( nodes );
			}
			foreach( var next in node.Neighbours.Where( w => w != null && w.Enabled ) )
			{
				var d = distance[node] + Vector3.Distance( node.transform.position, next.transform.position );
				if( !distance.ContainsKey( next ) || d < distance[next] )
				{
					distance[next] = d;
					previous[next] = node;
					open.Add( next );
				}
			}
		}
		return null;
	}
}
