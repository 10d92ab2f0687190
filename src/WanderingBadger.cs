/*
 * Drives an enemy rigidbody through a state machine that runs each physics step: it wanders
 * between waypoint graph nodes, winds up and charges at a spotted player's position, then follows
 * a path toward that player, and is knocked back and dazed after any collision. FixedUpdate
 * dispatches to the update for the current state, and all steering goes through MoveTowards, which
 * caps speed, turns, and on arrival advances the waypoints or changes state. ChargeAt starts the
 * wind-up coroutine, and collisions stop it and start the dazed coroutine. The path callbacks at
 * the end set or clear seekPath, and Delegate fields fire at each transition.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

[RequireComponent( typeof( Navigator ) )]
[RequireComponent( typeof( Rigidbody ) )]
public class WanderingBadger : MonoBehaviour
{
	/// <summary>
	/// AboutToCharge is the wind-up, when the badger turns toward chargeTarget and brakes; the
	/// Charging property is true for both it and Charging.
	/// </summary>
	enum State
	{
		Charging,
		Seeking,
		Wandering,
		AboutToCharge,
		Dazed
	}

	[SerializeField]
	private LayerMask layers;
	[SerializeField]
	private float wanderSpeed = 10.0f;
	[SerializeField]
	private float maxWanderSpeed = 5.0f;
	[SerializeField]
	private float maxChargeSpeed = 10.0f;
	[SerializeField]
	private float chargeSpeed = 20.0f;
	[SerializeField]
	private float atTargetDistance = 0.5f;
	[SerializeField]
	private float nonSlipForce = 0.5f;
	[SerializeField]
	private float turnRate = 1.0f;
	[SerializeField]
	private float dazedBounceForce = 5.0f;
	[SerializeField]
	private float decelForce = 10.0f;
	[SerializeField]
	private float stopSpeed = 0.1f;

	/// <summary>
	/// The node visited before lastWaypoint; ChooseNextWaypoint leaves it out so wandering does not
	/// turn straight back.
	/// </summary>
	Waypoint prevLastWaypoint;
	Waypoint lastWaypoint;
	Waypoint nextWaypoint;
	State state = State.Wandering;

	public Delegate onChargeStart;
	public Delegate onChargeStop;
	public Delegate onBadgerStart;
	public Delegate onHitWall;
	public Delegate onHitPlayer;
	public Delegate onHitOtherBadger;
	public Delegate onWanderStart;
	public Delegate onWanderStop;


	PlayerMove targetPlayer;

	/// <summary>
	/// The player's position is taken once, when the charge begins, so the charge ends at that spot
	/// even if the player moves.
	/// </summary>
	Vector3 chargeTarget;

	Navigator nav;
	Path seekPath;
	bool dead = false;

	public bool Charging
	{
		get { return state == State.Charging || state == State.AboutToCharge; }
	}

	public bool Seeking
	{
		get { return state == State.Seeking; }
	}

	public bool Wandering
	{
		get { return state == State.Wandering; }
	}

	/// <summary>
	/// Only the Charging state gets maxChargeSpeed; AboutToCharge, Seeking and Wandering all use
	/// maxWanderSpeed.
	/// </summary>
	public float MaxSpeed
	{
		get { return state == State.Charging ? maxChargeSpeed : maxWanderSpeed; }
	}

	void Start()
	{
		nav = gameObject.GetComponent<Navigator>();
		if( nav == null )
		{
			Debug.Log( "Navigator is null!!!!" );
		}
		onBadgerStart.Exec( this );
	}

	void OnDrawGizmos()
	{
		Debug.DrawLine( transform.position, transform.position + transform.forward );
		Gizmos.DrawWireSphere( chargeTarget, 0.5f );
	}

	void FixedUpdate()
	{
		if( dead )
		{
			return;
		}

		// Taken before the update so that onChargeStop fires when this step's update left the
		// charge, for example on reaching chargeTarget.
		var wasCharging = Charging;

		if( Charging )
		{
			UpdateCharging();
		}
		else if( Seeking )
		{
			UpdateSeeking();
		}
		else if( Wandering )
		{
			UpdateWandering();
		}
		else if( state == State.Dazed )
		{
			Decel();
		}

		if( wasCharging && Charging == false )
		{
			onChargeStop.Exec( this );
		}
	}

	/// <summary>
	/// Below stopSpeed the velocity is cancelled in one VelocityChange. Otherwise a force of size
	/// decelForce acts against the motion: at speed 3 with decelForce 10, the force is 10 opposite
	/// the velocity.
	/// </summary>
	void Decel()
	{
		var speed = rigidbody.velocity.magnitude;

		if( speed < stopSpeed )
		{
			rigidbody.AddForce( -rigidbody.velocity, ForceMode.VelocityChange );
		}
		else
		{
			rigidbody.AddForce( ( -rigidbody.velocity / speed ) * decelForce );
		}
	}

	/// <summary>
	/// Ignored during the wind-up and the charge, so the radar's repeated triggers do not restart
	/// the coroutine.
	/// </summary>
	public void ChargeAt( PlayerMove targetPlayer )
	{
		if( Charging )
		{
			return;
		}
		StartCoroutine( ChargeCoroutine( targetPlayer ) );
	}

	public void SetDead()
	{
		dead = true;
	}

	/// <summary>
	/// Clears the waypoints so that later wandering starts again from the nearest node. It waits
	/// one second, then waits until speed is at most 0.1 while UpdateCharging turns and brakes, and
	/// only then charges.
	/// </summary>
	IEnumerator ChargeCoroutine( PlayerMove targetPlayer )
	{
		prevLastWaypoint = null;
		lastWaypoint = null;
		nextWaypoint = null;

		this.targetPlayer = targetPlayer;

		chargeTarget = targetPlayer.transform.position;
		state = State.AboutToCharge;

		onChargeStart.Exec( this );
		onWanderStop.Exec( this );

		yield return new WaitForSeconds( 1.0f );

		while( rigidbody.velocity.magnitude > 0.1f )
		{
			// slowing down charge
			yield return 0;
		}

		state = State.Charging;
	}

	/// <summary>
	/// The ray fails if anything in layers other than the target is hit first. The sphere cast
	/// (radius 0.5) must also hit the target's own collider first, so a gap narrower than the
	/// sphere also counts as blocked.
	/// </summary>
	public bool IsVisible( GameObject go )
	{
		var dir = go.transform.position - transform.position;
		Debug.DrawRay( transform.position, dir );
		RaycastHit hit;
		if( Physics.Raycast( transform.position, dir.normalized, out hit, dir.magnitude, layers ) )
		{
			if( hit.collider != go.collider )
			{
				return false;
			}
		}
		return Physics.SphereCast( transform.position, 0.5f, dir.normalized, out hit, dir.magnitude, layers ) && hit.collider == go.collider;
	}

	void UpdateSeeking()
	{
		prevLastWaypoint = null;
		lastWaypoint = null;
		nextWaypoint = null;

		// While seekPath is null this does nothing and waits for a path callback. A path whose
		// StartNode is null has been used up, so it is dropped and a new path to the player's
		// current position is requested.
		if( seekPath != null )
		{
			if( seekPath.StartNode == null && targetPlayer != null )
			{
				// we arrived and couldn't solve the path
				seekPath = null;
				nav.targetPosition = targetPlayer.transform.position;
			}
			else if( seekPath.StartNode != null )
			{
				var pos = seekPath.StartNode.transform.position;
				pos.y = transform.position.y;
				MoveTowards( pos );
			}
		}
	}

	void UpdateCharging()
	{
		if( state == State.Charging )
		{
			var p = chargeTarget;
			p.y = transform.position.y;
			MoveTowards( p );
		}
		else
		{
			// Wind-up: each step rotates a fraction turnRate * fixedDeltaTime of the way toward
			// the target.
			transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation( chargeTarget - transform.position ), turnRate * Time.fixedDeltaTime );
			Decel();
		}
	}

	void UpdateWandering()
	{
		if( nextWaypoint == null )
		{
			ChooseNextWaypoint();
		}
		else
		{
			MoveTowards( nextWaypoint.transform.position );
		}
	}

	void MoveTowards( Vector3 nextPos )
	{
		var vel = rigidbody.velocity.magnitude;
		var dir = rigidbody.velocity / vel;

		// Above MaxSpeed the velocity is set straight to MaxSpeed along its own direction: 12 with
		// a cap of 5 becomes 5.
		if( vel > MaxSpeed )
		{
			rigidbody.AddForce( dir * MaxSpeed - rigidbody.velocity, ForceMode.VelocityChange );
		}

		nextPos.y = transform.position.y;

		var pos = transform.position;
		var speed = Charging ? chargeSpeed : wanderSpeed;
		Debug.DrawLine( pos, nextPos );

		var toDir = nextPos - transform.position;
		var dist = toDir.magnitude;
		toDir.Normalize();
		toDir *= speed;

		// On arrival, wandering moves the waypoint history forward. A charge switches to Seeking
		// if a player and a Navigator exist, and otherwise returns to Wandering. Seeking marks the
		// path's current node as reached.
		if( dist < atTargetDistance )
		{
			if( !Charging && !Seeking )
			{
				prevLastWaypoint = lastWaypoint;
				lastWaypoint = nextWaypoint;
				nextWaypoint = null;
			}
			else if( Charging )
			{
				seekPath = null;
				if( targetPlayer != null && nav != null )
				{
					nav.targetPosition = targetPlayer.transform.position;
					state = State.Seeking;
				}
				else
				{
					lastWaypoint = null;
					nextWaypoint = null;
					state = State.Wandering;
					onWanderStart.Exec( this );
				}
			}
			else if( Seeking && seekPath != null )
			{
				seekPath.ArrivedAt( seekPath.StartNode );
			}
		}

		transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.LookRotation( toDir ), turnRate * Time.fixedDeltaTime );

		// Cancels sideways slip by pushing against the velocity along transform.right, scaled by
		// nonSlipForce.
		rigidbody.AddForce( -Vector3.Dot( transform.right, rigidbody.velocity ) * nonSlipForce * transform.right );

		// toDir has length chargeSpeed or wanderSpeed, so that is the size of the driving force.
		rigidbody.AddForce( toDir );
	}

	/// <summary>
	/// With no history it starts at the nearest node, setting next to last so that it first moves
	/// onto that node. At a dead end next stays equal to last; arriving then makes prevLastWaypoint
	/// equal lastWaypoint, so the next choice may go back along the way it came.
	/// </summary>
	void ChooseNextWaypoint()
	{
		if( lastWaypoint == null )
		{
			lastWaypoint = Navigation.GetNearestNode( transform.position );
			nextWaypoint = lastWaypoint;
		}
		else
		{
			var connections = new List<Waypoint>();
			for( int i = 0; i < lastWaypoint.Connections.Count; i++ )
			{
				var connection = lastWaypoint.Connections[i];
				var newConnection = connection.From == lastWaypoint ? connection.To : connection.From;

				if( newConnection != prevLastWaypoint && !DoorCollider.IsDoorWaypoint(newConnection) )
				{
					connections.Add( newConnection );
				}
			}

			if( connections.Count > 0 )
			{
				nextWaypoint = connections[Random.Range( 0, connections.Count )];
			}
			else
			{
				nextWaypoint = lastWaypoint;
			}
		}
	}

	void OnCollisionEnter( Collision col )
	{
		// Any collision resets the waypoints. A charge that hits something goes on to Seeking, and
		// asks for a path to the player, if it is still there, to follow. Any other state, Seeking
		// included, returns to Wandering after the daze.
		lastWaypoint = null;
		nextWaypoint = null;

		if( col.gameObject.tag == "Player" )
		{
			onHitPlayer.Exec( this );
		}
		else if( col.gameObject.GetComponent<WanderingBadger>() != null )
		{
			onHitOtherBadger.Exec( this );
		}
		else if( Charging )
		{
			onHitWall.Exec( this );
		}

		State nextState;
		if( Charging )
		{
			onChargeStop.Exec( this );
			nextState = State.Seeking;
			if( targetPlayer != null )
			{
				nav.targetPosition = targetPlayer.transform.position;
			}
		}
		else
		{
			nextState = State.Wandering;
		}

		// The bounce follows the first contact normal, scaled by dazedBounceForce. A wind-up or daze
		// still running is stopped, so that it can't set its state over this one.
		StopAllCoroutines();
		StartCoroutine( DazedCoroutine( nextState, col.contacts[0].normal * dazedBounceForce ) );
	}

	/// <summary>
	/// For 0.5 s the state is Dazed, and FixedUpdate only decelerates.
	/// </summary>
	IEnumerator DazedCoroutine( State nextState, Vector3 impulse )
	{
		rigidbody.AddForce( impulse, ForceMode.Impulse );
		state = State.Dazed;
		yield return new WaitForSeconds( 0.5f );
		state = nextState;
	}

	void OnNewPath( Path path )
	{
		seekPath = path;
	}

	void OnPathAvailable( Path path )
	{
		seekPath = path;
	}

	/// <summary>
	/// Each failed or invalidated path clears seekPath and requests a new one to the player's
	/// current position.
	/// </summary>
	void OnPathUnavailable()
	{
		seekPath = null;
		nav.targetPosition = targetPlayer.transform.position;
	}

	void OnTargetUnreachable()
	{
		seekPath = null;
		nav.targetPosition = targetPlayer.transform.position;
	}

	void OnPathInvalidated( Path path )
	{
		seekPath = null;
		nav.targetPosition = targetPlayer.transform.position;
	}
}
